/*
 * Turns a maintenance log entry, given as an event kind plus a raw byte payload, into a one-line
 * display string. Parsing picks the payload layout by event kind and passes the pieces to the
 * smaller To...String helpers. These map bytes to channel names, hex addresses, switch names or
 * on/off words. Only a few lengths are checked: a payload shorter than its layout makes an array
 * access throw, and unlisted event kinds or functions give an empty string.
 */
using System;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.A5000.Data
{
    public class MaintenanceLogContentsParser
    {
        public MaintenanceLogContentsParser()
        {

        }


        public static string Parsing(LogEventKind nEventKind, byte[] aryContents)
        {
            string sRet = string.Empty;

            switch (nEventKind)
            {
                case LogEventKind.FrontPanelOperation:
                    {
                        // Byte 0 is the function code and bytes 1 to 18 are its details, so this
                        // case needs at least 19 bytes or Array.Copy throws.
                        LogFunction nFunction = (LogFunction)aryContents[0];
                        string functionName = ((LogFunction)nFunction).ToString();
                        string detailString = string.Empty;
                        byte[] aryDetail = new byte[18];
                        Array.Copy(aryContents, 1, aryDetail, 0, aryDetail.Length);

                        detailString = ToDETAILString(nFunction, aryDetail);

                        sRet = functionName + ' ' + detailString;
                        break;
                    }
                case LogEventKind.ContactInput:
                    {
                        // Byte 0 is a zero-based terminal number shown one-based, and byte 1 is
                        // the state; for example, [2, 1] gives '3 ON'.
                        sRet = (aryContents[0] + 1).ToString() + ' ' + ((Convert.ToBoolean(aryContents[1]) == false) ? "OFF" : "ON");
                        break;
                    }
                case LogEventKind.ZMOperation:
                    {
                        // Byte 0 is the address, byte 1 the switch and byte 2 the LED; for
                        // example, [0x1A, 3, 1] gives 'ADDRESS : 1A   SW : Btn 4   LED : ON'.
                        int nAddress = aryContents[0];
                        int nSW = aryContents[1];

                        sRet = "ADDRESS : " + ToZMAddressString(nAddress) + "   SW : " + ToSWString(nSW);

                        switch (nSW)
                        {
                            // Switch 8 is the one ToSWString names Vol., and its LED byte is
                            // printed as a raw number instead of OFF or ON.
                            case 8:
                                {
                                    sRet = sRet + "   LED : " + aryContents[2];
                                    break;
                                }
                            default:
                                {
                                    sRet = sRet + "   LED : " + (aryContents[2] == 0 ? "OFF" : "ON");
                                    break;
                                }
                        }

                        break;
                    }
                case LogEventKind.ExtControlProtocol:
                    {
                        // Byte 0 is the length of the received data, which starts at byte 1. A
                        // length above 18 leaves the entry as an empty string.
                        uint nRecDataLength = aryContents[0];
                        //いつまでたっても長大になるので応急処置。
                        if (nRecDataLength <= 18)
                        {
                            byte[] aryRecdata = new byte[nRecDataLength];
                            Array.Copy(aryContents, 1, aryRecdata, 0, aryRecdata.Length);

                            sRet = BinaryEditor.BytesToHexString(aryRecdata);
                        }
                        break;
                    }
                case LogEventKind.ExtControlCommand:
                    {
                        // Byte 0 gives the direction (0 is SEND, anything else is RECV), byte 1
                        // the length, and the data starts at byte 2. A length above 17 leaves the
                        // whole result empty, prefix included.
                        string prefix = aryContents[0] == 0 ? "SEND : " : "RECV : ";
                        uint nDataLength = aryContents[1];

                        if (nDataLength <= 17)
                        {
                            byte[] controlData = new byte[nDataLength];

                            Array.Copy(aryContents, 2, controlData, 0, controlData.Length);

                            sRet = prefix + BinaryEditor.BytesToHexString(controlData);
                        }
                        break;
                    }
                case LogEventKind.AutomuteWorking:
                    {
                        // Byte 0 is a target channel index, formatted the same way as front-panel
                        // targets.
                        sRet = ToTARGETString(aryContents[0]);
                        break;
                    }
                case LogEventKind.System:
                    {
                        // Byte 0 is cast to the enum without a range check.
                        LogSystemEvent nSystemEvent = (LogSystemEvent)aryContents[0];

                        sRet = nSystemEvent.ToStringExt();

                        break;
                    }
            }

            return sRet;
        }


        /// <summary>
        /// Formats the 18 detail bytes of a front-panel operation. For most functions, byte 0 is
        /// the target channel and byte 1 a flag, where any nonzero value counts as true.
        /// </summary>
        public static string ToDETAILString(LogFunction nFunction, byte[] aryDetail)
        {
            string sRet = string.Empty;

            string target = string.Empty;
            string onoffstate = string.Empty;

            switch (nFunction)
            {
                //対象チャンネル + On/Off
                case LogFunction.LOWCUT:
                case LogFunction.FBS:
                case LogFunction.MONO:
                    {
                        target = ToTARGETString(aryDetail[0]);
                        onoffstate = (Convert.ToBoolean(aryDetail[1]) == false) ? "OFF" : "ON";
                        sRet = target + ' ' + onoffstate;
                        break;
                    }
                // These functions log only which target changed, not the new value.
                case LogFunction.TONE:
                case LogFunction.GAIN:
                case LogFunction.TRIM:
                case LogFunction.RECOUT:
                    {
                        target = ToTARGETString(aryDetail[0]);
                        sRet = target + " Changed";
                        break;
                    }
                case LogFunction.ARC:
                    {
                        target = ToTARGETString(aryDetail[0]);
                        onoffstate = (Convert.ToBoolean(aryDetail[1]) == false) ? "DISABLED" : "ENABLED";
                        sRet = target + ' ' + onoffstate;
                        break;
                    }
                case LogFunction.ASSIGN:
                    {
                        target = ToTARGETString(aryDetail[0]);
                        onoffstate = (Convert.ToBoolean(aryDetail[1]) == false) ? "OFF" : "ON";
                        // Byte 2 is the destination target, which gives 'source to destination
                        // ON' with two spaces before the state.
                        string target2 = ToTARGETString(aryDetail[2]);
                        sRet = target + " to " + target2 + "  " + onoffstate;
                        break;
                    }
                case LogFunction.FADER:
                {
                    target = ToTARGETString(aryDetail[0]);
                    // The text already starts with a space and the line below adds another, so two
                    // spaces separate the target and the level note.
                    onoffstate = (Convert.ToBoolean(aryDetail[1]) == false) ? " (-60dB under)" : " (-60dB over)";
                    sRet = target + ' ' + onoffstate;
                    break;
                }
                case LogFunction.PRESET:
                    {
                        // Byte 0 is a zero-based preset number shown one-based, and byte 1 chooses
                        // the action; for example, [4, 1] gives '5 STORE'.
                        sRet = (aryDetail[0] + 1).ToString() + (Convert.ToBoolean(aryDetail[1]) == false ? " LOAD" : " STORE");
                        break;
                    }
                case LogFunction.LOCK:
                    {
                        // LOCK has no target, so only byte 0 is read.
                        sRet = Convert.ToBoolean(aryDetail[0]) == false ? "OFF" : "ON";
                        break;
                    }
            }

            return sRet;
        }

        /// <summary>
        /// ターゲットを文字列に変換
        /// </summary>
        /// <param name="nTARGET"></param>
        /// <returns></returns>
        public static string ToTARGETString(int nTARGET)
        {
            string sRet = string.Empty;

            // Indices 0 to 15 are looked up through ChannelInfo and shown as the short kind text
            // and the channel number, separated by a space. Indices of 16 and above give an empty
            // string.
            if (nTARGET < 16)
            {
                ChannelInfo ch = ChannelInfo.GetChannelInfo(nTARGET);

                string sch = ch.ChKind.ToStringExtShort();
                string sno = ch.ChNo.ToString();

                sRet = sch + " " + sno;
            }

            return sRet;
        }

        /// <summary>
        /// ZMのアドレスを文字列に変換
        /// </summary>
        /// <param name="nAddress"></param>
        /// <returns></returns>
        public static string ToZMAddressString(int nAddress)
        {
            // Uppercase hex with no padding; for example, 10 gives A and 26 gives 1A.
            return nAddress.ToString("X");
        }

        /// <summary>
        /// スイッチを文字列に変換
        /// </summary>
        /// <param name="nSW"></param>
        /// <returns></returns>
        public static string ToSWString(int nSW)
        {
            string sRet = string.Empty;

            // Switches 0 to 7 are buttons shown one-based, so 3 gives Btn 4. Switch 8 and above
            // all read Vol.
            if (nSW < 8)
            {
                sRet = "Btn " + (nSW + 1).ToString();
            }
            else
            {
                sRet = "Vol.";
            }

            return sRet;
        }
    }
}
