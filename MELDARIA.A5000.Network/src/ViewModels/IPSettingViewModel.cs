/*
 * Edits one found unit's TOAIPCFG in the shared IP-setting dialog. ResetValue loads the address,
 * mask and gateway as per-octet strings, along with the DHCP mode. CanCommit validates the
 * entries, and Commit writes them back to the same entry and flags it as updated. ResetValue must
 * run before Commit, because it is what sets _target.
 */
using System.Linq;
using System.Net;
using System.Windows;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Network.Properties;

namespace MELDARIA.A5000.Network.ViewModels
{
    /// <summary>
    /// Dialog for changing a found unit's address, mask, gateway and DHCP mode; OK writes them back
    /// to the unit entry and marks it to be sent.
    /// </summary>
    sealed internal class IPSettingViewModel : IPSettingCommonViewModel
    {
        #region Field
        /// <summary>
        /// The entry being edited. Commit changes it in place.
        /// </summary>
        private TOAIPCFG _target;
        #endregion

        #region Property
        public override string DialogTitle
        {
            get { return Resources.IP_UNITIP_SETTING; }
        }

        public override Visibility SubnetAndGateWayVisibility
        {
            get { return Visibility.Visible; }
        }
        #endregion

        #region Method
        public void ResetValue(TOAIPCFG cfg)
        {
            _target = cfg;
            _ipAddressStrings = cfg.HostAddress.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
            _subnetMaskStrings = cfg.SubnetMask.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
            _gatewayStrings = cfg.DefaultGW.GetAddressBytes().Select(ip => ip.ToString()).ToArray();
            CanEditGateWay = !cfg.DefaultGW.Equals(IPAddress.Any);
            DHCPMode = cfg.DHCPMode;
        }

        public override void Commit()
        {
            _target.DHCPMode = DHCPMode;
            _target.HostAddress = ConvertToIPAddress(_ipAddressStrings);
            _target.SubnetMask = ConvertToIPAddress(_subnetMaskStrings);
            _target.DefaultGW = CanEditGateWay ? ConvertToIPAddress(_gatewayStrings) : IPAddress.Any;
            // IsUpdated marks the entry as changed and in need of sending to the unit.
            _target.IsUpdated = true;
        }

        public override bool CanCommit()
        {
            try
            {
                // 入力状態チェック
                var isValid =
                    this.IsValid(() => IpAddress1) &&
                    this.IsValid(() => IpAddress2) &&
                    this.IsValid(() => IpAddress3) &&
                    this.IsValid(() => IpAddress4) &&
                    this.IsValid(() => SubnetMask1) &&
                    this.IsValid(() => SubnetMask2) &&
                    this.IsValid(() => SubnetMask3) &&
                    this.IsValid(() => SubnetMask4) &&
                    (!CanEditGateWay ||
                    this.IsValid(() => Gateway1) &&
                    this.IsValid(() => Gateway2) &&
                    this.IsValid(() => Gateway3) &&
                    this.IsValid(() => Gateway4));

                // The gateway fields count toward validity only while CanEditGateWay is true.
                if (!isValid)
                    return false;

                // The address and mask must also pass IPConfig.CheckIPAddress together, not only
                // each field on its own.
                return IPConfig.CheckIPAddress(ConvertToIPAddress(_ipAddressStrings), ConvertToIPAddress(_subnetMaskStrings));
            }
            catch
            {
                // Any exception, such as from converting an entry, makes the dialog unable to
                // commit instead of propagating.
                return false;
            }
        }
        #endregion
    }
}
