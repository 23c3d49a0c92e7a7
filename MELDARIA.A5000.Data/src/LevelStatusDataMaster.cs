/*
 * Keeps one level reading per level area and channel and updates it from received status records.
 * The static constructor defines the record layout and creates one LevelStatusObj per
 * LevelAreaInfo entry; every instance shares these objects. The base class decodes each record and
 * calls SetInt32Values, which finds the matching object and stores its level. GetLevelStatusObj
 * serves lookups by channel kind or by level area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using MELDARIA.A5000.Data.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    public class LevelStatusDataMaster : StatusDataMasterBase, IDynamicData
    {
        #region [ Lelvel Status Parameter ]

        /// <summary>
        /// Status Parameter 목록
        /// </summary>
        private static List<DataParamType> _StatusParamList;

        /// <summary>
        /// Level Status Data 객체 목록
        /// </summary>
        private static ObservableCollection<LevelStatusObj> _lstLevelStatusObj;
        
        /// <summary>
        /// 생성자
        /// </summary>
        static LevelStatusDataMaster()
        {
            _StatusParamList = new List<DataParamType>();
            _lstLevelStatusObj = new ObservableCollection<LevelStatusObj>();

            try
            {
                // The base decoder reads key parameters first, in list order, then the value
                // parameters. Each record is therefore a LEVELAREA byte, a CHNO byte and a UInt16
                // LEVEL, four bytes in all.
                _StatusParamList.Add(new DataParamType("LEVELAREA", true, TypeCode.Byte));
                _StatusParamList.Add(new DataParamType("CHNO", true, TypeCode.Byte));
                _StatusParamList.Add(new DataParamType("LEVEL", false, TypeCode.UInt16));

                foreach (LevelAreaInfo info in LevelAreaInfo.LevelAreaInfoEnumeration())
                    _lstLevelStatusObj.Add(new LevelStatusObj(info));
            }
            catch (Exception ex)
            {
                // A failure here reaches callers as a TypeInitializationException on any later use
                // of the type.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Status Parameter List를 리턴한다.
        /// </summary>
        public override List<DataParamType> GetStatusParams() { return _StatusParamList; }

        #endregion [ Lelvel Status Parameter ]

        #region [ Public Methods ]

        /// <summary>
        /// LevelStatusObj List를 초기화 한다.
        /// </summary>
        public void ResetStatusData()
        {
            // Sets every object back to -100, whether or not it was updated since the last reset.
            foreach (LevelStatusObj item in _lstLevelStatusObj) item.Level = -100;
        }

        /// <summary>
        /// Dictionary로 받은 Level Status 데이터를 배정한다.
        /// </summary>
        public override void SetInt32Values(Dictionary<string, object> dicParam, Dictionary<string, object> dicWhere)
        {
            // 오류: 매개 변수 누락
            if (dicWhere.ContainsKey("LEVELAREA") == false) return;
            // A record missing any of the three fields is dropped without changing anything.
            if (dicWhere.ContainsKey("CHNO") == false) return;
            if (dicParam.ContainsKey("LEVEL") == false) return;

            //  LevelArea, LevelCh 추출
            var la = (LevelArea)Convert.ToInt32(dicWhere["LEVELAREA"]);
            // CHNO arrives counted from 1 and is compared with LevelAreaInfo.Channel after
            // subtracting one, so CHNO 1 finds Channel 0.
            var ch = Convert.ToInt32(dicWhere["CHNO"]) - 1;

            //    LevelStatusObj 검색 & 배정
            LevelStatusObj nLevelStatusObj = QueryLevelStatusObj(la, ch);
            // The low 16 bits are read as a signed Int16 and divided by 10 in integer arithmetic,
            // truncating toward zero: raw 0xFC18 is -1000 and becomes -100, and raw 1005 becomes
            // 100. An unknown area or channel changes nothing.
            if (nLevelStatusObj != null) 
                nLevelStatusObj.Level = (Int16)(Convert.ToInt32(dicParam["LEVEL"]) & 0xFFFF) / 10;
        }

        #endregion [ Public Methods ]

        #region [ Private Methods ]

        /// <summary>
        /// level status data를 리턴한다.
        /// </summary>
        public LevelStatusObj GetLevelStatusObj(ChannelInfo nInfo)
        {
            return (_lstLevelStatusObj != null) ? QueryLevelStatusObj(nInfo.ChKind, nInfo.Channel) : null;
        }

        public LevelStatusObj GetLevelStatusObj(LevelAreaInfo nInfo)
        {
            return (_lstLevelStatusObj != null) ? QueryLevelStatusObj(nInfo.LevelArea, nInfo.Channel) : null;
        }


        
        /// <summary>
        /// Level Indicator Object 검색
        /// </summary>
        private LevelStatusObj QueryLevelStatusObj(ChKind nChKind, int nChannel)
        {
            foreach (LevelStatusObj info in _lstLevelStatusObj)
            {
                switch (info.LevelAreaInfo.LevelArea)
                {
                    case LevelArea.Input:
                        // Only Input and Output areas are matched here by channel kind; objects in
                        // any other level area are never returned.
                        if (nChKind == ChKind.Input && info.LevelAreaInfo.Channel == nChannel) return info;
                        break;
                    case LevelArea.Output:
                        if (nChKind == ChKind.Output && info.LevelAreaInfo.Channel == nChannel) return info;
                        break;
                }
            }

            return null;
        }


        
        /// <summary>
        /// LevelArea와 Channel 정보로 해당 LevelStatus객체를 리턴한다.
        /// </summary>
        private LevelStatusObj QueryLevelStatusObj(LevelArea nLevelArea, int nChannel)
        {
            foreach (LevelStatusObj info in _lstLevelStatusObj)
            {
                // Returns the first object with the same area and channel, or null if there is
                // none.
                if (info.LevelAreaInfo.LevelArea == nLevelArea && info.LevelAreaInfo.Channel == nChannel) return info;
            }

            return null;
        }

        #endregion [ Private Methods ]


        
    }
}
