/*
 * Maps a channel kind and a box type to the short caption and the longer tooltip shown on a box
 * label in the flow. Both inputs are fixed at construction, and the two read-only properties
 * compute their text on every read through switch statements. The tooltip falls back to the
 * caption for types it does not name.
 */
using System;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.FlowMainView
{
    /// <summary>
    /// Box表記用ViewModelクラス
    /// </summary>
    public class BoxLabelViewModel
    {
        /// <summary>
        /// Chアイテム毎のBoxラベル表記情報
        /// </summary>
        /// <param name="nChKind">Chアイテムの分類</param>
        /// <param name="nBoxType">Chアイテム分類毎の対象Boxの種別</param>
        public BoxLabelViewModel(ChKind nChKind, BoxType nBoxType)
        {
            try
            {
                //本BoxLabelがフローのどの系統で使用されるかを示すアイテム種別
                ChKind = nChKind;
                //本BoxLabelの機能種別
                BoxType = nBoxType;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Chアイテムの分類
        /// </summary>
        public ChKind ChKind { get; private set; }

        /// <summary>
        /// Chアイテム分類毎の対象Boxの種別
        /// </summary>
        public BoxType BoxType { get; private set; }

        /// <summary>
        /// 表記するBox名称
        /// </summary>
        public string Name
        {
            get
            {
                switch (BoxType)
                {
                    case BoxType.IN_FILTER:
                    case BoxType.OUT_FILTER:
                        return "EQ";

                    case BoxType.VOLUME:
                        // Volume is the only type whose caption depends on the channel kind: Input
                        // gives "IN VOL", Output gives "RM VOL", and any other kind falls through
                        // to "IN VOL".
                        switch (ChKind)
                        {
                            //対象がアイテム種別Inputの場合
                            case ChKind.Input:
                                return "IN VOL";
                            case ChKind.Output:
                                return "RM VOL";
                        }
                        return "IN VOL";

                    case BoxType.SP_FILTER:
                        return "SP EQ";

                    case BoxType.FBS:
                        return "FBS";

                    case BoxType.GATE:
                        // A gate box gets an empty caption, so its label shows no text.
                        return string.Empty;

                    case BoxType.MASTER_VOLUME:
                        return "VOL";
                }
                // Any type not listed above, such as METER, is shown by its enum member name.
                return BoxType.ToString();
            }
        }

        /// <summary>
        /// Boxラベルに表記する対象Box名をツールチップ文字列として返す
        /// </summary>
        public string ToolTipText
        {
            get
            {
                switch (BoxType)
                {
                    //InputEQの場合
                    case BoxType.IN_FILTER:
                        return "INPUT EQ";

                    //OutputEQの場合
                    case BoxType.OUT_FILTER:
                        return "OUTPUT EQ";
                    case BoxType.SP_FILTER:
                        return "SPEAKER EQ";

                    //ボリュームの場合
                    case BoxType.VOLUME:
                        // Mirrors the volume branch of Name: Output becomes "REMOTE MASTER
                        // VOLUME", and every other kind becomes "INPUT VOLUME".
                        switch (ChKind)
                        {
                            //対象がアイテム種別Inputの場合
                            case ChKind.Input:
                                return "INPUT VOLUME";
                            case ChKind.Output:
                                return "REMOTE MASTER VOLUME";
                        }
                        return "INPUT VOLUME";

                    case BoxType.MASTER_VOLUME:
                        return "MASTER VOLUME";
                }
                // Types without a long form (FBS, GATE and unlisted types) reuse the caption, so a
                // gate's tooltip is empty too.
                return Name;
            }
        }
    }
}
