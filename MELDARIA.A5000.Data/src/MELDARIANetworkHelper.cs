/*
 * Static helpers that convert between bytes, hex text, encoded names, numeric text and IPv4
 * addresses, plus a small coefficient holder. The private constructor leaves only the static
 * members usable. Both IPv4 conversions treat the first address byte as the most significant, so
 * UInt32ToIPAddress and IPAddressToUInt32 undo each other for IPv4 addresses.
 */
using System;
using System.Net;
using System.Text;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// TOA社独自のネットワークヘルパー
	/// </summary>
	public class MELDARIANetworkHelper
	{
		private MELDARIANetworkHelper()
		{
		}

		/// <summary>
		/// 16進数文字列に変換する
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static string ToHexString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				// Values below 16 are padded so every byte gives two lowercase digits: 0x0A gives
				// "0a" and 0xFF gives "ff".
				if (b < 16)
				{
					sb.Append('0');
				}
				sb.Append(Convert.ToString(b, 16));
			}
			return sb.ToString();
		}

		/// <summary>
		/// 16進数文字列をバイナリデータにする。
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static byte[] FromHexString(string str)
		{
			// The length is halved with rounding down, so an odd-length string loses its last
			// character. For example, "0aff" gives { 0x0A, 0xFF }. A pair that is not hex makes
			// Convert.ToByte throw FormatException.
			int nLen = str.Length / 2;
			byte[] bytes = new byte[nLen];
			int nOffset = 0;
			for (int i = 0; i < nLen; i++)
			{
				bytes[i] = Convert.ToByte(str.Substring(nOffset, 2), 16);
				nOffset += 2;
			}

			return bytes;
		}

		/// <summary>
		/// 文字列からバイト配列に変換
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="bShiftJis"></param>
		/// <returns></returns>
		public static byte[] ConvertStringToBytes(string strName, bool bShiftJis)
		{
			byte[] bArray;
			if (bShiftJis)
			{
				// Code page 932 is Shift_JIS.
				bArray = System.Text.Encoding.GetEncoding(932).GetBytes(strName);
			}
			else
			{
				bArray = System.Text.Encoding.UTF8.GetBytes(strName);
			}
			return bArray;
		}

		/// <summary>
		/// バイト配列から文字列に変換
		/// </summary>
		/// <param name="aryName"></param>
		/// <param name="bShiftJis"></param>
		/// <returns></returns>
		public static string ConvertBytesToString(byte[] aryName, bool bShiftJis)
		{
			string sName = string.Empty;
			if (bShiftJis)
			{
				sName = System.Text.Encoding.GetEncoding(932).GetString(aryName);
			}
			else
			{
				string sName2 = System.Text.Encoding.UTF8.GetString(aryName);
				// Only the UTF-8 path strips trailing NUL padding; Shift_JIS results keep it.
				sName = sName2.TrimEnd(new char[] { '\0' });
			}
			return sName;
		}

		/// <summary>
		/// 数値判定
		/// </summary>
		/// <param name="strTarget"></param>
		/// <returns></returns>
		public static bool IsNumeric(string strTarget)
		{
			double x;
			// NumberStyles.Any with a null provider uses the current culture, so text with
			// thousands separators, a currency symbol or an exponent also counts as numeric.
			return double.TryParse(strTarget, System.Globalization.NumberStyles.Any, null, out x);
		}

		/// <summary>
		/// string[4] → IPAddress　
		/// </summary>
		/// <param name="ipString"></param>
		/// <returns></returns>
		public static IPAddress ConvertToIPAddress(string[] ipString)
		{
			StringBuilder sb = new StringBuilder();

			foreach (var item in ipString)
			{
				sb.Append(item).Append('.');
			}
			// Drops the trailing dot; an empty array makes the length -1, which throws
			// ArgumentOutOfRangeException.
			sb.Length -= 1;

			IPAddress ipResult = IPAddress.Any;
			// On failure TryParse sets the out value to null, replacing the IPAddress.Any default,
			// so unparsable input returns null.
			bool bRev = IPAddress.TryParse(sb.ToString(), out ipResult);
			
			return ipResult;
		}

		/// <summary>
		/// UInt32→IPAddress変換
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public static IPAddress UInt32ToIPAddress(UInt32 address)
		{
			// The most significant byte comes first: 0x01020304 gives 1.2.3.4.
			return new IPAddress(new Byte[] {
                                            (Byte)((address>>24)& 0xFF),
                                            (Byte)((address>>16)&0xFF),
                                            (Byte)((address>>8)&0xFF),
                                            (Byte)((address & 0xFF))} );
		}

		/// <summary>
		/// IPAddress → UInt32変換
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		public static UInt32 IPAddressToUInt32(IPAddress address)
		{
			// Reads only the first four bytes of the address, placing byte 0 highest; each term
			// calls GetAddressBytes again.
			return ((UInt32)address.GetAddressBytes()[0] << 24) |
					((UInt32)address.GetAddressBytes()[1] << 16) |
					((UInt32)address.GetAddressBytes()[2] << 8) |
					(address.GetAddressBytes()[3]);
		}
	}

	public class COEF
	{
		public double a0, a1, a2, b1, b2;

		public COEF()
		{
			// A new instance starts from the values Reset sets.
			Reset();
		}

		public void Reset()
		{
			// Reset sets a0 to 1 and a1, a2, b1 and b2 to 0.
			a0 = 1;
			a1 = a2 = b1 = b2 = 0;
		}
	}

}
