/*
 * Box-level view model for a PEQ channel. It gives the view a fixed name and a child
 * EQBoxWndViewModel built from the same channel data. It also exposes the channel's grouping
 * number, plus a colour brush derived from that number. The grouping number is read and written
 * directly on the channel data object. When the data model reports a GroupingNo change, the
 * handler also raises GroupingBrush so that bound colours refresh.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.PEQCtrl
{
    public class PEQBoxViewModel : BoxViewModelBase
    {
        #region メンバ変数
        private EQBoxWndViewModel _BoxWndViewModel;
        #endregion

        #region コンストラクタ
        public PEQBoxViewModel(PEQChnlDataObj objData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // The child window view model is created once here and kept for the life of this
                // object. If creation fails, the error is logged and rethrown, so the constructor
                // does not return a box without its child.
                this._BoxWndViewModel = new EQBoxWndViewModel(objData as EQChnlDataObj, objGraphLineInfo);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        public override string ViewName
        {
            get
            {
                return "PEQ";
            }
        }

        public EQBoxWndViewModel BoxWndViewModel
        {
            get { return this._BoxWndViewModel; }
        }

        public int GroupingNo
        {
            get { return (((this._data as PEQChnlDataObj) as EQChnlDataObj).GroupingNo); }
            set { ((this._data as PEQChnlDataObj) as EQChnlDataObj).GroupingNo = value; }
        }

        /// <summary>
        /// グルーピングブラシ（色取得用）
        /// </summary>
        public Brush GroupingBrush
        {
            // The brush is looked up from the current GroupingNo on every read and has no backing
            // field, so bindings only see a new colour through the extra notification raised in
            // the handler below.
            get { return ColorAttribute.GetGroupColorAttribute(GroupingNo); }
        }
        #endregion

        #region イベントハンドラ
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // Only the base notification is raised for other property names. Exceptions in
                // this handler are logged and not rethrown to the caller.
                if (e.PropertyName == "GroupingNo")
                {
                    base.OnPropertyChanged("GroupingBrush");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
