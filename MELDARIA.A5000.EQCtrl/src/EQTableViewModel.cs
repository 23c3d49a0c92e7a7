/*
 * Backs the table of EQ points for one channel. It builds one EQTableItemViewModel per point on
 * first access and keeps ActiveTablePoint in step with the channel's active point. When the
 * channel raises NotifyActiveEQPointChanged, the row whose data object matches by Equals is
 * assigned to ActiveTablePoint. The setter marks that point active and raises a change notice. It
 * returns early when the same row is set again, which ends the round trip between the data event
 * and the setter.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data; //EQChnlDataObj
using System.Collections.ObjectModel; //ObservableCollection<EQTableItemViewModel>

namespace MELDARIA.A5000.EQCtrl
{
    /// <summary>
    /// ListView-テーブル全体-用モデル
    /// </summary>
    public class EQTableViewModel : DataViewModelBase
    {

        /// <summary>
        /// 構築
        /// </summary>
        /// <param name="objEQChnl"></param>
        public EQTableViewModel(MELDARIA.A5000.Data.EQChnlDataObj objEQChnl) : base(objEQChnl) {
            try
            {
                // The channel's event is the only path by which outside changes of the active
                // point reach this table.
                this.ChDataObj.NotifyActiveEQPointChanged += new EventHandler<NotifyActiveEQPointChangedEventArgs>(ChDataObj_NotifyActiveEQPointChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// チャンネルのDataObj
        /// </summary>
        private MELDARIA.A5000.Data.EQChnlDataObj ChDataObj
        {
            get { return this._data as MELDARIA.A5000.Data.EQChnlDataObj; }
        }

        #region TableItemViewModel。
        private ObservableCollection<EQTableItemViewModel> _lstTableItemViewModels;//チャンネルリスト
        /// <summary>
        /// チャンネルリスト
        /// </summary>
        public ObservableCollection<EQTableItemViewModel> TableItemViewModels
        {
            get
            {
                // The rows are built once, on first read, in the order of EQPointList; the
                // collection is not rebuilt afterwards.
                if (this._lstTableItemViewModels == null)
                {
                    this._lstTableItemViewModels = new ObservableCollection<EQTableItemViewModel>();
                    foreach (MELDARIA.A5000.Data.EQPointDataObj objEQPoint in ChDataObj.EQPointList)
                    {
                        this._lstTableItemViewModels.Add(new EQTableItemViewModel(objEQPoint));
                    }
                }
                return this._lstTableItemViewModels;
            }
        }
        /// <summary>
        /// 現在アクティブなチャンネルの取得、変更。
        /// </summary>
        private EQTableItemViewModel _ActiveTablePoint;
        public EQTableItemViewModel ActiveTablePoint
        {
            get { return this._ActiveTablePoint; }
            set
            {
                // On the first assignment the field is set and the setter carries on; after that,
                // assigning the row that is already active returns at once. Any other row is
                // stored, its point is marked active, and ActiveTablePoint is announced.
                if (this._ActiveTablePoint == null)
                    this._ActiveTablePoint = value;
                else if (this._ActiveTablePoint.Equals(value))
                    return;

                this._ActiveTablePoint = value;
                //新規追加だとEQCtrlView<-->EQTableViewModelでChDataObj_NotifyActiveEQPointChangedが呼ばれて
                //ストラックオーバーフロー発生で落ちる、
                //とりあえずガードしてOK。
                EQPointDataObj objEQPoint = this._ActiveTablePoint.EQDataObj;
                // Setting IsActive can lead back here through the channel event and
                // ChangeActiveEQPoint; the same-row return above ends that loop.
                objEQPoint.IsActive = true;

                //通知。
                base.OnPropertyChanged("ActiveTablePoint");
            }
        }
        #endregion /// TableItemViewModel。
        #region セル幅プロパティ。
        /// <summary>
        /// Filterセル幅
        /// </summary>
        public virtual double FilterTypeCellWidth
        {
            // Fixed column widths for the table; the guard column gets zero width here, and both
            // properties are virtual so a derived table can change them.
            get { return 105; }
        }

        /// <summary>
        /// GUARDセル幅
        /// </summary>
        public virtual double FilterGuardCellWidth
        {
            get { return 0; }
        }
        #endregion /// セル幅プロパティ。
        #region イベントハンドラ。
        /// <summary>
        /// DataObj(channel)でアクティブが通知された場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChDataObj_NotifyActiveEQPointChanged(object sender, NotifyActiveEQPointChangedEventArgs e)
        {
            try
            {
                // Exceptions are logged and swallowed, so a failure here does not propagate to the
                // channel that raised the event.
                this.ChangeActiveEQPoint(e.DataObj);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return;
            }
        }
        #endregion /// イベントハンドラ。

        /// <summary>
        /// アクティブ点を変更する
        /// </summary>
        /// <param name="objData"></param>
        private void ChangeActiveEQPoint(EQPointDataObj objData)
        {
            // Reading TableItemViewModels builds the rows if they do not exist yet; if no row
            // matches, the active row stays as it was.
            foreach (EQTableItemViewModel vm in this.TableItemViewModels)
            {
                if (vm.EQDataObj.Equals(objData))
                {
                    this.ActiveTablePoint = vm;
                    break;
                }
            }
        }
    }
    //EOF
}
