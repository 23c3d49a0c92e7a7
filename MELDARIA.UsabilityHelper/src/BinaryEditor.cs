using System.Text;

namespace MELDARIA.UsabilityHelper
{
    public static class BinaryEditor
    {
        /// <summary>
        /// Upper-case hex bytes separated by spaces, for example "0A FF 01".
        /// </summary>
        public static string BytesToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
