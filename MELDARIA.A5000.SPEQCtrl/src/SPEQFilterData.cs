using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQフィルターデータクラス。
    /// </summary>
    public class SPEQPointData
    {
        /// <summary>
        /// フィルターの番号です。
        /// </summary>
        [XmlAttribute("Order")]
        public UInt16 Order { get; set; }
        /// <summary>
        /// フィルター種別(0:Through, 1:SPEQ Filter)です。
        /// </summary>
        [XmlElement("FilterType")]
        public UInt16 FilterType { get; set; }
        /// <summary>
        /// バイパス状態(0:有効, 1:バイパス)です。
        /// </summary>
        [XmlElement("Bypass")]
        public UInt16 Bypass { get; set; }
        /// <summary>
        /// QのIndexです。
        /// </summary>
        [XmlElement("QIndex")]
        public UInt16 QIndex { get; set; }
        /// <summary>
        /// ゲイン(dB)です。
        /// </summary>
        [XmlElement("Gain")]
        public float Gain { get; set; }
        /// <summary>
        /// 周波数(Hz)です。
        /// </summary>
        [XmlElement("Freq")]
        public float Freq { get; set; }
    }     // SPEQPointData

    /// <summary>
    /// SPEQ書込データリスト
    /// </summary>
    [XmlRoot("SPEQList")]
    public class SPEQChData
    {
        /// <summary>
        /// SPEQフィルタ書込データリストです。
        /// </summary>
        [XmlElement("FilterPoint")]
        public List<SPEQPointData> SPEQList { get; set; }
    }     // SPEQChData
}     // MELDARIA.A5000.SPEQCtrl
