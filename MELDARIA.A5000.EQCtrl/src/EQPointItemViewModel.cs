/*
 * Wraps one EQ point data object for a list row and exposes its filter kind, filter number text,
 * active state and two brushes derived from the filter kind. The brushes and visibility flags are
 * computed on every read. DataModel_NotifyPropertyChanged raises change notices for them whenever
 * the underlying filter kind, on state or disabled state changes, so bindings read them again.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using System.ComponentModel;
using System.Windows.Media;

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// リストの各行-EQ-用モデル
    /// </summary>
    public class EQPointItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="objData"></param>
        public EQPointItemViewModel(MELDARIA.A5000.Data.EQPointDataObj objData) : base(objData) { }

        /// <summary>
        /// EQPointのDataObj
        /// </summary>
        public MELDARIA.A5000.Data.EQPointDataObj EQDataObj
        {
            // Reads the object handed to the base constructor; the constructor only accepts an
            // EQPointDataObj.
            get { return this._data as MELDARIA.A5000.Data.EQPointDataObj; }
        }

        #region 依存プロパティ
        /// <summary>
        /// EQPointのEQフィルタ-属性
        /// </summary>
        public MELDARIA.A5000.Data.FILTERKIND FilterKind
        {
            get { return this.EQDataObj.FilterKind; }
        }
        /// <summary>
        /// EQPointのフィルタ-番号-文字列
        /// </summary>
        public string FilterNoText
        {
            get { return EQStringHelper.GetFilterNoText(this.EQDataObj); }
        }

        /// <summary>
        /// EQPointのフィルタ-アクティブ-状態
        /// </summary>
        public bool IsActive
        {
            get { return this.EQDataObj.IsActive; }
        }

        /// <summary>
        /// EQPのパス-表示-状態
        /// </summary>
        public bool IsPathVisible { get { return false; } }

        /// <summary>
        /// EQPのフィルタ-番号-表示-状態
        /// </summary>
        public virtual bool IsFilterNoTextVisible
        {
            get { return true; }
        }

        /// <summary>
        /// EQPの塗色の取得
        /// </summary>
        public virtual System.Windows.Media.Brush PointFillColorBrush
        {
            get {
                // Starts from the colour for the filter kind and switches to transparent when the
                // filter is off or disabled, so the fill of such a point disappears.
                var brush = ColorAttribute.GetFilterKindBrush(this.EQDataObj.FilterKind, false, false);
                if (!EQDataObj.IsFilterOn || EQDataObj.IsDisabled) {
                    brush = Brushes.Transparent;
                }
                return brush;    
            }
        }

        /// <summary>
        /// EQPの線色の取得
        /// </summary>
        public virtual System.Windows.Media.Brush PointColorBrush
        {
            get 
            {
                bool bTotalGain = false;
                // An FBSPointDataObj asks GetFilterKindBrush for the total-gain variant of the
                // colour, and every other point uses the plain one.
                if (this.EQDataObj is FBSPointDataObj) {
                    bTotalGain = true;
                }
                return MELDARIA.A5000.Data.ColorAttribute.GetFilterKindBrush(this.EQDataObj.FilterKind, false, bTotalGain);
            }
        }
        #endregion /// 依存プロパティ
        #region DataModelBaseイベント。
        /// <summary>
        /// DataModelクラスから通知される変更を処理します
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only these three source properties feed the computed members, so only they
                // trigger these notices; the two visibility flags are constant but are announced
                // again as well.
                if (e.PropertyName == "FilterKind" || e.PropertyName == "IsFilterOn" || e.PropertyName == "IsDisabled")
                {//Point欄:UI。
                    base.OnPropertyChanged("IsPathVisible");
                    base.OnPropertyChanged("IsFilterNoTextVisible");
                    base.OnPropertyChanged("PointColorBrush");
                    base.OnPropertyChanged("PointFillColorBrush");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion /// DataModelBaseイベント。
    }
    //EOF
}
