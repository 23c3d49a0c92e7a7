/*
 * Abstract view model that ties one EQ channel model to its graph, table, operation-panel,
 * selected-point and option sub-view-models. The constructor subscribes to the channel's property
 * changes and active-point changes. It also subscribes to the filter-type change of each point in
 * EQPointList at that moment. The graph, table, selected-point and option view models are created
 * on first read and then reused. The panel view model is instead rebuilt on every active-point
 * change, and the previous one is disposed first. Filter kinds of the active or changed point are
 * pushed into the option view model, and protection-level changes re-raise IsEnabledCtrl.
 */
using System;
using System.ComponentModel;
using System.Windows.Interactivity;
using MELDARIA.A5000.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.EQCtrl
{
	/// <summary>
	/// EQコントロール用ビューモデル
	/// </summary>
	public abstract class EQCtrlViewModel : DataViewModelBase
	{
		#region Field
		/// <summary>
		/// Filled on the first read of GraphWndViewModel and kept for later reads.
		/// </summary>
		protected EQWndViewModel _GraphWndViewModel;
		protected EQTableViewModel _TableViewModel;
		/// <summary>
		/// Set only by ChangeActiveEQPoint, never lazily, so it stays null until an active point is
		/// reported.
		/// </summary>
		protected EQPanelViewModel _PanelViewModel;
		private EQSelPartViewModel _SelPartViewModel;
		private EQOptionViewModel _OptionViewModel;
		#endregion
		#region Constructor
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="objData">グラフ最大最小値・編集可否オブジェクト</param>
		/// <param name="objEQChnl">グラフモデル</param>
		/// <param name="objGraphLineInfo">グラフ線情報モデル</param>
		public EQCtrlViewModel(GraphMinMaxDataObj objData, EQChnlDataObj objEQChnl, GraphLineInfoDataObj objGraphLineInfo)
			: base(objData)
		{
			try
			{
				ChDataObj = objEQChnl;

				ChDataObj.PropertyChanged += new PropertyChangedEventHandler(ChDataObj_PropertyChanged);
				ChDataObj.NotifyActiveEQPointChanged += new EventHandler<NotifyActiveEQPointChangedEventArgs>(ChDataObj_NotifyActiveEQPointChanged);
				
				GraphLineInfoObj = objGraphLineInfo;

				// Every point present in the list at construction gets a handler, so a filter-type
				// change on any of them reaches the option panel.
				foreach (EQPointDataObj objPointData in ChDataObj.EQPointList)
				{
					objPointData.ActiveFilterTypeChanged += new EventHandler<NotifyFilterTypeChangedEventArgs>(objPointData_ActiveFilterTypeChanged);
				}
			}
			catch (Exception except)
			{
				LoggingHelper.ErrorLog(except);
				throw except;
			}
		}
		#endregion

		#region Property
		/// <summary>
		/// グラフ最大最小値・編集可否オブジェクトを取得する
		/// </summary>
		protected GraphMinMaxDataObj GraphDataObj
		{
			get
			{
				return _data as GraphMinMaxDataObj;
			}
		}

		/// <summary>
		/// グラフモデルを取得する
		/// </summary>
		protected EQChnlDataObj ChDataObj { get; set; }

		/// <summary>
		/// グラフ線情報モデルを取得する
		/// </summary>
		public GraphLineInfoDataObj GraphLineInfoObj { get; private set; }

		/// <summary>
		/// EQ表示指定の有無を取得する
		/// </summary>
		public bool IsDispTable
		{
			get
			{
				return GraphDataObj.IsDispTable;
			}
		}
		/// <summary>
		/// グラフビューモデルを取得する
		/// </summary>
		public EQWndViewModel GraphWndViewModel
		{
			get
			{
				if (_GraphWndViewModel == null)
				{
					_GraphWndViewModel = new EQWndViewModel(GraphDataObj, ChDataObj, GraphLineInfoObj);
				}
				return _GraphWndViewModel;
			}
		}
		/// <summary>
		/// テーブルビューモデルを取得する
		/// </summary>
		public EQTableViewModel TableViewModel
		{
			get
			{
				// Returns null whenever the table is disabled, even if an instance was already
				// built; that cached instance is kept and returned again once the flag is back on.
				if (!GraphDataObj.IsEnableDispTable)
				{
					return null;
				}
				if (_TableViewModel == null)
				{
					_TableViewModel = new EQTableViewModel(ChDataObj);
				}

				return _TableViewModel;
			}
		}
		/// <summary>
		/// 操作パネルビューモデルを取得する
		/// </summary>
		public EQPanelViewModel PanelViewModel
		{
			get
			{
				// Null until the first active-point notification, unlike the neighbouring
				// properties, which create their view model on demand.
				return _PanelViewModel;
			}
		}
		/// <summary>
		/// 選択点操作パネルビューモデルを取得する
		/// </summary>
		public EQSelPartViewModel SelPartViewModel
		{
			get
			{
				if (_SelPartViewModel == null)
				{
					_SelPartViewModel = new EQSelPartViewModel(ChDataObj);
				}
				return _SelPartViewModel;
			}
		}
		/// <summary>
		/// オプションパネルビューモデルを取得する
		/// </summary>
		public EQOptionViewModel OptionViewModel
		{
			get
			{
				if (_OptionViewModel == null)
				{
					_OptionViewModel = new EQOptionViewModel(GraphDataObj);
				}
				return _OptionViewModel;
			}
		}
		/// <summary>
		/// 系統プロテクトを取得する
		/// </summary>
		public bool IsEnabledCtrl
		{
			get
			{
				// Inverse of the channel's protection flag; bindings are told to re-read it from
				// ChDataObj_PropertyChanged.
				return !ChDataObj.IsProtected;
			}
		}

		#endregion

		#region event handler
		/// <summary>
		/// グラフモデルのプロパティ変更通知を受け取った際の処理
		/// </summary>
		/// <param name="sender">イベント送信者</param>
		/// <param name="e">イベント引数</param>
		private void ChDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Only a ProtectionLevel change re-raises IsEnabledCtrl; every other channel
				// property is ignored here.
				if (e.PropertyName == "ProtectionLevel")
				{
					this.OnPropertyChanged("IsEnabledCtrl");
				}
			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}
		/// <summary>
		/// グラフモデルのアクティブEQ点変更通知を受け取った際の処理
		/// </summary>
		/// <param name="sender">イベント送信者</param>
		/// <param name="e">イベント引数</param>
		private void ChDataObj_NotifyActiveEQPointChanged(object sender, NotifyActiveEQPointChangedEventArgs e)
		{
			try
			{
				// The panel is swapped before the filter kind is copied, and reading
				// OptionViewModel creates it if nothing has read it yet.
				ChangeActiveEQPoint(e.DataObj);
				OptionViewModel.ActiveFilterKind = e.DataObj.FilterKind;
			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}
		/// <summary>
		/// EQ点モデルのフィルタ種別変更通知を受け取った際の処理
		/// </summary>
		/// <param name="sender">イベント送信者</param>
		/// <param name="e">イベント引数</param>
		private void objPointData_ActiveFilterTypeChanged(object sender, NotifyFilterTypeChangedEventArgs e)
		{
			try
			{
				// No check against the active point is made, so the option panel shows the kind of
				// whichever subscribed point changed last.
				OptionViewModel.ActiveFilterKind = e.FilterKind;
			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}
		#endregion

		#region private method
		/// <summary>
		/// EQ点切り替え
		/// </summary>
		/// <param name="objData">アクテイブEQ点のオブジェクト</param>
		protected virtual void ChangeActiveEQPoint(EQPointDataObj objData)
		{
			// The previous panel is disposed inside the base CreateEQPanelViewModel before this
			// field is overwritten, so an override takes over that disposal.
			_PanelViewModel = CreateEQPanelViewModel(objData);

			// The field is written directly rather than through a property setter, so bindings
			// only learn of the new panel from this explicit notification.
			OnPropertyChanged("PanelViewModel");

			// Reading SelPartViewModel here creates it on first use.
			SelPartViewModel.ChangeActivePoint(objData);
		}
		/// <summary>
		/// EQ点の操作コントローラーを設定する
		/// </summary>
		/// <param name="objData">アクテイブEQ点のオブジェクト</param>
		/// <returns></returns>
		protected virtual EQPanelViewModel CreateEQPanelViewModel(EQPointDataObj objData)
		{
			// Null on the first active-point change, so nothing is disposed that time.
			if (_PanelViewModel != null)
			{
				_PanelViewModel.Dispose();
			}
			return new EQPanelViewModel(objData);
		}
		#endregion
	}
}
