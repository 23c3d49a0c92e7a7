/*
 * Holds an EQ channel object for a box, built with base argument 5, and copies imported EQ point
 * values onto its existing points, matched by Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Data
{
    [Serializable]
    public class SPEQChnlDataObj : EQChnlDataObj
    {
        #region [ Constructor ]

        public SPEQChnlDataObj(BoxEntity entBox) : base(entBox, 5)
        {

        }

        #endregion

        #region [ Methods ]
        /// <summary>
        /// Load MBO File할 때 파일에서 가져온 EQPointDataObj 목록 성분을 배정합니다.
        /// </summary>
        public Boolean SetImportedData(List<EQPointDataObj> lstImportedData)
        {
            try
            {
                foreach (EQPointDataObj item in lstImportedData)
                {
                    EQPointDataObj objPoints = GetEQPoint(item.Order);
                    // An imported point whose Order has no existing point is skipped. If a paste
                    // throws, points pasted before it keep their new values and the method returns
                    // false.
                    if (objPoints != null) objPoints.PasteEQPointData(item, false);
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        #endregion [ Methods ]
    }
}
