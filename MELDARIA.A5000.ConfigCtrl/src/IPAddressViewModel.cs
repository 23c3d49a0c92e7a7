/*
 * Holds a caption and an IPv4 address as four editable decimal entries for a bound view. The
 * constructor splits the address bytes into the entries, and each entry setter then raises its own
 * change plus IsSettingOK. Reading IsSettingOK runs CheckEntries, which range-checks the four
 * texts, joins them with dots and parses the result. On success it replaces Address and raises its
 * change. Address therefore follows user edits only when something, such as a binding, reads
 * IsSettingOK, and an invalid set of entries leaves the last valid address in place.
 */
using System;
using System.Net;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.ConfigCtrl
{
    public class IPAddressViewModel : ViewModelBase
    {
        public string TitleText
        {
            get;
            private set;
        }

        public IPAddress Address
        {
            get;
            private set;
        }

        public bool IsEnableEdit
        {
            get
            {
                return true;
            }
        }

        private string _Entry1Text;
        /// <summary>
        /// Like the other three entry setters, it stores the raw text unchecked and signals
        /// IsSettingOK, so a bound validity display re-validates after every edit.
        /// </summary>
        public string Entry1Text
        {
            get
            {
                return _Entry1Text;
            }
            set
            {
                _Entry1Text = value;
                OnPropertyChanged("Entry1Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        private string _Entry2Text;
        public string Entry2Text
        {
            get
            {
                return _Entry2Text;
            }
            set
            {
                _Entry2Text = value;
                OnPropertyChanged("Entry2Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        private string _Entry3Text;
        public string Entry3Text
        {
            get
            {
                return _Entry3Text;
            }
            set
            {
                _Entry3Text = value;
                OnPropertyChanged("Entry3Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        private string _Entry4Text;
        public string Entry4Text
        {
            get
            {
                return _Entry4Text;
            }
            set
            {
                _Entry4Text = value;
                OnPropertyChanged("Entry4Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        /// <summary>
        /// Not a pure getter: when the entries are valid, this read also updates Address.
        /// </summary>
        public bool IsSettingOK
        {
            get
            {
                string[] ary = {
                    Entry1Text, Entry2Text, Entry3Text, Entry4Text,
                };

                return CheckEntries(ary);
            }
        }

        public IPAddressViewModel(string strTitle, IPAddress ipAddress)
        {
            try
            {
                TitleText = strTitle;

                Address = ipAddress;

                byte[] ary = Address.GetAddressBytes();

                _Entry1Text = ary[0].ToString();
                _Entry2Text = ary[1].ToString();
                _Entry3Text = ary[2].ToString();
                _Entry4Text = ary[3].ToString();

                OnPropertyChanged("Entry1Text");
                OnPropertyChanged("Entry2Text");
                OnPropertyChanged("Entry3Text");
                OnPropertyChanged("Entry4Text");

            }

            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Stops at the first failing entry. Any exception, including one from the Length check on
        /// a null entry, is logged and turned into false.
        /// </summary>
        private bool CheckEntries(string[] aryEntries)
        {
            try
            {
                bool bIsSettingOK = true;

                foreach (string strItemEntry in aryEntries)
                {
                    bool bIsEntryOK = true;

                    if (strItemEntry.Length < 1)
                    {
                        bIsEntryOK = false;
                    }

                    else
                    {
                        if (strItemEntry == aryEntries[0])
                        {
                            int nNum;
                            // Text equal to the first entry's text must parse to 0 through 223, so
                            // "224" fails here while other entries allow up to 255.
                            if (false == IsValidEntry(strItemEntry, 0, 223, out nNum))
                            {
                                bIsEntryOK = false;
                            }

                            else
                            {
                                // 127 lies inside 0 through 223 but is refused separately, so
                                // "127" here makes the whole setting invalid.
                                if (nNum == 127)
                                {
                                    bIsEntryOK = false;
                                }
                            }
                        }

                        else
                        {
                            int nNum;
                            if (false == IsValidEntry(strItemEntry, 0, 255, out nNum))
                            {
                                bIsEntryOK = false;
                            }
                        }
                    }

                    if (bIsEntryOK == false)
                    {
                        bIsSettingOK = false;
                        break;
                    }
                }

                if (bIsSettingOK)
                {
                    string strNew = string.Format(
                        "{0}.{1}.{2}.{3}",
                        aryEntries[0],
                        aryEntries[1],
                        aryEntries[2],
                        aryEntries[3]);

                    IPAddress ipOk = null;

                    if (IPAddress.TryParse(strNew, out ipOk))
                    {
                        if (ipOk != null)
                        {
                            // Address is replaced and announced only on this path. Every failure
                            // above returns false with Address unchanged.
                            Address = IPAddress.Parse(strNew);
                            OnPropertyChanged("Address");
                            return true;
                        }
                    }

                }

                return false;
            }

            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        public static bool IsValidEntry(string sEntry, out int nResult)
        {
            // Uses the full octet range, e.g. "255" passes while "256" or "abc" fails.
            return IsValidEntry(sEntry, 0, 255, out nResult);
        }

        /// <summary>
        /// Bounds are inclusive. nResult holds the parsed number even when it is out of range, and
        /// 0 when the text does not parse.
        /// </summary>
        public static bool IsValidEntry(string sEntry, int nMin, int nMax, out int nResult)
        {
            if (int.TryParse(sEntry, out nResult))
            {
                if (nResult >= nMin && nResult <= nMax)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
