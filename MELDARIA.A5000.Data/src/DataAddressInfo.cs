/*
 * Builds a fixed lookup table that maps each supported (channel area, parameter category, box
 * number) triple to one shared immutable DataAddressInfo instance. The static constructor packs
 * each triple into an int key and registers the entries once. GetDataAddressInfo packs its
 * arguments the same way to find the shared instance. Unknown triples fall back to a single "not
 * assigned" instance rather than null. DataAddressInfoEnumeration walks every registered entry
 * lazily.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 変更した箇所を表す汎用クラス
    /// </summary>
    public class DataAddressInfo
    {
        #region 構築
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private DataAddressInfo(CHAREA nCHAREA, PARAMETER nPARAMETER, BOXNO nBOXNO)
        {
            CHAREA = nCHAREA;
            PARAMETER = nPARAMETER;
            BOXNO = nBOXNO;
        }
        #endregion

        #region プロパティ
        public CHAREA CHAREA { get; private set; }
        public PARAMETER PARAMETER { get; private set; }
        public BOXNO BOXNO { get; private set; }
        #endregion
        #region 対象の警告領域の取得

        #region フィールド

        /// <summary>
        /// Returned for any unregistered triple, so callers never receive null and can compare
        /// against its CHAREA.NONE / BOXNO.BT_NOUSE values.
        /// </summary>
        static private readonly DataAddressInfo ciNoAssign = new DataAddressInfo(CHAREA.NONE, PARAMETER.FILTER, BOXNO.BT_NOUSE);
        static private readonly Dictionary<int, DataAddressInfo> dicDataAddressInfo = new Dictionary<int, DataAddressInfo>();

        #endregion
        #region メソッド
        /// <summary>
        /// スタティックコンストラクタ
        /// </summary>
        static DataAddressInfo()
        {
            Action<CHAREA, PARAMETER, BOXNO> nAdd = (CHAREA nCHAREA, PARAMETER nPARAMETER, BOXNO nBOXNO) =>
            {
                // Key layout is area in bits 24 and up, parameter in bits 16-23, box number in the
                // low 16 bits; e.g. area 1, parameter 2, box 3 give 0x01020003. Keys stay distinct
                // only while the box value fits in 16 bits and the parameter value in 8.
                int nKey = Convert.ToInt32(nCHAREA) << 24 |
                            Convert.ToInt32(nPARAMETER) << 16 |
                            Convert.ToInt32(nBOXNO);
                // The indexer overwrites rather than throws, so registering the same triple twice
                // keeps the later instance.
                dicDataAddressInfo[nKey] = new DataAddressInfo(nCHAREA, nPARAMETER, nBOXNO);
            };

            // 入力CH
            nAdd(CHAREA.INPUT, PARAMETER.FILTER, BOXNO.BT_IN_FILTER);
            nAdd(CHAREA.INPUT, PARAMETER.COMP, BOXNO.BT_IN_COMP);
            nAdd(CHAREA.INPUT, PARAMETER.GATE, BOXNO.BT_GATE);
            nAdd(CHAREA.INPUT, PARAMETER.FBS, BOXNO.BT_FBS);
            nAdd(CHAREA.MUTE, PARAMETER.MUTE, BOXNO.BT_IN_MUTE);
            nAdd(CHAREA.INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_VR);

            // 出力CH
            nAdd(CHAREA.OUTPUT, PARAMETER.FILTER, BOXNO.BT_OUT_FILTER);
            // Shares area and parameter with the line above but differs in box number, so it gets
            // its own key and entry.
            nAdd(CHAREA.OUTPUT, PARAMETER.FILTER, BOXNO.BT_SP_FILTER);
            nAdd(CHAREA.OUTPUT, PARAMETER.VOLUME, BOXNO.BT_RM_VR);
            nAdd(CHAREA.OUTPUT, PARAMETER.VOLUME, BOXNO.BT_MASTER_VR);
        }

        /// <summary>
        /// DataAddressInfoの取得
        /// </summary>
        /// <param name="nCHAREA">対象チャンネル群のエリア</param>
        /// <param name="nPARAMETER">対象パラメータのカテゴリー</param>
        /// <param name="nBOXNO">対象パラメータのボックス番号</param>
        /// <returns>DataAddressInfo</returns>
        public static DataAddressInfo GetDataAddressInfo(CHAREA nCHAREA, PARAMETER nPARAMETER, BOXNO nBOXNO)
        {
            int nKey = Convert.ToInt32(nCHAREA) << 24 |
                        Convert.ToInt32(nPARAMETER) << 16 |
                        Convert.ToInt32(nBOXNO);
            // The key must be packed exactly as in the static constructor, or registered triples
            // will not be found.
            if (!dicDataAddressInfo.ContainsKey(nKey))
            {
                return ciNoAssign;  //存在しなければ、インスタンス済みの存在しない情報を返す。
            }

            return dicDataAddressInfo[nKey];
        }

        /// <summary>
        /// データアドレス情報の列挙子
        /// </summary>
        public static IEnumerable<DataAddressInfo> DataAddressInfoEnumeration()
        {
            // Yields lazily in the dictionary's own order, which is not guaranteed to match
            // registration order.
            foreach (var nInfo in dicDataAddressInfo.Values)
            {
                yield return nInfo;
            }
        }
        #endregion

        #endregion
    }
}
