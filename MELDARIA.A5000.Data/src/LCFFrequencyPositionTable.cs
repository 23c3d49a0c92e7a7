/*
 * Converts between a position index from 0 to 240 and a frequency, using a fixed ascending table
 * of 241 values from 20 to 20000. The static constructor fills the table once, before any use.
 * ToFreq clamps the position and reads the table. ToPos scans the table for the first position
 * whose frequency reaches the given value.
 */
using System;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// Frequency 위치 정보 테이블 클래스
    /// </summary>
    public class LCFFrequencyPositionTable
    {
        /// <summary>
        /// Frequency 포지션 FINENESS 수
        /// </summary>
        private static readonly Int32 TABLE_SIZE;

        /// <summary>
        /// Frequency 테이블
        /// </summary>
        private static Double[] LCFFREQTable;

        /// <summary>
        /// 주어진 위치의 Frequency 값을 리턴한다.
        /// </summary>
        /// <param name="nPos">포지션 값(0.. TABLE_SIZE - 1)</param>
        /// <returns>Frequency</returns>
        public static double ToFreq(int nPos)
        {
            // Out-of-range positions are clamped, so -5 gives 20 and 500 gives 20000.
            if (nPos < 0) nPos = 0;
            else if (nPos > TABLE_SIZE - 1) nPos = TABLE_SIZE - 1;

            return LCFFREQTable[nPos];
        }

        /// <summary>
        /// 주어진 frequency 값에 대해 가장 가까운 위치 값을 리턴한다.
        /// </summary>
        /// <param name="dFreq">Frequency</param>
        /// <returns>포지션 값(0.. TABLE_SIZE - 1)</returns>
        public static int ToPos(Double dFreq)
        {
            // Values at or past either end map directly to 0 or 240, so the loop below always
            // finds an entry.
            if (dFreq <= LCFFREQTable[0]) return 0;
            else if (dFreq >= LCFFREQTable[TABLE_SIZE - 1]) return Convert.ToInt32(TABLE_SIZE - 1);

            for (int i = 0; i < TABLE_SIZE; ++i)
            {
                // Returns the first position whose frequency is at or above dFreq: 20.3 gives 1
                // (20.6), and 1000 gives 136 exactly.
                if (LCFFREQTable[i] >= dFreq)
                {
                    return Convert.ToInt32(i);
                }
            }

            return 0;
        }

        static LCFFrequencyPositionTable()
        {
            // Must stay equal to the number of values in the table, because ToFreq and ToPos use
            // it as the bound for indexing.
            TABLE_SIZE = 241;
            CreateTable();
        }

        private static void CreateTable()
        {
            LCFFREQTable = new Double[] {
20,20.6,21.2,21.8,22.4,23,23.6,24.3,25,25.8,26.5,27.2,28,29,30,30.7,
31.5,32.5,33.5,34.5,35.5,36.5,37.5,38.7,40,41.2,42.5,43.7,45,46.2,47.5,48.7,
50,51.5,53,54.5,56,58,60,61.5,63,65,67,69,71,73,75,77.5,
80,82.5,85,87.5,90,92.5,95,97.5,100,103,106,109,112,115,118,122,
125,128,132,136,140,145,150,155,160,165,170,175,180,185,190,195,
200,206,212,218,224,230,236,243,250,258,265,272,280,290,300,307,
315,325,335,345,355,365,375,387,400,412,425,437,450,462,475,487,
500,515,530,545,560,580,600,615,630,650,670,690,710,730,750,775,
800,825,850,875,900,925,950,975,1000,1030,1060,1090,1120,1150,1180,1220,
1250,1280,1320,1360,1400,1450,1500,1550,1600,1650,1700,1750,1800,1850,1900,1950,
2000,2060,2120,2180,2240,2300,2360,2430,2500,2580,2650,2720,2800,2900,3000,3070,
3150,3250,3350,3450,3550,3650,3750,3870,4000,4120,4250,4370,4500,4620,4750,4870,
5000,5150,5300,5450,5600,5800,6000,6150,6300,6500,6700,6900,7100,7300,7500,7750,
8000,8250,8500,8750,9000,9250,9500,9750,10000,10300,10600,10900,11200,11500,11800,12200,
12500,12800,13200,13600,14000,14500,15000,15500,16000,16500,17000,17500,18000,18500,19000,19500,20000
            };
        }
    }
}
