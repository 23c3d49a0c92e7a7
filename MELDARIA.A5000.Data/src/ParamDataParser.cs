/*
 * Converts filter and volume parameters between host values and the high-byte-first order of the
 * send record. On little-endian hosts each byte-array parser reverses the caller's array in place,
 * so parsing the same array again reads it in the opposite order.
 */
using System;
using System.Linq;
using System.Text;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// 各種ParamDataのParserをまとめたクラス
	/// </summary>
	public class ParamDataParser
	{
		public ParamDataParser()
		{
		}

		/// <summary>
		/// VOLUMEをバイト列からパースする関数
		/// </summary>
		public static Int16 ParseVOLUME(byte[] aryVol)
		{
			if (BitConverter.IsLittleEndian)
			{
				// The reversal changes the array that was passed in.
				Array.Reverse(aryVol);
			}
			return (BitConverter.ToInt16(aryVol, 0));
		}

		public static byte[] ParseVOLUME(Int16 nData)
		{
			byte[] aryVol = BitConverter.GetBytes(nData);
			// The two bytes are swapped so the high byte comes first.
			return (new byte[] { aryVol[1], aryVol[0] });
		}

		public static byte ParseFILTERTYPE_BYPASS(byte[] aryTypeBypass)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryTypeBypass);
			}
			byte by1 = aryTypeBypass[0];
			byte by2 = aryTypeBypass[1];
			// After the swap on a little-endian host, the second input byte becomes bit 7 and the
			// first fills the low bits, so [0x03, 0x01] decodes to 0x83.
			byte by3 = (byte)(by1 << 7);
			return (byte)(by3 | by2);
		}

		public static byte[] ParseFILTERTYPE_BYPASS(byte byteData)
		{
			// Splits the byte into [low seven bits, bit 7], so 0x83 becomes [0x03, 0x01], which
			// the parser above turns back into 0x83.
			return (new byte[]{(byte)(byteData & 0x7f),
				               (byte)(byteData >> 7)});
		}

		public static UInt32 ParseFilterFREQ(byte[] aryFreq)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryFreq);
			}
			return (BitConverter.ToUInt32(aryFreq, 0));
		}
		public static byte[] ParseFilterFREQ(UInt32 unData)
		{
			byte[] aryFreq = BitConverter.GetBytes(unData);
			// 10000000 (0x00989680) becomes 00 98 96 80.
			return (new byte[] { aryFreq[3], aryFreq[2], aryFreq[1], aryFreq[0] });
		}


		public static Int16 ParseFilterGAIN(byte[] aryGain)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(aryGain);
			}
			return (BitConverter.ToInt16(aryGain, 0));
		}
		public static byte[] ParseFilterGAIN(Int16 nData)
		{
			byte[] aryGain = BitConverter.GetBytes(nData);
			return (new byte[] { aryGain[1], aryGain[0] });
		}

	}//ParamDataParser
}//namespace
