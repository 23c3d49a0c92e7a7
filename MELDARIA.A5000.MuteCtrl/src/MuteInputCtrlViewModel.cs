/*
 * Drives a mute editor for four input points. MuteInputCtrlViewModel wraps a MuteDataObj, builds
 * one InputParamViewModel per point that all share one GateDataObj, marks exactly one of them
 * active, and lazily picks a graph model for the active target. The graph models derive from
 * MuteGraphViewModelBase, which maps seconds and dB onto a 600 by 350 pixel canvas, draws
 * horizontal grid lines and exposes coordinates for XAML bindings. ReductionGraphViewModel plots
 * the fade-out, hold and fade-in envelope of one MutePointDataObj, and TriggerThreshGraphViewModel
 * plots a gate threshold. Data changes reach the views as PropertyChanged notifications, and
 * MuteBoxViewModel shows a MUTE box whose indicator follows a status object.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.EQCtrl;
using MELDARIA.A5000.Data;


namespace MELDARIA.A5000.MuteCtrl
{
    /// <summary>
    /// 入力チャンネルのミュート設定用のViewModel
    /// </summary>
    public class MuteInputCtrlViewModel : DataViewModelBase
    {
        //========================================//
        //  Constractors 							//
        //========================================//
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public MuteInputCtrlViewModel( MuteDataObj objData, GateDataObj objGate1Data )
            : base( objData )
        {
            // The four parameter models are built in list order from mute points 0 to 3, so
            // SetActive can index the collection by the integer value of ActiveTarget. A
            // MuteDataObj therefore needs at least four mute points.
            try
            {
                // MUTE TRIGGERの閾値情報はGate -> Level Domainのパラメータを表示する
                this.Gate1DataObj = objGate1Data;
                
                this._lstMonoInputParamViewModels.Add( new InputParamViewModel( this.DataObj.MutePointDataObjList[0], this.Gate1DataObj ) );
                this._lstMonoInputParamViewModels.Add( new InputParamViewModel( this.DataObj.MutePointDataObjList[1], this.Gate1DataObj ) );
                this._lstMonoInputParamViewModels.Add( new InputParamViewModel( this.DataObj.MutePointDataObjList[2], this.Gate1DataObj ) );
                this._lstMonoInputParamViewModels.Add( new InputParamViewModel( this.DataObj.MutePointDataObjList[3], this.Gate1DataObj ) );

                // Assigning ActiveTarget runs the setter's side effects: it clears the cached
                // graph, activates one parameter model and raises notifications. RefreshParameters
                // then assigns it again and pushes the current MuteMode into every parameter
                // model.
                this.ActiveTarget = InputTarget.Input1;

                RefreshParameters();
            }
            catch( Exception ex )
            {
                // The error is logged before it is rethrown, so a failed construction is recorded
                // even if the caller handles the exception.
                WPFHelper.LoggingHelper.ErrorLog( ex );

                throw ex;
            }
        }

        /// <summary>
        /// Disposal releases the cached graph model and drops the parameter list; the list's items
        /// are not disposed here. The _IsDisposed check skips this local release when the object is
        /// already marked disposed, and base.OnDispose is called in either case.
        /// </summary>
        protected override void OnDispose( bool bDisposing )
        {
            if( !this._IsDisposed )
            {
                if( bDisposing )
                {
                    if( this._vmMuteGraph != null )
                    {
                        this._vmMuteGraph.Dispose();
                        this._vmMuteGraph = null;
                    }

                    // Only the reference is cleared, so MonoInputParamViewModels returns null
                    // after disposal.
                    if( this._lstMonoInputParamViewModels != null )
                    {
                        this._lstMonoInputParamViewModels = null;
                    }
                }
            }

            base.OnDispose( bDisposing );
        }

        //========================================//
        //  プロパティ 								//
        //========================================//

        private GateDataObj Gate1DataObj
        {
            get;
            set;
        }

        /// <summary>
        /// MuteDataObjを取得する
        /// </summary>
        public MuteDataObj DataObj
        {
            // The shared _data is cast with as, so this yields null if the wrapped object is of
            // another type. The indexing and graph logic in this class assume it is not null.
            get
            {
                return this._data as MuteDataObj;
            }
        }


        /// <summary>
        /// 編集中のMutePointDataObjを取得する
        /// </summary>
        public MutePointDataObj ActiveDataObj
        {
            get
            {
                // The enum value is used directly as an index into the mute point list. A target
                // outside the list yields null here instead of throwing.
                int nTarget = (int) this.ActiveTarget;
                if( nTarget < DataObj.MutePointDataObjList.Count )
                {
                    return this.DataObj.MutePointDataObjList[nTarget];
                }

                return null;
            }
        }

        private InputTarget _ActiveTarget;

        /// <summary>
        /// 編集中のInputTarget
        /// </summary>
        public InputTarget ActiveTarget
        {
            get
            {
                return this._ActiveTarget;
            }
            set
            {
                // The setter has no equality check, so assigning the current value still rebuilds
                // state. Clearing _vmMuteGraph makes the next GraphViewModel read construct a
                // graph for the new target.
                this._ActiveTarget = value;
                this._vmMuteGraph = null;

                int nInputChannel = (int) this.ActiveTarget;
                // SetActive indexes the parameter list with the same integer, so the target must
                // lie within the four models.
                this.SetActive( nInputChannel );

                // GraphViewModel is raised after the cache was cleared, so a bound view re-reads
                // it and a fresh graph is built lazily.
                this.OnPropertyChanged( "ActiveTarget" );
                this.OnPropertyChanged( "ActiveDataObj");
                this.OnPropertyChanged( "GraphViewModel" );
            }
        }


        private MuteGraphViewModelBase _vmMuteGraph;

        /// <summary>
        /// MuteDataObjのGraphViewModelBaseを取得する
        /// InputTargetがMUTE TRIGGERの時は、入力閾値グラフ、それ以外の時は、Reductionグラフを返す
        /// </summary>
        public MuteGraphViewModelBase GraphViewModel
        {
            get
            {
                // The graph is built on the first read after each ActiveTarget change and then
                // cached. Only Auto mode with Input1 gets the threshold graph driven by the gate
                // data. Any other target in Auto mode, and every target in other modes, gets a
                // reduction envelope for the active point, with the mode passed on to decide
                // whether the trigger line shows.
                if( this._vmMuteGraph == null )
                {
                    // MUTE TRIGGERの閾値情報はGate -> Level Domainのパラメータを表示する
                    if( this.DataObj.MuteMode == (byte) MuteMode.Auto && this.ActiveTarget == InputTarget.Input1 )
                    {
                        this._vmMuteGraph = new TriggerThreshGraphViewModel( this.Gate1DataObj );
                    
                    }else{
                        this._vmMuteGraph = new ReductionGraphViewModel( this.ActiveDataObj, (byte) this.DataObj.MuteMode );
                    }
                }
                return this._vmMuteGraph;
            }
        }


        /// <summary>
        /// The list is initialized at its declaration so the constructor can add to it before any
        /// other setup. It holds one entry per mute point and is the list SetActive walks.
        /// </summary>
        private ObservableCollection<InputParamViewModel> _lstMonoInputParamViewModels = new ObservableCollection<InputParamViewModel>();

        /// <summary>
        /// MonoInputParamViewModelのリストを取得する
        /// </summary>
        public ObservableCollection<InputParamViewModel> MonoInputParamViewModels
        {
            get
            {
                return this._lstMonoInputParamViewModels;
            }
        }


        /// <summary>
        /// DataModelからのPropertyChangedイベントのハンドラメソッド。DataModelのプロパティ変更に合わせてViewModelのプロパティを更新する。
        /// </summary>
        public override void DataModel_NotifyPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // The base handler runs first. Only a MuteMode change needs extra work here, because
            // both the graph type and the parameter templates depend on the mode.
            base.DataModel_NotifyPropertyChanged( sender, e );

            if( e.PropertyName == "MuteMode" )
            {
                this.RefreshParameters();
            }
        }


        /// <summary>
        /// 読み込んだMute情報を編集用のパラメータに反映する
        /// </summary>
        private void RefreshParameters()
        {
            // Self-assignment re-runs the setter, which clears the cached graph and raises
            // GraphViewModel. A switch into or out of Auto mode therefore swaps between the
            // threshold and reduction graphs.
            this.ActiveTarget = this.ActiveTarget;

            // 各InputParamViewModelにMute Modeを反映する( InputParamView.xamlのTemplateの切り替えに使用する )
            foreach( InputParamViewModel vmParam in this.MonoInputParamViewModels )
            {
                // MuteMode is stored as a byte on the data object and cast to the enum here. In C#
                // a byte with no matching enum member is still assigned without error.
                vmParam.Mode = (MuteMode) this.DataObj.MuteMode;
            }
        }

        //========================================//
        //  メソッド    							//
        //========================================//

        /// <summary>
        /// 編集中の入力チャンネルのInputParamViewModelを有効にして、他の入力チャンネルを無効にする
        /// </summary>
        private void SetActive( int nInputChannel )
        {
            // Clearing every flag before setting one leaves exactly one active model. nTarget must
            // be 0 to 3, or the ObservableCollection indexer throws ArgumentOutOfRangeException.
            int nTarget = nInputChannel;

            foreach( InputParamViewModel vm in this._lstMonoInputParamViewModels )
            {
                vm.IsActive = false;
            }

            this._lstMonoInputParamViewModels[nTarget].IsActive = true;
        }
    }

    /// <summary>
    /// ミュートのグラフを描画するViewModelの基底クラス
    /// </summary>
    public abstract class MuteGraphViewModelBase : MELDARIA.MVVMHelper.DataViewModelBase
    {
        //========================================//
        //  クラス変数・定数 						//
        //========================================//

        public const double TIME_1ST_NORMAL = 2;
        /// <summary>
        /// Together with TIME_1ST_NORMAL, these are durations in seconds for six phases laid out
        /// left to right on the time axis. The fade-out, hold and fade-in values are the largest
        /// each phase can take.
        /// </summary>
        public const double TIME_2ND_FADEOUT_MAX = 1.7;
        public const double TIME_3rd_NORMAL = 5;
        public const double TIME_4th_HOLD_MAX = 10;
        public const double TIME_5th_FADEIN_MAX = 10;
        public const double TIME_6th_NORMAL_MIN = 1.1;

        /// <summary>
        /// TIME_MAX is 2 + 1.7 + 5 + 10 + 10 + 1.1 = 29.8 seconds and forms the right edge of both
        /// graphs' time axis. The longest hold and fade-in therefore still leave 1.1 seconds of
        /// flat line.
        /// </summary>
        public const double TIME_MAX = TIME_1ST_NORMAL + TIME_2ND_FADEOUT_MAX + TIME_3rd_NORMAL + TIME_4th_HOLD_MAX + TIME_5th_FADEIN_MAX + TIME_6th_NORMAL_MIN;
        public const double TIME_MIN = 0;

        //========================================//
        //  インスタンス変数 						//
        //========================================//
        private IndicatorViewModel _YIndViewModel;

        /// <summary>
        /// These are the canvas size in pixels, used by every coordinate conversion and by the
        /// grid. Both graph types share them.
        /// </summary>
        protected readonly double GRAPH_WIDTH = 600;
        protected readonly double GRAPH_HEIGHT = 350;

        //========================================//
        //  プロパティ 								//
        //========================================//

        /// <summary>
        /// グラフの線を描画するPathGeometryを取得する
        /// </summary>
        public abstract PathGeometry GraphLinePathData
        {
            get;
        }

        /// <summary>
        /// Holds the axis ranges and grid step. It is set once in the constructor before the grid
        /// is built, and every coordinate conversion reads it.
        /// </summary>
        public GraphMinMaxDataObj GraphDataObj
        {
            get;
            private set;
        }

        private ObservableCollection<AxisLineViewModel> _LineViewModels = new ObservableCollection<AxisLineViewModel>();

        /// <summary>
        /// グラフの縦軸、横軸を構成するAxisLineViewModelのコレクションを取得する
        /// </summary>
        public ObservableCollection<AxisLineViewModel> LineViewModels
        {
            get
            {
                return this._LineViewModels;
            }
        }

        /// <summary>
        /// Y軸のインジケータ情報を格納したViewModelを取得する
        /// </summary>
        public IndicatorViewModel YIndViewModel
        {
            get
            {
                if( this._YIndViewModel == null )
                {
                    // The indicator is created on first read. The constructor forces this read so
                    // that SetGraphSize can be applied, and OnDispose disposes the instance.
                    this._YIndViewModel = new IndicatorViewModel( GraphMinMaxMode.VERTICAL
                                                                , this.GraphDataObj
                                                                , true, true, string.Empty );
                }

                return this._YIndViewModel;
            }
        }

        /// <summary>
        /// レベル閾値線の左端のX座標
        /// </summary>
        public double LevelTriggerStart_PosX
        {
            get
            {
                // On the time axis of 0 to 29.8 s over 600 px, time 2 maps to 600 * 2 / 29.8,
                // which is about 40.3 px.
                double dTime = TIME_1ST_NORMAL;
                return this.GetGraphTimePos( dTime );
            }
        }

        /// <summary>
        /// ホールド時間の範囲の開始点X座標
        /// </summary>
        public double HoldTimeStart_PosX
        {
            get
            {
                // This is 8.7 s, the end of the normal, maximum fade-out and second normal phases.
                // The hold always starts here, however short the actual fade-out is. 8.7 s maps to
                // about 175.2 px.
                double dTime = MuteGraphViewModelBase.TIME_1ST_NORMAL + MuteGraphViewModelBase.TIME_2ND_FADEOUT_MAX + MuteGraphViewModelBase.TIME_3rd_NORMAL;
                return this.GetGraphTimePos( dTime );
            }
        }

        /// <summary>
        /// Graphの幅を取得する。単位はピクセル。
        /// </summary>
        public double GraphWidth
        {
            get
            {
                return this.GRAPH_WIDTH;
            }
        }

        /// <summary>
        /// Graphの高さを取得する。単位はピクセル。
        /// </summary>
        public double GraphHeight
        {
            get
            {
                return this.GRAPH_HEIGHT;
            }
        }

        /// <summary>
        /// Reductionの開始点X座標。// 単位はピクセル
        /// </summary>
        public double FadeOutTimeStart_PosX
        {
            get
            {
                // This is the same x as LevelTriggerStart_PosX; the reduction curve leaves the 0
                // dB line here.
                return this.GetGraphTimePos( TIME_1ST_NORMAL );
            }
        }

        /// <summary>
        /// Y座標　レベル0の点。// 単位はピクセル
        /// </summary>
        public double LevelZero_PosY
        {
            // On the reduction scale of -70 to 20 dB over 350 px, 0 dB maps to 350 * 20 / 90,
            // which is about 77.8 px from the top.
            get
            {
                // レベルば基準値0dBの場合
                return this.GetGraphLevelPos( 0 );
            }
        }

        /// <summary>
        /// Y座標　レベル10の点（Level Trigger）。// 単位はピクセル
        /// </summary>
        public double LevelTrigger_PosY
        {
            get
            {
                // 10 dB gives 350 * 10 / 90, about 38.9 px, on the reduction scale, and 350 * 20 /
                // 110, about 63.6 px, on the threshold scale.
                return this.GetGraphLevelPos( 10 );
            }
        }

        /// <summary>
        /// Y座標　レベル15の点（Level Trigger）。// 単位はピクセル
        /// </summary>
        public double LevelTrigger_PosY2
        {
            get
            {
                // 15 dB lies above the 10 dB line, at about 19.4 px on the reduction scale.
                return this.GetGraphLevelPos( 15 );
            }
        }


        //========================================//
        //  コンストラクタ  							//
        //========================================//

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
		public MuteGraphViewModelBase( DataModelBase objData, GraphMinMaxDataObj objGraphData )
            : base( objData )
        {
            // Order matters: GraphDataObj must be assigned before CreateHorizontalGrid and the
            // coordinate getters read it. RecalcGraph is virtual, so the subclass override runs
            // here before the subclass constructor body. Both overrides only raise notifications,
            // so they need no subclass field yet.
            try
            {
                this.GraphDataObj = objGraphData;

                this.CreateHorizontalGrid( );
                this.RecalcGraph();
                // Reading YIndViewModel creates the indicator from GraphDataObj, which is why the
                // assignment above comes first.
                this.YIndViewModel.SetGraphSize( this.GraphWidth, this.GraphHeight );
            }
            catch( Exception ex )
            {
                WPFHelper.LoggingHelper.ErrorLog( ex );
                throw ex;
            }           

        }

        protected override void OnDispose( bool bDisposing )
        {
            if( !this._IsDisposed )
            {
                if( bDisposing )
                {
                    // Clearing the grid reference makes LineViewModels return null after disposal.
                    // The indicator is disposed explicitly.
                    if( this._LineViewModels != null )
                    {
                        this._LineViewModels = null;
                    }

                    if( this._YIndViewModel != null )
                    {
                        this._YIndViewModel.Dispose();
                        this._YIndViewModel = null;
                    }

                }
            }

            base.OnDispose( bDisposing );
        }

		//========================================//
		//  メソッド 								//
		//========================================//

		/// <summary>
		/// グラフの水平グリッド線（縦を分割する線）を作成する
		/// </summary>
		private void CreateHorizontalGrid(  )
		{
			// The loop walks from MaxY down to MinY inclusive, one line per StepY, and StepY must
			// be positive for it to end. The reduction graph gets 20, 10, and so on down to -70,
			// which is ten lines; the threshold graph gets 30 down to -80, which is twelve lines.
			for( double dLevel = this.GraphDataObj.MaxY ; this.GraphDataObj.MinY <= dLevel ; dLevel -= this.GraphDataObj.StepY )
			{
				AxisLineViewModel vmLine = new AxisLineViewModel( new AxisLineDataObj( false, this.GraphWidth ), dLevel );
				this._LineViewModels.Add( vmLine );
			}

			// 軸目盛線の座標を計算する
			double dY = 0;
			// Lines are spaced evenly rather than through GetGraphLevelPos. This matches the level
			// mapping only when MaxY - MinY is a multiple of StepY, as it is for both graphs. For
			// the reduction graph the spacing is 350 / 9, about 38.9 px.
			double dYOffset = this.GraphHeight / ( _LineViewModels.Count - 1 );
			
			foreach( AxisLineViewModel vmLine in this._LineViewModels )
			{
				// The first line, at MaxY, lands at y = 0, and the last line, at MinY, lands at
				// GraphHeight.
				vmLine.RecalcLine( this.GraphWidth, 0, dY );
				dY += dYOffset;
			}

		}

        /// <summary>
        /// Graph表示を再描画する
        /// </summary>
        protected virtual void RecalcGraph()
        {
            // グラフ表示の描画対象となる項目を再計算させる（他の描画対象項目は継承クラスで再計算）
            this.OnPropertyChanged( "GraphLinePathData" );
        }

        /// <summary>
        /// レベル（ｄＢ）からY座標を取得する
        /// </summary>
        protected double GetGraphLevelPos( double dLevel )
        {
            // The time argument 0 has no effect here because only Y is returned; GetGraphTimePos
            // likewise ignores its level of 0.
            Point p = this.GetGraphPoint( 0, dLevel );

            return p.Y;
        }

        /// <summary>
        /// 時間（秒）からX座標を取得する
        /// </summary>
        protected double GetGraphTimePos( double dTime )
        {
            Point p = this.GetGraphPoint( dTime, 0 );

            return p.X;
        }

		/// <summary>
		/// Graph上のポイント(x,y)を取得する
		/// </summary>
		protected Point GetGraphPoint( double dX, double dY )
		{
			// The pixel rectangle is built from the GRAPH_WIDTH and GRAPH_HEIGHT fields, which
			// GraphWidth and GraphHeight also return.
			return MuteGraphViewModelBase.GetGraphPoint( dX, dY
                                                , this.GraphDataObj.MinX, this.GraphDataObj.MaxX
                                                , this.GraphDataObj.MinY, this.GraphDataObj.MaxY
                                                , new Rect( 0, 0, GRAPH_WIDTH, GRAPH_HEIGHT ) );
		}
    
		public static Point GetGraphPoint( double dX, double dY
                                    , double dMinX, double dMaxX
                                    , double dMinY, double dMaxY
											, Rect rcGraph )
		{
			// This is a linear map with the Y axis flipped: x = width * (dX - dMinX) / (dMaxX -
			// dMinX) and y = height * (dMaxY - dY) / (dMaxY - dMinY), so dMaxY lands at the top.
			// The factor 1000 is applied and then removed, leaving the result unchanged apart from
			// rounding. For example, dY = -60 on -70 to 20 over 350 px gives 350 * 80 / 90, about
			// 311.1. Each range needs its maximum greater than its minimum.
			double dWidth = rcGraph.Right - rcGraph.Left;
			double dHeight = rcGraph.Bottom - rcGraph.Top;

            double dMaxLevelPosY = dMaxY;
			double dYScroll = dHeight * 1000 / ( dMaxY - dMinY );
			double dXRatio = dWidth * 1000 / ( dMaxX - dMinX );
            double dMinTimePos = dMinX;

            double dGraphX = dXRatio * ( dX - dMinTimePos ) / 1000;
			double dGraphY = dYScroll * ( dMaxLevelPosY - dY ) / 1000;

			// The rectangle's origin is added last, so a graph rectangle not at (0,0) shifts every
			// point by its offset.
			return new Point( dGraphX + rcGraph.Left, dGraphY + rcGraph.Top );
		}

    }

    /// <summary>
    /// ミュートのリダクション用のViewModel
    /// </summary>
    public class ReductionGraphViewModel : MuteGraphViewModelBase
    {
         //========================================//
        //  クラス変数・定数 						//
        //========================================//

        private const double LEVEL_MAX = 20;
        /// <summary>
        /// The level axis runs from -70 to 20 dB, with a grid line every 10 dB.
        /// </summary>
        private const double LEVEL_MIN = -70;
        private const double LEVEL_LINESTEP = 10;

        /// <summary>
        /// GetFadeOutEndTime divides by this slope, so the fade-out lasts -ReductionLevel /
        /// 46.15... seconds. For example, -60 dB gives 1.3 s and -3 dB about 0.07 s, both within
        /// the 1.7 s fade-out phase.
        /// </summary>
        private readonly double SLOPE_FADEOUT = -46.15384615384615;

        //========================================//
        //  インスタンス変数 						//
        //========================================//

        private bool _IsTriggerLineVisible;

        //========================================//
        //  プロパティ 								//
        //========================================//

        public MutePointDataObj DataObj
        {
            get
            {
                // Yields null if the wrapped data is not a MutePointDataObj; the properties below
                // read it without a check.
                return this._data as MutePointDataObj;
            }
        }

        public int ReductionLevel
        {
            get
            {
                return this.DataObj.ReductionLevel;
            }
            set
            {
                // Convert.ToSByte throws OverflowException for values outside -128 to 127, which
                // leaves the data unchanged. After the write, RecalcGraph raises the coordinate
                // names, and then the text names follow, because the fade-out duration depends on
                // the level.
                this.DataObj.ReductionLevel = Convert.ToSByte( value );
                // 各座標を再計算させる
                this.RecalcGraph();
                this.OnPropertyChanged( "ReductionLevelText" );
                this.OnPropertyChanged( "FadeOutTimeText" );
                this.OnPropertyChanged( "FadeInTimeText" );
            }
        }

        public int HoldTime
        {
            get
            {
                return this.DataObj.HoldTime;
            }
            set
            {
                // Convert.ToByte throws OverflowException outside 0 to 255, so a negative value
                // never reaches the data.
                this.DataObj.HoldTime = Convert.ToByte( value );
				// 各座標を再計算させる
				this.RecalcGraph();
                this.OnPropertyChanged( "HoldTimeText" );
            }
        }

        public int FadeInTime
        {
            get
            {
                return this.DataObj.FadeInTime;
            }
            set
            {
                // A new fade-in time moves only FadeInEnd_PosX; the fade-out and hold points stay
                // where they are.
                this.DataObj.FadeInTime = Convert.ToByte( value );
				// 各座標を再計算させる
				this.RecalcGraph();
                this.OnPropertyChanged( "FadeInTimeText" );
            }
        }

        public string ReductionLevelText
        {
            get
            {
                return string.Format( "{0} (dB)", this.ReductionLevel );
            }
        }

        public string HoldTimeText
        {
            get
            {
                return string.Format( "{0} (sec)", this.HoldTime );
            }
        }

        public string FadeInTimeText
        {
            get
            {
                return string.Format( "{0} (sec)", this.FadeInTime );
            }
        }

        public string FadeOutTimeText
        {
            get
            {
                // This is the duration, not the end time. With ReductionLevel -60 it is 3.3 - 2 =
                // 1.3 and shows "FadeOut Time : 1.3 (sec)".
                double dFadeOutStarTime = TIME_1ST_NORMAL;
                double dFadeOutEndTime = this.GetFadeOutEndTime( this.ReductionLevel );
                double dFadeOutTime = dFadeOutEndTime - dFadeOutStarTime;

                return string.Format( "FadeOut Time : {0:F1} (sec)", dFadeOutTime );
            }
        }

        public override PathGeometry GraphLinePathData
        {
            get
            {
                // The envelope is a polyline with every segment stroked. It runs flat at 0 dB to 2
                // s, slopes down to the reduction level at the fade-out end, stays flat through
                // the hold start at 8.7 s to the fade-in start, and rises back to 0 dB at the
                // fade-in end, then runs flat to the right edge. With -60 dB, a hold of 5 and a
                // fade-in of 3, the x values are about 40.3, 66.4, 175.2, 275.8 and 336.2 px. A
                // hold of 0 makes the hold-start and fade-in-start points coincide.
                PathSegmentCollection pathSegments = new PathSegmentCollection();

                pathSegments.Add( new LineSegment( new Point( this.FadeOutTimeStart_PosX, this.LevelZero_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.FadeOutEnd_PosX, this.FadeOutEnd_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.HoldTimeStart_PosX, this.FadeOutEnd_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.FadeInStart_PosX, this.FadeOutEnd_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.FadeInEnd_PosX, this.LevelZero_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.GraphWidth, this.LevelZero_PosY ), true ) );

                PathFigure pathFigure = new PathFigure();
                // Starting at x = 0 draws the initial 0 dB line from the left edge.
                pathFigure.StartPoint = new Point( 0, this.LevelZero_PosY );
                pathFigure.Segments = pathSegments;

                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add( pathFigure );

                return new PathGeometry( pathFigureCollection );
            }
        }

        /// <summary>
        /// Level Trigger線を表示するかどうかを取得／設定する
        /// </summary>
        public bool IsTriggerLineVisible
        {
            get
            {
                return this._IsTriggerLineVisible;
            }
            set
            {
                // The value is set once in the constructor from the mute mode. A later mode change
                // makes MuteInputCtrlViewModel build a new graph instead of updating this flag.
                this._IsTriggerLineVisible = value;
                this.OnPropertyChanged( "IsTriggerLineVisible" );
            }
        }

        /// <summary>
        /// Level SliderのWidthを取得する
        /// </summary>
        public double LevelSliderWidth
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Level SliderのHeightを取得する
        /// </summary>
        public double LevelSliderHeight
        {
            // The slider's height is the pixel span between the -3 and -60 dB positions, 350 * 57
            // / 90, about 221.7 px, so its travel lines up with LevelMax and LevelMin on the
            // graph's scale.
            get
            {
                // Level Sliderの上限値（-3）と下限値（-60）のPosY座標を取得して距離を計算する

                double dMin = this.GetGraphLevelPos( -3 );
                double dMax = this.GetGraphLevelPos( -60 );

                return dMax - dMin;
            }
        }

        /// <summary>
        /// Level Sliderの目盛最大値を取得する
        /// </summary>
        public int LevelMax
        {
            // LevelSliderHeight and LevelSliderPosY repeat the literals -3 and -60 rather than
            // reading these properties, so the values must be kept in step.
            get
            {
                return -3;
            }
        }

        /// <summary>
        /// Level Sliderの目盛最小値を取得する
        /// </summary>
        public int LevelMin
        {
            get
            {
                return -60;
            }
        }

        /// <summary>
        /// Level Sliderの目盛の間隔を取得する
        /// </summary>
        public int LevelStep
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Time SliderのWidthを取得する
        /// </summary>
        public double TimeSliderWidth
        {
            get
            {
                // This is the pixel width of 9 seconds, about 181.2 px. With TimeSliderPosX at 9.7
                // s the track spans 9.7 to 18.7 s, which is the fade-in start for holds of 1 to 10
                // (TimeMin to TimeMax), so the thumb lines up with the end of the flat segment.
                return this.GetGraphPoint( 9, 0 ).X;
            }
        }

        /// <summary>
        /// Time SliderのHeightを取得する
        /// </summary>
        public double TimeSliderHeight
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Time FadeOut Sliderの目盛最大値を取得する
        /// </summary>
        public int TimeMax
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Time FadeOut Sliderの目盛最小値を取得する
        /// </summary>
        public int TimeMin
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Time FadeOut Sliderの目盛の間隔を取得する
        /// </summary>
        public int TimeStep
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// FadeIn Time SliderのWidthを取得する
        /// </summary>
        public double FadeInTimeSliderWidth
        {
            get
            {
                // This is the pixel width of 10 seconds, about 201.3 px. It starts at the current
                // fade-in start, so a fade-in of 0 to 10 s maps onto the rising edge.
                return this.GetGraphPoint( 10, 0 ).X;
            }
        }

        /// <summary>
        /// Time FadeIn Sliderの目盛最小値を取得する
        /// </summary>
        public int FadeInTimeMin
        {
            get
            {
                return 0;
            }
        }

        //========================================//
        //  スライダーのポジション　					//
        //========================================//

        /// <summary>
        /// Level Sliderの左上X座標を取得する
        /// </summary>
        public double LevelSliderPosX
        {
            get
            {
                // Centres the 5 px slider 2.5 s to the right of the fade-out end: FadeOutEnd_PosX
                // minus 2.5 px, plus about 50.3 px. It moves with ReductionLevel, which is why
                // RecalcGraph raises LevelSliderPosX.
                double dResult = this.FadeOutEnd_PosX - this.LevelSliderWidth / 2;
				dResult += this.GetGraphTimePos( 2.5 );

                return dResult;
            }
        }

        /// <summary>
        /// Level Sliderの左上Y座標を取得する
        /// </summary>
        public double LevelSliderPosY
        {
            get
            {
                // The top of the slider is the -3 dB position, 350 * 23 / 90, about 89.4 px, which
                // matches the top end used by LevelSliderHeight.
                double dLevelMax = -3;
                double dPosY = this.GetGraphLevelPos( dLevelMax );

                return dPosY;
            }
        }

        /// <summary>
        /// Time Sliderの左上X座標を取得する
        /// </summary>
        public double TimeSliderPosX
        {
            get
            {
                // Fixed at 9.7 s, about 195.3 px, which is the fade-in start for a 1 s hold.
                return this.GetGraphTimePos( 9.7 );
            }
        }

        /// <summary>
        /// Time Sliderの左上Y座標を取得する
        /// </summary>
        public double TimeSliderPosY
        {
            get
            {
                // Centres the 5 px-high slider on the reduction-level line, so it follows
                // ReductionLevel through RecalcGraph.
                return this.FadeOutEnd_PosY - (this.TimeSliderHeight / 2);
            }
        }

        /// <summary>
        /// FadeIn Time Sliderの左上X座標を取得する
        /// </summary>
        public double FadeInTimeSliderPosX
        {
            get
            {
                // This is the same time as GetFadeInStartTime(HoldTime), 8.7 + HoldTime, so the
                // slider starts where the fade-in starts and shifts when the hold changes.
                return this.GetGraphTimePos( 8.7 + this.HoldTime + 0 );
            }
        }

        /// <summary>
        /// FadeIn Time Sliderの左上Y座標を取得する
        /// </summary>
        public double FadeInTimeSliderPosY
        {
            get
            {
                // Centred on the 0 dB line, where the fade-in ends.
                return this.GetGraphLevelPos( 0 ) - (this.TimeSliderHeight / 2);
            }
        }

        //========================================//
        //  * X,Y座標 　						    //
        //========================================//

        /// <summary>
        /// FadeOut終了点のX座標
        /// </summary>
        public double FadeOutEnd_PosX
        {
            get
            {
                // The fade-out end in seconds is 2 + ReductionLevel / SLOPE_FADEOUT, which is then
                // mapped to pixels.
                double dTime = this.GetFadeOutEndTime(this.ReductionLevel);
                return this.GetGraphTimePos( dTime );

            }
        }

        /// <summary>
        /// FadeOut終了点のY座標（lelve）
        /// </summary>
        public double FadeOutEnd_PosY
        {
            get
            {
                // The mapping is linear over -70 to 20 dB, so a positive ReductionLevel would put
                // this point above the 0 dB line.
                return this.GetGraphLevelPos( ( int ) this.ReductionLevel );
            }
        }

        /// <summary>
        /// FadeIn開始点のX座標
        /// </summary>
        public double FadeInStart_PosX
        {
            get
            {
                double dTime = this.GetFadeInStartTime(this.HoldTime);
                return this.GetGraphTimePos( dTime );
            }
        }

        /// <summary>
        /// FadeIn終了点のX座標
        /// </summary>
        public double FadeInEnd_PosX
        {
            get
            {
                double dTime = this.GetFadeInEndTime();
                return this.GetGraphTimePos(dTime);
            }
        }

        //========================================//
        //  コンストラクタ  							//
        //========================================//

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
		public ReductionGraphViewModel( MutePointDataObj objData, byte byMuteMode )
            : this( objData, new GraphMinMaxDataObj().SetUpGraphMinMaxDataObj(
												0
												, MuteGraphViewModelBase.TIME_MAX
												, ReductionGraphViewModel.LEVEL_MIN
												, ReductionGraphViewModel.LEVEL_MAX
												, ReductionGraphViewModel.LEVEL_LINESTEP ) )
        {
             // The chained constructor builds the axis object before the base constructor runs,
             // because the base builds the grid and the mapping from it: time from 0 to TIME_MAX,
             // level from LEVEL_MIN to LEVEL_MAX, with step LEVEL_LINESTEP. Auto mode then hides
             // the trigger line, and any other mode value shows it.
             try
             {
                if( byMuteMode == ( byte ) MuteMode.Auto)
                {
                    this.IsTriggerLineVisible = false;
                }
                else
                {
                    this.IsTriggerLineVisible = true;
                }
            }
            catch ( Exception ex )
            {
                WPFHelper.LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }

        /// <summary>
        /// This constructor is private, so callers cannot pass a different axis object; the public
        /// constructor creates one inline and chains here.
        /// </summary>
        private ReductionGraphViewModel( MutePointDataObj obData, GraphMinMaxDataObj objGraphData )
            : base( obData, objGraphData )
        {
        }

        //========================================//
        //  メソッド  								//
        //========================================//


        /// <summary>
        /// DataModelからの通知を受け取る
        /// </summary>
        public override void DataModel_NotifyPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            base.DataModel_NotifyPropertyChanged( sender, e );
            
            // FadeOutTimeText follows ReductionLevel because the fade-out duration is derived from
            // it. Each branch calls RecalcGraph so that the coordinates and the envelope are
            // raised too.
            if( e.PropertyName == "ReductionLevel")
            {
                this.OnPropertyChanged( "ReductionLevelText" );
                this.OnPropertyChanged( "FadeOutTimeText" );
                this.RecalcGraph();
            }

            if( e.PropertyName == "HoldTime")
            {
                this.OnPropertyChanged( "HoldTimeText" );
                this.RecalcGraph();
            }

            if( e.PropertyName == "FadeInTime" )
            {
                this.OnPropertyChanged( "FadeInTimeText" );
                this.RecalcGraph();
            }
        }

        /// <summary>
        /// Graph表示を再描画する
        /// </summary>
        protected override void RecalcGraph()
        {
            // Raises every coordinate that depends on ReductionLevel, HoldTime or FadeInTime.
            // base.RecalcGraph then raises GraphLinePathData so the envelope is rebuilt from the
            // same values. A new derived coordinate must be added here, or bound views keep its
            // old value.
            this.OnPropertyChanged( "FadeOutEnd_PosY" );
            this.OnPropertyChanged( "FadeOutEnd_PosX" );
            this.OnPropertyChanged( "FadeInStart_PosX" );
            this.OnPropertyChanged( "FadeInEnd_PosX" );
            this.OnPropertyChanged( "LevelSliderPosX" );
            this.OnPropertyChanged( "TimeSliderPosY" );
            this.OnPropertyChanged( "FadeInTimeSliderPosX" );

            base.RecalcGraph();
        }


        /// <summary>
        /// FadeOut終了点の時間（秒）を取得する
        /// </summary>
        private double GetFadeOutEndTime( int nReductionLevel )
        {
            // Solves level = SLOPE_FADEOUT * (t - 2) for t, giving (r + slope * 2) / slope = 2 + r
            // / slope. For example, r = -60 gives 2 + 1.3 = 3.3 s, and r = 0 gives 2 s, a fade-out
            // of zero length.
            return ( nReductionLevel + this.SLOPE_FADEOUT * TIME_1ST_NORMAL ) / this.SLOPE_FADEOUT;
        }

        /// <summary>
        /// FadeInが開始する秒数を取得する
        /// </summary>
        private double GetFadeInStartTime( int nHoldTime )
        {
            // The result is always 8.7 s plus the hold, independent of the actual fade-out end; a
            // hold of 5 gives 13.7 s.
            return TIME_1ST_NORMAL + TIME_2ND_FADEOUT_MAX + TIME_3rd_NORMAL + nHoldTime;
        }

        /// <summary>
        /// FadeInが終了する秒数を取得する
        /// </summary>
        private double GetFadeInEndTime()
        {
            // A hold of 5 and a fade-in of 3 give 13.7 + 3 = 16.7 s. A hold and a fade-in of 10
            // each reach 28.7 s, still inside TIME_MAX.
            double dFadeInStartTime = GetFadeInStartTime( this.HoldTime );
            double dFadeInEndtime = dFadeInStartTime + this.FadeInTime;

            return dFadeInEndtime;
        }

    }

    /// <summary>
    /// MuteCtrlView.xaml の相互連携ロジック
    /// </summary>
    public partial class MuteCtrlView : System.Windows.Controls.UserControl
    {
        public MuteCtrlView()
        {
            // InitializeComponent loads the matching XAML; the control has no content until it
            // runs.
            InitializeComponent();
        }
    }


    /// <summary>
    /// 入力閾値のグラフを表示するためのViewModel
    /// </summary>
    /// 
    public class TriggerThreshGraphViewModel : MuteGraphViewModelBase
    {
        //========================================//
        //  クラス変数・定数 						//
        //========================================//

        private const double THRESH_MAX = 30;
        /// <summary>
        /// The threshold axis runs from -80 to 30 dB, with a line every 10 dB, which is a wider
        /// range than the reduction graph.
        /// </summary>
        private const double THRESH_MIN = -80;
        private const double THRESH_LINESTEP = 10;

        //========================================//
        //  プロパティ 								//
        //========================================//

        public GateDataObj ThreshDataObj
        {
            get
            {
                // The wrapped model is the gate data passed in by MuteInputCtrlViewModel, not a
                // mute point.
                return this._data as GateDataObj;
            }
        }

        public short ThreshLevel
        {
            get
            {
                return this.ThreshDataObj.GateThresh;
            }
            set
            {
                // Writes to the same gate object the four InputParamViewModels were given, then
                // raises the coordinates that depend on the threshold.
                this.ThreshDataObj.GateThresh = value;
                // 各座標を再計算させる
                this.RecalcGraph();
                this.OnPropertyChanged( "ThreshLevel" );
                this.OnPropertyChanged( "ThreshLevelText" );
                this.OnPropertyChanged( "LevelPosY" );
                this.OnPropertyChanged( "LevelStop_PosY" );
            }
        }

        public string ThreshLevelText
        {
            get
            {
                return string.Format( "{0} (dB)", this.ThreshLevel );
            }
        }

        public override PathGeometry GraphLinePathData
        {
            get
            {
                // Draws two stroked pieces with a gap between them. The first rises from
                // below-left of the threshold start through (x at 2 s, threshold) and continues
                // up-right by 30 px. The second passes through (x at 8.7 s, threshold minus 12 dB)
                // going down-right. With a threshold of -40 dB, LevelPosY is 350 * 70 / 110, about
                // 222.7 px, and LevelStop_PosY uses -52 dB, about 260.9 px.
                PathSegmentCollection pathSegments = new PathSegmentCollection();

                pathSegments.Add( new LineSegment( new Point( this.FadeOutTimeStart_PosX, this.LevelPosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.FadeOutTimeStart_PosX + 30, this.LevelPosY - 40 ), true ) );
                // Segments with isStroked false still move the current point, so these fixed pixel
                // points change only where the pen is, not what is drawn.
                pathSegments.Add( new LineSegment( new Point( 40, 18 ), false ) );
                pathSegments.Add( new LineSegment( new Point( 42, 20 ), false ) );
                pathSegments.Add( new LineSegment( new Point( 43, 17 ), false ) );
                pathSegments.Add( new LineSegment( new Point( this.HoldTimeStart_PosX - 25
                                                            , this.LevelStop_PosY - 25 ), false ) );
                pathSegments.Add( new LineSegment( new Point( this.HoldTimeStart_PosX, this.LevelStop_PosY ), true ) );
                pathSegments.Add( new LineSegment( new Point( this.HoldTimeStart_PosX + 10, this.LevelStop_PosY + 10 ), true ) );

                PathFigure pathFigure = new PathFigure();
                // The start point is 15 px to the left of and 20 px below the threshold start, so
                // the first stroke rises into it.
                pathFigure.StartPoint = new Point( this.FadeOutTimeStart_PosX - 15, this.LevelPosY + 20 );
                pathFigure.Segments = pathSegments;

                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add( pathFigure );

                return new PathGeometry( pathFigureCollection );
            }
        }

        //========================================//
        //  スライダーのポジション　					//
        //========================================//

        /// <summary>
        /// Level Sliderの左上X座標を取得する
        /// </summary>
        public double LevelSliderPosX
        {
            get
            {
                // Centres the 5 px slider on the 2 s position, about 40.3 - 2.5 = 37.8 px, where
                // the threshold line starts.
                double dResult = this.GetGraphTimePos( 2 )
									- this.LevelSliderWidth / 2;

                return dResult;
            }
        }

        /// <summary>
        /// Level Sliderの左上Y座標を取得する
        /// </summary>
        public double LevelSliderPosY
        {
            get
            {
                // The top is the 24 dB position, 350 * 6 / 110, about 19.1 px.
                double dPosY = this.GetGraphLevelPos( this.LevelMax );

                return dPosY;
            }
        }

        //========================================//
        //  * X,Y座標 　						    //
        //========================================//

        /// <summary>
        /// Level（ｄＢ）からの開始座標を取得する
        /// </summary>
        public double LevelPosY
        {
            get
            {
                double dResult = this.GetGraphLevelPos( this.ThreshLevel );

                return dResult;
            }
        }

        /// <summary>
        /// LevelからのStop座標を取得する
        /// </summary>
        public double LevelStop_PosY
        {
            get
            {
                // The stop point is fixed 12 dB below the threshold. The short threshold is
                // promoted to int before the subtraction.
                double dResult = this.GetGraphLevelPos( this.ThreshLevel- 12 );

                return dResult;
            }
        }


        //========================================//
        //  コンストラクタ  							//
        //========================================//

        public TriggerThreshGraphViewModel( GateDataObj objThreshData )
            : this( objThreshData, new GraphMinMaxDataObj().SetUpGraphMinMaxDataObj(
                                                0
                                                , MuteGraphViewModelBase.TIME_MAX
                                                , TriggerThreshGraphViewModel.THRESH_MIN
                                                , TriggerThreshGraphViewModel.THRESH_MAX
                                                , TriggerThreshGraphViewModel.THRESH_LINESTEP ) )
        {
        }

        /// <summary>
        /// The public constructor builds the axis object, with time from 0 to TIME_MAX and levels
        /// from THRESH_MIN to THRESH_MAX, before the base constructor needs it.
        /// </summary>
        private TriggerThreshGraphViewModel( GateDataObj objThreshData, GraphMinMaxDataObj objGraphData )
            : base( objThreshData, objGraphData )
        {
        }


        /// <summary>
        /// DataModelからの通知を受け取る
        /// </summary>
        public override void DataModel_NotifyPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            base.DataModel_NotifyPropertyChanged( sender, e );

            // Only a GateThresh change moves this graph. The names raised here match those the
            // ThreshLevel setter raises, so either path refreshes the same bindings.
            if( e.PropertyName == "GateThresh" )
            {
                this.OnPropertyChanged( "ThreshLevel" );
                this.OnPropertyChanged( "ThreshLevelText" );
                this.OnPropertyChanged( "LevelPosY" );
                this.OnPropertyChanged( "LevelStop_PosY" );
                this.RecalcGraph();
            }
        }

        /// <summary>
        /// Level Sliderの幅を取得する
        /// </summary>
        public double LevelSliderWidth
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Level Sliderの高さを取得する
        /// </summary>
        public double LevelSliderHeight
        {
            get
            {
                // The slider's height is the span from 24 to -69 dB, 350 * 93 / 110, about 295.9
                // px, which matches LevelMax and LevelMin.
                double dMin = this.GetGraphLevelPos( 24 );
                double dMax = this.GetGraphLevelPos( -69 );

                return dMax - dMin;
            }
        }


        /// <summary>
        /// Level Sliderの目盛最大値を取得する
        /// </summary>
        public int LevelMax
        {
            get
            {
                return 24;
            }
        }

        /// <summary>
        /// Level Sliderの目盛最小値を取得する
        /// </summary>
        public int LevelMin
        {
            get
            {
                return -69;
            }
        }

        /// <summary>
        /// Level Sliderの目盛の間隔を取得する
        /// </summary>
        public int LevelStep
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Graph表示を再描画する
        /// </summary>
        protected override void RecalcGraph()
        {
            this.OnPropertyChanged( "FadeOutEnd_PosY" );
            this.OnPropertyChanged( "FadeOutEnd_PosX" );

            base.RecalcGraph();
        }

    }


    /// <summary>
    /// InputParamView.xaml の相互連携ロジック
    /// </summary>
    public partial class InputParamView : System.Windows.Controls.UserControl
    {
        public InputParamView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// MuteInputCtrlView.xaml の相互連携ロジック
    /// </summary>
    public partial class MuteInputCtrlView : System.Windows.Controls.UserControl
    {
        public MuteInputCtrlView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Box view model for one mute channel labelled MUTE, whose indicator visibility tracks the
    /// IsWorking flag of a status object fetched from DataDynamic.
    /// </summary>
    public class MuteBoxViewModel : MELDARIA.A5000.Data.BoxViewModelBase
    {
        public MuteBoxViewModel( MELDARIA.A5000.Data.MuteDataObj objData, int nBoxChannel )
            : base( objData )
        {
            try
            {
                // BoxChannel is stored as given, while the status lookup receives BoxChannel + 1,
                // so box 0 reads status 1.
                this.BoxChannel = nBoxChannel;
                this.StatusObj = MELDARIA.A5000.Data.DataDynamic.Instance.GetMuteStatusDataObj( BoxChannel + 1 );

                // A missing status object is tolerated: no handler is attached, and
                // MuteStatusVisible stays Hidden.
                if( this.StatusObj != null )
                {
                    this.StatusObj.PropertyChanged += new PropertyChangedEventHandler( StatusObj_PropertyChanged );
                }
            }
            catch ( Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }

        public override string ViewName
        {
            get
            {
                return "MUTE";
            }
        }

        private MELDARIA.A5000.Data.MuteDataObj DataObj
        {
            get
            {
                return this._data as MELDARIA.A5000.Data.MuteDataObj;
            }
        }

        /// <summary>
        /// このMuteの動作状態を取得／設定する
        /// </summary>
        private MELDARIA.A5000.Data.MuteStatusObj StatusObj
        {
            get;
            set;
        }

        /// <summary>
        /// このMuteのチャンネル情報（０～７）を取得／設定する
        /// </summary>
        private int BoxChannel
        {
            get;
            set;
        }

        public System.Windows.Visibility MuteStatusVisible
        {
            get
            {
                // Hidden rather than Collapsed keeps the indicator's layout space when it is off.
                System.Windows.Visibility vResult = System.Windows.Visibility.Hidden;

                if( this.StatusObj != null && this.StatusObj.IsWorking )
                {
                    vResult = System.Windows.Visibility.Visible;
                }

                return vResult;
            }
        }

        void StatusObj_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only IsWorking affects visibility. Exceptions are logged and swallowed here, so they
            // do not propagate back into the status object's change notification.
            try
            {
                if( e.PropertyName == "IsWorking" )
                {
                    this.OnPropertyChanged( "MuteStatusVisible" );
                }
            }
            catch ( Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog( ex );
            }
        }
    }

}
