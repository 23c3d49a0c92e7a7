/*
 * A view-model base for a graph window that maps values from a GraphMinMaxDataObj's horizontal and
 * vertical ranges onto the pixel area of a graph and keeps the grid lines drawn over it. The view
 * runs SetGraphRectCmd with the graph's Grid, which stores the graph rectangle, resizes the two
 * indicators, moves the existing lines and calls the UpdateGraph hook. When the data model reports
 * a change, the lines are rebuilt from the current ranges and laid out again. Scale and indicator
 * view models are created on first access and kept from then on. Until a rectangle is set, width
 * and height are zero.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;


namespace MELDARIA.A5000.EQCtrl
{
	/// <summary>
	/// GraphWndの画面構成に関するプロパティ
	/// </summary>
	public abstract class GraphWndViewModelBase : MELDARIA.MVVMHelper.DataViewModelBase
	{

		/// <summary>
		/// The graph area's top-left relative to the main window, plus its rendered size; every
		/// width, height and mapping below reads it.
		/// </summary>
		private System.Windows.Rect _rectGraph;
		private ICommand _SetGraphRectCommand;
		private ScaleViewModel _XMaxScaleViewModel;
		private ScaleViewModel _XMinScaleViewModel;
		private ScaleViewModel _YMaxScaleViewModel;
		private ScaleViewModel _YMinScaleViewModel;
		private IndicatorViewModel _YIndViewModel;
		private IndicatorViewModel _XIndViewModel;
		private ObservableCollection<AxisLineViewModel> _LineViewModels = new ObservableCollection<AxisLineViewModel>();
		private ObservableCollection<AxisLineViewModel> _HorizontalLineViewModels = new ObservableCollection<AxisLineViewModel>();
		private ObservableCollection<AxisLineViewModel> _VerticalLineViewModels = new ObservableCollection<AxisLineViewModel>();
		
		/// <summary>
		/// Lines are built at once, but they get zero length until SetGraphRectCmd supplies a size;
		/// failures are logged and rethrown.
		/// </summary>
		public GraphWndViewModelBase( GraphMinMaxDataObj objData )
			: base( objData )
		{
			try
			{
				RefreshGraphLines( true );
			}
			catch( Exception ex )
			{
				LoggingHelper.ErrorLog( ex );
				throw ex;
			}
		}
		
		GraphMinMaxDataObj DataObj
		{
			get{return _data as GraphMinMaxDataObj;}
		}

		/// <summary>
		/// Rebuilt on every read, horizontal lines first and then vertical ones, into the same
		/// collection instance, so a bound view receives Clear and Add notifications rather than a
		/// new collection.
		/// </summary>
		public ObservableCollection<AxisLineViewModel> LineViewModels
		{
			get
			{
				_LineViewModels.Clear();
				
				foreach(AxisLineViewModel avm in _HorizontalLineViewModels)
				{
					_LineViewModels.Add(avm);
				}
				foreach(AxisLineViewModel avm in _VerticalLineViewModels)
				{
					_LineViewModels.Add(avm);
				}
				return _LineViewModels;
			}
		}

		public ICommand SetGraphRectCmd
		{
			get
			{
				// Created once and reused on later reads.
				if(_SetGraphRectCommand == null)
				{
					_SetGraphRectCommand = new SetGraphRectCommand(this);
				}	
				return _SetGraphRectCommand;
			}
		}
		

		public ScaleViewModel XMaxScaleViewModel
		{
			get {
				// Stays null while scales are disabled; once created it is kept even if
				// IsEnableScale later turns false.
				if(_XMaxScaleViewModel == null && DataObj.IsEnableScale == true){					
					_XMaxScaleViewModel = new ScaleViewModel(DataObj, Orientation.Horizontal, ScaleMinMaxMode.MAX);
        		}
        		return _XMaxScaleViewModel;
  			}
		}

		public ScaleViewModel XMinScaleViewModel
		{
			get {
				if(_XMinScaleViewModel == null && DataObj.IsEnableScale == true){					
					_XMinScaleViewModel = new ScaleViewModel(DataObj, Orientation.Horizontal, ScaleMinMaxMode.MIN);
        		}
        		return _XMinScaleViewModel;
  			}
		}
		
		public ScaleViewModel YMaxScaleViewModel
		{
			get {
				// Unlike the X scales, the Y scales are also created for a STEREO graph when
				// scales are disabled.
				if(( _YMaxScaleViewModel == null && DataObj.IsEnableScale == true )||
					( _YMaxScaleViewModel == null && DataObj.GraphType == GraphTypeMode.STEREO ))
				{					
					_YMaxScaleViewModel = new ScaleViewModel(DataObj, Orientation.Vertical, ScaleMinMaxMode.MAX);
        		}
        		return _YMaxScaleViewModel;
  			}
		}
		
		public ScaleViewModel YMinScaleViewModel
		{
			get {
				if(( _YMinScaleViewModel == null && DataObj.IsEnableScale == true )||
					( _YMinScaleViewModel == null && DataObj.GraphType == GraphTypeMode.STEREO ))
				{					
					_YMinScaleViewModel = new ScaleViewModel(DataObj, Orientation.Vertical, ScaleMinMaxMode.MIN);
        		}
        		return _YMinScaleViewModel;
  			}
		}

		public IndicatorViewModel YIndViewModel
		{
			get{
				// Indicators are created on first read whatever the scale settings.
				if(_YIndViewModel == null){
					_YIndViewModel = new IndicatorViewModel(GraphMinMaxMode.VERTICAL, DataObj);
				}
				return _YIndViewModel;
			}
		}

		public IndicatorViewModel XIndViewModel
		{
			get{
				if(_XIndViewModel == null){
					_XIndViewModel = new IndicatorViewModel(GraphMinMaxMode.HORIZONTAL, DataObj);
				}
				return _XIndViewModel;
			}	
		}
		
		class SetGraphRectCommand : ICommand
		{
		    private GraphWndViewModelBase _viewModel;

		    public SetGraphRectCommand(GraphWndViewModelBase viewModel)
		    {
		        _viewModel = viewModel;
		    }
	
		    public bool CanExecute(object parameter)
		    {
	        	return true;
		    }
	
		    public event EventHandler CanExecuteChanged;
	
		    public void Execute(object parameter)
		    {
		    	// Any parameter that is not a Grid is ignored; ActualWidth and ActualHeight give
		    	// the rendered size, and the top-left corner is translated into main-window
		    	// coordinates.
		    	Grid gridGraph = parameter as Grid;
		    	if(gridGraph != null) {
					System.Windows.Point pointGraph = gridGraph.TranslatePoint(new System.Windows.Point(0.0, 0.0), Application.Current.MainWindow);
					Rect rectGraph = new Rect(pointGraph, new Size(gridGraph.ActualWidth, gridGraph.ActualHeight));
					
					_viewModel.SetGraphRect(rectGraph);
		    	}
		    }
	
		    private void OnCanExecuteChanged()
		    {
		        if (CanExecuteChanged != null)
		            CanExecuteChanged(this, EventArgs.Empty);
		    }

		}
				
		
		/// <summary>
		/// The ranges or step may have changed, so lines are recreated and not only moved, before
		/// the subclass hook runs; errors are logged and not rethrown.
		/// </summary>
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try{
				base.DataModel_NotifyPropertyChanged( sender, e );
				
				RefreshGraphLines( true );
				
				UpdateGraph();
			}
			catch( Exception ex )
			{
				LoggingHelper.ErrorLog( ex );
			}
		}


		/// <summary>
		/// Passing false keeps the current lines and only recomputes their positions, which is what
		/// a resize needs.
		/// </summary>
		void RefreshGraphLines( bool bRecreate )
		{
			if( bRecreate )
			{
				// 縦方向の線一覧を再作成する
				CreateHorizontalGrid();
				// 横方向の線一覧を再作成する
				CreateVerticalGrid();
			}
			//：既存の線を指定の状態に置き換える
			LayoutHorizontalGrid();
			LayoutVerticalGrid();
			
			//：ObservableCollectionで再通知
			OnPropertyChanged("LineViewModels");
		}
		
		/// <summary>
		/// Maps a data value into a rectangle at the origin, so the point is relative to the
		/// graph's own top-left rather than the window's.
		/// </summary>
		public Point GetGraphPointRelativeToGraph( double dPosX, double dPosY )
		{
			return EQFunc.GetGraphPoint( dPosX, dPosY, 
										DataObj.Horz.dMin, DataObj.Horz.dMax, DataObj.Vert.dMin, DataObj.Vert.dMax, 
										new System.Windows.Rect(0,0,GetGraphWidth(),GetGraphHeight()));
		}
		
		/// <summary>
		/// Uses _rectGraph, which carries the graph's offset in the main window, unlike
		/// GetGraphPointRelativeToGraph.
		/// </summary>
		public void GetPosRelativeToMainWindow( ref double dX, ref double dY, Point point )
		{
			EQFunc.GetPos( ref dX, ref dY, point,
										DataObj.Horz.dMin, DataObj.Horz.dMax, DataObj.Vert.dMin, DataObj.Vert.dMax, 
										_rectGraph );
		}
		
		void CreateHorizontalGrid()
		{
			if ( _HorizontalLineViewModels != null)
			{
				_HorizontalLineViewModels.Clear();
			}
			//：縦方向に補助線を作る。
			//：Yが負の場合と正の場合で、作る線のパターンと量を少し変える。
			double d;
			//er Y方向の負側
			double X0;
			// Lines are stepped from 0 outward by StepY, so they fall on multiples of the step and
			// not on dMin. With dMin -10, dMax 10 and StepY 5, the loops yield 0, -5, 0 and 5, and
			// the zero-line step adds another 0.
			double div = DataObj.StepY;
			X0 = (DataObj.Vert.dMax >= 0 ? 0 : DataObj.Vert.dMax);
			X0 -= div;
			for(d = 0; DataObj.Vert.dMin < d; d -= div)
			{
				if( d < DataObj.Vert.dMax)
				{
					AxisLineViewModel line = new AxisLineViewModel(new AxisLineDataObj(false, GetGraphWidth()), d);
					_HorizontalLineViewModels.Add(line);
				}
			}
			//er Y方向の正側
			X0  = (DataObj.Vert.dMin <= 0 ? 0 : DataObj.Vert.dMin);
			X0 += div;
			for(d = 0; DataObj.Vert.dMax > d; d += div)
			{
				if( d > DataObj.Vert.dMin )
				{
					AxisLineViewModel line = new AxisLineViewModel(new AxisLineDataObj(false, GetGraphWidth()), d);
					_HorizontalLineViewModels.Add(line);
				}
			}
			
			//：ゼロ線
			if(DataObj.Vert.dMax > 0 && 0 > DataObj.Vert.dMin)
			{
				d = 0;
				AxisLineViewModel line = new AxisLineViewModel(new AxisLineDataObj(false, GetGraphWidth()), d);
				_HorizontalLineViewModels.Add(line);
			}
		}

		void LayoutHorizontalGrid()
		{
			double d;
			Point p;
			foreach(AxisLineViewModel refLine in _HorizontalLineViewModels)
			{
			    d = refLine.Pos;
			
				// Only the Y of the mapped point is used; each line spans the full graph width at
				// that height.
				p = GetGraphPointRelativeToGraph(0, d );

				refLine.RecalcLine(GetGraphWidth(), 0, p.Y);
			}
		}
		

		void CreateVerticalGrid()
		{
			if ( _VerticalLineViewModels != null)
			{
				_VerticalLineViewModels.Clear();
			}
									
			// One vertical line per value returned for the horizontal range.
			List<double> freqGuide = EQFunc.GetFreqGridGuide (DataObj.Horz.dMin, DataObj.Horz.dMax);
			foreach( double val in freqGuide){
				AxisLineViewModel line = new AxisLineViewModel(new AxisLineDataObj(true, GetGraphHeight()), val);
				_VerticalLineViewModels.Add(line);
			}
		}

		void LayoutVerticalGrid()
		{
			double d;
			Point p;
			foreach(AxisLineViewModel refLine in _VerticalLineViewModels)
			{
			    d = refLine.Pos;
			
				p = GetGraphPointRelativeToGraph( d, 0.0 );

				// Only the X of the mapped point is used; each line spans the full graph height.
				refLine.RecalcLine(GetGraphHeight(), p.X, 0);
			}
		}

		/// <summary>
		/// Empty here; it runs after every model change and after every new graph rectangle.
		/// </summary>
		protected virtual void UpdateGraph()
		{
		}
		
		void SetGraphRect(Rect rectGraph)
		{
			// Stored first because the indicator sizing and the line layout below read width and
			// height from it.
			_rectGraph = rectGraph;
			
			YIndViewModel.SetGraphSize(GetGraphWidth(), GetGraphHeight());
			XIndViewModel.SetGraphSize(GetGraphWidth(), GetGraphHeight());
	
			RefreshGraphLines(false);
			
		    UpdateGraph();
		}
		
		public double GetGraphWidth()
		{
			return _rectGraph.Width;
		}
		
		public double GetGraphHeight()
		{
			return _rectGraph.Height;
		}
		
		public Rect GetGraphRect()
		{
			return _rectGraph;
		}
		
		public Point GetGraphLocation()
		{
			return _rectGraph.Location;
		}

    }
}
