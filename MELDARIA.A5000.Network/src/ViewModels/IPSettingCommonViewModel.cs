/*
 * Holds the shared state for dialogs that edit an IPv4 address, subnet mask and gateway, one
 * string per octet. Each octet property reads and writes one slot of three string arrays through
 * SetArrayValue, which asks CommitCommand to re-check CanCommit. Derived classes supply CanCommit
 * and Commit and turn an array into an address with ConvertToIPAddress. DHCPMode drives
 * IsEnableDHCP and IsEnableAddressSetting, and its setter raises their change notifications too.
 * Validation errors reach bindings through the IDataErrorInfo members, which hand off to
 * GetPropertyError and GetError.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using Livet;
using Livet.Commands;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Models;

namespace MELDARIA.A5000.Network.ViewModels
{
    /// <summary>
    /// Shared base for address dialogs: four-octet string fields for address, mask and gateway,
    /// bound per octet, with validation through IDataErrorInfo and a commit command.
    /// </summary>
    internal abstract class IPSettingCommonViewModel : ViewModel, IValidationInfo, IDataErrorInfo
    {
        #region Field
        private ViewModelCommand _commitCommand;
        protected bool _canEditGateWay;
        /// <summary>
        /// The dialog starts with DHCP on, so with subnet and gateway shown the address fields
        /// start disabled.
        /// </summary>
        protected DHCPMODE _DHCPMode = DHCPMODE.DHCP_ON_1;
        /// <summary>
        /// Each array starts as the octets of IPAddress.Any, so every field shows "0" instead of
        /// being empty.
        /// </summary>
        protected string[] _ipAddressStrings = IPAddress.Any.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
        protected string[] _subnetMaskStrings = IPAddress.Any.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
        protected string[] _gatewayStrings = IPAddress.Any.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
        #endregion

        #region Abstract
        /// <summary>
        /// Shown as the dialog caption.
        /// </summary>
        public abstract string DialogTitle { get; }

        /// <summary>
        /// Collapsed also makes IsEnableAddressSetting always true.
        /// </summary>
        public abstract Visibility SubnetAndGateWayVisibility { get; }

        /// <summary>
        /// Called by CommitCommand only after CanCommit returned true.
        /// </summary>
        public abstract void Commit();

        /// <summary>
        /// Queried by the command again after every octet, gateway flag or DHCP mode change.
        /// </summary>
        public abstract bool CanCommit();
        #endregion

        #region Command
        public ViewModelCommand CommitCommand
        {
            get
            {
                if (_commitCommand == null)
                {
                    // Created lazily so setters called during construction still get a command to
                    // notify.
                    _commitCommand = new ViewModelCommand(Commit, CanCommit);
                }
                return _commitCommand;
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// The octets are strings so that text the user typed can be held and reported as an error;
        /// the attributes are what the validation checks against.
        /// </summary>
        [Required]
        [Range(0, 255)]
        public string IpAddress1
        {
            get { return _ipAddressStrings[0]; }
            // The setter raises no PropertyChanged, so changing an octet from code does not
            // refresh its field.
            set { SetArrayValue(_ipAddressStrings, 0, value); }
        }

        [Required]
        [Range(0, 255)]
        public string IpAddress2
        {
            get { return _ipAddressStrings[1]; }
            set { SetArrayValue(_ipAddressStrings, 1, value); }
        }

        [Required]
        [Range(0, 255)]
        public string IpAddress3
        {
            get { return _ipAddressStrings[2]; }
            set { SetArrayValue(_ipAddressStrings, 2, value); }
        }

        [Required]
        [Range(0, 255)]
        public string IpAddress4
        {
            get { return _ipAddressStrings[3]; }
            set { SetArrayValue(_ipAddressStrings, 3, value); }
        }

        [Required]
        [Range(0, 255)]
        public string SubnetMask1
        {
            get { return _subnetMaskStrings[0]; }
            set { SetArrayValue(_subnetMaskStrings, 0, value); }
        }

        [Required]
        [Range(0, 255)]
        public string SubnetMask2
        {
            get { return _subnetMaskStrings[1]; }
            set { SetArrayValue(_subnetMaskStrings, 1, value); }
        }

        [Required]
        [Range(0, 255)]
        public string SubnetMask3
        {
            get { return _subnetMaskStrings[2]; }
            set { SetArrayValue(_subnetMaskStrings, 2, value); }
        }

        [Required]
        [Range(0, 255)]
        public string SubnetMask4
        {
            get { return _subnetMaskStrings[3]; }
            set { SetArrayValue(_subnetMaskStrings, 3, value); }
        }

        [Required]
        [Range(0, 255)]
        public string Gateway1
        {
            get { return _gatewayStrings[0]; }
            set { SetArrayValue(_gatewayStrings, 0, value); }
        }

        [Required]
        [Range(0, 255)]
        public string Gateway2
        {
            get { return _gatewayStrings[1]; }
            set { SetArrayValue(_gatewayStrings, 1, value); }
        }

        [Required]
        [Range(0, 255)]
        public string Gateway3
        {
            get { return _gatewayStrings[2]; }
            set { SetArrayValue(_gatewayStrings, 2, value); }
        }

        [Required]
        [Range(0, 255)]
        public string Gateway4
        {
            get { return _gatewayStrings[3]; }
            set { SetArrayValue(_gatewayStrings, 3, value); }
        }

        public bool CanEditGateWay
        {
            get { return _canEditGateWay; }
            set
            {
                // Notifies without checking for an unchanged value.
                _canEditGateWay = value;
                RaisePropertyChanged(() => CanEditGateWay);
                // Re-evaluates CanCommit after the gateway edit flag changes.
                CommitCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsEnableDHCP
        {
            get
            {
                // Unknown enum values fall to default and count as DHCP enabled.
                switch (DHCPMode)
                {
                    case DHCPMODE.DHCP_UNSUP:
                    case DHCPMODE.DHCP_OFF:
                        return false;
                    case DHCPMODE.DHCP_ON_1:
                    case DHCPMODE.DHCP_ON_2:
                    default:
                        return true;
                }
            }
            // Writing true always picks DHCP_ON_1 and false picks DHCP_OFF, so DHCP_ON_2 and
            // DHCP_UNSUP are never set through this property.
            set { DHCPMode = value ? DHCPMODE.DHCP_ON_1 : DHCPMODE.DHCP_OFF; }
        }

        public DHCPMODE DHCPMode
        {
            get { return _DHCPMode; }
            set
            {
                // No equality check, so assigning the same mode still raises all notifications and
                // re-queries the command.
                _DHCPMode = value;
                RaisePropertyChanged(() => DHCPMode);
                RaisePropertyChanged(() => IsEnableDHCP);
                // IsEnableDHCP and IsEnableAddressSetting derive from the mode, so their change
                // notifications are raised here.
                RaisePropertyChanged(() => IsEnableAddressSetting);
                CommitCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsEnableAddressSetting
        {
            get
            {
                // Dialogs without subnet and gateway fields always allow editing the address,
                // whatever the DHCP mode.
                if (SubnetAndGateWayVisibility == Visibility.Collapsed)
                    return true;
                // With the fields shown, DHCP on means the address comes from DHCP and cannot be
                // typed.
                if (IsEnableDHCP)
                    return false;
                return true;
            }
        }
        #endregion

        #region IDataErrorInfo
        /// <summary>
        /// WPF passes the bound property name here, such as "IpAddress1"; the returned text is the
        /// error shown for that field.
        /// </summary>
        public string this[string columnName]
        {
            get { return this.GetPropertyError(columnName); }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public bool HasError
        {
            // Computed anew from Error on each read.
            get { return !string.IsNullOrEmpty(Error); }
        }
        #endregion

        #region Method
        /// <summary>
        /// Extra validation hook for derived classes; an empty string means no error.
        /// </summary>
        public virtual string OnValidate(string propertyName)
        {
            // Overrides return error text for the named property; this base adds none.
            return string.Empty;
        }

        protected IPAddress ConvertToIPAddress(string[] ipString)
        {
            var builder = new StringBuilder();
            foreach (var part in ipString)
            {
                builder.Append(part).Append('.');
            }
            // Drops the trailing dot; assumes at least one element.
            builder.Length -= 1;
            // Throws on text that is not an address, such as an empty or non-numeric octet;
            // callers like CanCommit catch this.
            return IPAddress.Parse(builder.ToString());
        }

        private void SetArrayValue(string[] values, int index, string value)
        {
            // Skips unchanged values so the command is not re-queried needlessly.
            if (values[index] == value)
                return;
            values[index] = value;
            // Commit availability depends on every octet, so each real change lets the command
            // re-run CanCommit.
            CommitCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
