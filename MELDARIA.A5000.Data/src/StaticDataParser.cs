/*
 * Converts a name between a 40-byte block and 20 16-bit codes, passing each code through
 * EndianHelper.Change in both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class StaticDataParser
    {
        public StaticDataParser()
        {

        }

        /// <summary>Interpretation of IOM NAME (Good tune Mode) .</summary>
        public static ushort[] ParseNAME( byte[] aryData )
        {
            ushort[] aryName = new ushort[ 20 ];
            for ( int i = 0 ; i < aryName.Length ; i++ )
            {
                // Code i comes from the bytes at offsets 2i and 2i+1, so a block shorter than 40
                // bytes throws.
                aryName[ i ] = EndianHelper.Change( BitConverter.ToUInt16( aryData , i * sizeof( ushort ) ) );
            }

            return ( aryName );
        }

        /// <summary>IOM NAME conversion (good tune mode) .</summary>
        public static byte[] ParseNAME( ushort[] aryData )
        {
            // The output is always 40 bytes. Fewer than 20 codes leave trailing zeros, and more
            // than 20 throw IndexOutOfRangeException.
            byte[] aryName = new byte[ 40 ];
            for ( int i = 0 ; i < aryData.Length ; i++ )
            {
                ushort usCode = EndianHelper.Change( aryData[ i ] );
                byte[] data = BitConverter.GetBytes( usCode );

                aryName[ i * 2 ] = data[ 0 ];
                aryName[ i * 2 + 1 ] = data[ 1 ];
            }

            return ( aryName );
        }

        /// <summary>Interpretation of IOM NAME (Good tune Mode) .</summary>
        public static ushort[] ParseNAME( List<byte[]> data )
        {
            // Only the first block is parsed, and an empty list throws.
            byte[] aryData = data[ 0 ];
            return ParseNAME( aryData );
        }
    }
}
