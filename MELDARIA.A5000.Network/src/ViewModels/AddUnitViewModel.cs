/*
 * Collects the address of a unit to add from four address fields, with the subnet and gateway
 * inputs hidden. CanCommit passes only when every field validates, the address converts, and it
 * matches neither a registered unit nor a local address of this machine. Commit then stores the
 * converted address in UnitAddress, and ResetValue clears both for the next entry.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows;
using MELDARIA.A5000.Network.Common;
using MELDARIA.A5000.Network.Models;
using MELDARIA.A5000.Network.Properties;

namespace MELDARIA.A5000.Network.ViewModels
{
    sealed internal class AddUnitViewModel : IPSettingCommonViewModel
    {
        #region Property
        public override string DialogTitle
        {
            get { return Resources.IP_ADD_TARGETUNIT; }
        }

        public override Visibility SubnetAndGateWayVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public IPAddress UnitAddress { get; private set; }
        #endregion

        #region Method
        /// <summary>
        /// Clears both the result and the typed text, so a reused dialog starts empty.
        /// </summary>
        public void ResetValue()
        {
            UnitAddress = null;
            for (int i = 0; i < _ipAddressStrings.Length; ++i)
            {
                _ipAddressStrings[i] = string.Empty;
            }
        }

        public override void Commit()
        {
            UnitAddress = ConvertToIPAddress(_ipAddressStrings);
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
                    this.IsValid(() => IpAddress4);

                if (!isValid)
                    return false;

                var ip = ConvertToIPAddress(_ipAddressStrings);

                // An address equal to a registered unit's host address is refused as a duplicate.
                if (IPConfig.UnitList.Any(item => ip.Equals(item.HostAddress)))
                    return false;
                if (IPConfig.EnumLocalAddress().Any(item => ip.Equals(item)))
                    return false;

                return true;
            }
            catch
            {
                // Conversion or lookup failures count as not committable instead of propagating.
                return false;
            }
        }
        #endregion
    }
}
