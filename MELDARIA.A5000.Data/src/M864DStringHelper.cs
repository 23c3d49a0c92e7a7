/*
 * Static formatting helpers that turn gains and channel identifiers into display strings.
 * GetChInfoString joins the kind text and the number text from the other two channel helpers with
 * a space.
 */
using System;
using System.Windows;

namespace MELDARIA.A5000.Data
{
    public static class M864DStringHelper
    {
        /// <summary>
        /// VRのゲイン値をStringに変換する
        /// </summary>
        /// <param name="nKind">VR種別</param>
        /// <param name="dGain">ゲイン値</param>
        public static string GetFaderGainString(VRKind nKind ,double dGain)
        {
            // -70 dB is the floor that VolumeDataObj.ValidateGainValue clamps to. A gain at that
            // floor therefore shows the infinity label instead of a number.
            if (dGain == -70.0)
            {
                // "-∞";
                return Properties.Resources.LEVEL_INFINITY;
            }
            switch (nKind)
            {
                case VRKind.IN_VR:
                case VRKind.RM_VR:
                case VRKind.MASTER_VR:
                    // These three kinds show whole numbers, so -12.0 displays as "-12". Every
                    // other kind shows one decimal, as "-12.0".
                    return dGain.ToString("F0");
                default:
                    return dGain.ToString("F1");
            }


        }

        public static string GetChKindString(ChKind nChKind)
        {
            switch (nChKind)
            {
                case ChKind.Input:
                    return "Mono In";
                case ChKind.Output:
                    return "Mono Out";

            }
            // Any kind other than Input or Output gets an empty string here. GetChNoString also
            // returns empty for such kinds, so GetChInfoString then yields a single space.
            return String.Empty;
        }

        public static string GetChNoString(ChannelInfo nChInfo)
        {
            string sChNo = String.Empty;
            switch (nChInfo.ChKind)
            {
                case ChKind.Input:
                case ChKind.Output:
                    sChNo = nChInfo.ChNo.ToString();
                    break;
            }

            return sChNo;
        }

        public static string GetChInfoString(ChannelInfo nChInfo)
        {
            string sChKind = GetChKindString(nChInfo.ChKind);
            string sChNo = M864DStringHelper.GetChNoString(nChInfo);

            return sChKind + " " + sChNo;
        }

    }
}
