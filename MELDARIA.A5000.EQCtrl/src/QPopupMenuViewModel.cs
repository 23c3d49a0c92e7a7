/*
 * Drives the popup menu for picking the Q of one EQ point. Four fixed item lists are built per
 * instance. ItemViewModels hands back one of them, chosen by the point's filter kind and the
 * application-wide Q display mode, or null when that kind offers no Q choice. Every item in every
 * list shares the single QMenuSelectCmd, which wraps this object as its IPopupMenuViewModel.
 * SetIndex only writes QIndex on the data object. The resulting QIndex notification refreshes
 * HeaderText and moves the check mark through RefreshCheck, so the check follows the stored value
 * rather than the click itself.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using System.Windows.Controls;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.EQCtrl
{
	/// <summary>
	/// Qポップアップメニュー用ViewModel
	/// </summary>
	public class QPopupMenuViewModel : DataViewModelBase, IPopupMenuViewModel
	{
		/// <summary>
		/// objData is handed to the base, and EQDataObj reads it back from there, so every Q lookup
		/// in this class works on that one point object.
		/// </summary>
		public QPopupMenuViewModel( EQPointDataObj objData )
			: base( objData )
		{
			// The four lists are field initializers and are filled before this body runs, so their
			// items can be wired here. Wiring covers every list, not just the one shown now, so a
			// list that ItemViewModels starts returning later already carries the command.
			try
			{
				// すべてのメニューにコマンドを関連付けしておく
				foreach( ObservableCollection<QMenuItemViewModel> list in new ObservableCollection<QMenuItemViewModel>[]{ _FineQMenuList, _FineOctBandMenuList, _FineOctBand2MenuList, _aryCoarseQMenu } )
			        foreach(QMenuItemViewModel mvmItem in list)
			        	mvmItem.MenuCommand = QMenuSelectCmd;
				// With a filter kind that offers no Q choice there is no list, so no
				// checks are set.
				if( ItemViewModels == null ){
					// The commands are attached before this exit, so only the initial check marks
					// are skipped for a kind with no Q choice.
					return;
				}
				// 初期時のチェックマークの有無を設定する
				RefreshCheck();
			}
			catch( Exception ex )
			{
				// A failure while wiring or checking is logged here before it leaves the
				// constructor.
				LoggingHelper.ErrorLog( ex );
				// The exception still reaches the caller, so a failed construction yields no view
				// model.
				throw ex;
			}
		}
		
		/// <summary>
		/// The base data is cast with as, so this is null if the base holds some other type.
		/// CanSelectMenu is the only member here that tests for that.
		/// </summary>
		public EQPointDataObj EQDataObj
		{
			// No copy is made; reads and the QIndex write in SetIndex go straight to the shared
			// data object.
			get{return _data as EQPointDataObj;}
		}
		
		// LeftPropertyGrid表示位置に表示するテキストを返す
		public string HeaderText
		{
			// The text is rebuilt on every read, and the QIndex branch of
			// DataModel_NotifyPropertyChanged announces it so the header re-reads it.
			get{
				// The whole point object is passed, so the text can depend on more than QIndex
				// alone.
				return EQStringHelper.GetQText( EQDataObj );
			}
		}

		// メニュー項目ならびを返す
        private ObservableCollection<QMenuItemViewModel> _FineQMenuList = new ObservableCollection<QMenuItemViewModel>
        														{
																	new QMenuItemViewModel ("0.267",0),   new QMenuItemViewModel ("0.276",1),
														            new QMenuItemViewModel ("0.285",2),   new QMenuItemViewModel ("0.295",3),
														            new QMenuItemViewModel ("0.305",4),   new QMenuItemViewModel ("0.315",5),
														            new QMenuItemViewModel ("0.326",6),   new QMenuItemViewModel ("0.338",7),
														            new QMenuItemViewModel ("0.350",8),   new QMenuItemViewModel ("0.362",9),
														            new QMenuItemViewModel ("0.376",10),  new QMenuItemViewModel ("0.389",11),
														            new QMenuItemViewModel ("0.404",12),  new QMenuItemViewModel ("0.419",13),
														            new QMenuItemViewModel ("0.436",14),  new QMenuItemViewModel ("0.453",15),
														            new QMenuItemViewModel ("0.471",16),  new QMenuItemViewModel ("0.490",17),
														            new QMenuItemViewModel ("0.511",18),  new QMenuItemViewModel ("0.532",19),
														            new QMenuItemViewModel ("0.556",20),  new QMenuItemViewModel ("0.581",21),
														            new QMenuItemViewModel ("0.607",22),  new QMenuItemViewModel ("0.636",23),
														            new QMenuItemViewModel ("0.667",24),  new QMenuItemViewModel ("0.683",25),
														            new QMenuItemViewModel ("0.700",26),  new QMenuItemViewModel ("0.718",27),
														            new QMenuItemViewModel ("0.736",28),  new QMenuItemViewModel ("0.756",29),
														            new QMenuItemViewModel ("0.776",30),  new QMenuItemViewModel ("0.797",31),
														            new QMenuItemViewModel ("0.819",32),  new QMenuItemViewModel ("0.843",33),
														            new QMenuItemViewModel ("0.867",34),  new QMenuItemViewModel ("0.893",35),
														            new QMenuItemViewModel ("0.920",36),  new QMenuItemViewModel ("0.948",37),
														            new QMenuItemViewModel ("0.979",38),  new QMenuItemViewModel ("1.011",39),
														            new QMenuItemViewModel ("1.044",40),  new QMenuItemViewModel ("1.080",41),
														            new QMenuItemViewModel ("1.119",42),  new QMenuItemViewModel ("1.160",43),
														            new QMenuItemViewModel ("1.204",44),  new QMenuItemViewModel ("1.250",45),
														            new QMenuItemViewModel ("1.301",46),  new QMenuItemViewModel ("1.355",47),
														            new QMenuItemViewModel ("1.414",48),  new QMenuItemViewModel ("1.445",49),
														            new QMenuItemViewModel ("1.478",50),  new QMenuItemViewModel ("1.512",51),
														            new QMenuItemViewModel ("1.548",52),  new QMenuItemViewModel ("1.585",53),
														            new QMenuItemViewModel ("1.624",54),  new QMenuItemViewModel ("1.665",55),
														            new QMenuItemViewModel ("1.707",56),  new QMenuItemViewModel ("1.752",57),
														            new QMenuItemViewModel ("1.800",58),  new QMenuItemViewModel ("1.850",59),
														            new QMenuItemViewModel ("1.902",60),  new QMenuItemViewModel ("1.958",61),
														            new QMenuItemViewModel ("2.016",62),  new QMenuItemViewModel ("2.079",63),
														            new QMenuItemViewModel ("2.145",64),  new QMenuItemViewModel ("2.215",65),
														            new QMenuItemViewModel ("2.290",66),  new QMenuItemViewModel ("2.371",67),
														            new QMenuItemViewModel ("2.456",68),  new QMenuItemViewModel ("2.549",69),
														            new QMenuItemViewModel ("2.648",70),  new QMenuItemViewModel ("2.755",71),
														            new QMenuItemViewModel ("2.871",72),  new QMenuItemViewModel ("2.997",73),
														            new QMenuItemViewModel ("3.134",74),  new QMenuItemViewModel ("3.285",75),
														            new QMenuItemViewModel ("3.450",76),  new QMenuItemViewModel ("3.633",77),
														            new QMenuItemViewModel ("3.836",78),  new QMenuItemViewModel ("4.063",79),
														            new QMenuItemViewModel ("4.318",80),  new QMenuItemViewModel ("4.608",81),
														            new QMenuItemViewModel ("4.938",82),  new QMenuItemViewModel ("5.319",83),
														            new QMenuItemViewModel ("5.764",84),  new QMenuItemViewModel ("6.289",85),
														            new QMenuItemViewModel ("6.919",86),  new QMenuItemViewModel ("7.689",87),
														            new QMenuItemViewModel ("8.651",88),  new QMenuItemViewModel ("9.889",89),
														            new QMenuItemViewModel ("11.538",90), new QMenuItemViewModel ("13.847",91),
														            new QMenuItemViewModel ("17.310",92), new QMenuItemViewModel ("23.081",93),
														            new QMenuItemViewModel ("34.623",94), new QMenuItemViewModel ("69.249",95)
														};
        /// <summary>
        /// Bandwidth as fractions. Position 24 is 2, 48 is 1 and 72 is 1/2, so each 24 steps halve
        /// the value.
        /// </summary>
        private ObservableCollection<QMenuItemViewModel> _FineOctBandMenuList = new ObservableCollection<QMenuItemViewModel>{
														            new QMenuItemViewModel ("4",0),		new QMenuItemViewModel ("47/12",1),
														            new QMenuItemViewModel ("23/6",2),	new QMenuItemViewModel ("15/4",3),
														            new QMenuItemViewModel ("11/3",4),	new QMenuItemViewModel ("43/12",5),
														            new QMenuItemViewModel ("7/2",6),	new QMenuItemViewModel ("41/12",7),
														            new QMenuItemViewModel ("10/3",8),	new QMenuItemViewModel ("13/4",9),
														            new QMenuItemViewModel ("19/6",10),	new QMenuItemViewModel ("37/12",11),
														            new QMenuItemViewModel ("3",12),	new QMenuItemViewModel ("35/12",13),
														            new QMenuItemViewModel ("17/6",14),	new QMenuItemViewModel ("11/4",15),
														            new QMenuItemViewModel ("8/3",16),	new QMenuItemViewModel ("31/12",17),
														            new QMenuItemViewModel ("5/2",18),	new QMenuItemViewModel ("29/12",19),
														            new QMenuItemViewModel ("7/3",20),	new QMenuItemViewModel ("9/4",21),
														            new QMenuItemViewModel ("13/6",22),	new QMenuItemViewModel ("25/12",23),
														            new QMenuItemViewModel ("2",24),	new QMenuItemViewModel ("47/24",25),
														            new QMenuItemViewModel ("23/12",26),new QMenuItemViewModel ("15/8",27),
														            new QMenuItemViewModel ("11/6",28),	new QMenuItemViewModel ("43/24",29),
														            new QMenuItemViewModel ("7/4",30),	new QMenuItemViewModel ("41/24",31),
														            new QMenuItemViewModel ("5/3",32),	new QMenuItemViewModel ("13/8",33),
														            new QMenuItemViewModel ("19/12",34),new QMenuItemViewModel ("37/24",35),
														            new QMenuItemViewModel ("3/2",36),	new QMenuItemViewModel ("35/24",37),
														            new QMenuItemViewModel ("17/12",38),new QMenuItemViewModel ("11/8",39),
														            new QMenuItemViewModel ("4/3",40),	new QMenuItemViewModel ("31/24",41),
														            new QMenuItemViewModel ("5/4",42),	new QMenuItemViewModel ("29/24",43),
														            new QMenuItemViewModel ("7/6",44),	new QMenuItemViewModel ("9/8",45),
														            new QMenuItemViewModel ("13/12",46),new QMenuItemViewModel ("25/24",47),
														            new QMenuItemViewModel ("1",48),	new QMenuItemViewModel ("47/48",49),
														            new QMenuItemViewModel ("23/24",50),new QMenuItemViewModel ("15/16",51),
														            new QMenuItemViewModel ("11/12",52),new QMenuItemViewModel ("43/48",53),
														            new QMenuItemViewModel ("7/8",54),	new QMenuItemViewModel ("41/48",55),
														            new QMenuItemViewModel ("5/6",56),	new QMenuItemViewModel ("13/16",57),
														            new QMenuItemViewModel ("19/24",58),new QMenuItemViewModel ("37/48",59),
														            new QMenuItemViewModel ("3/4",60),	new QMenuItemViewModel ("35/48",61),
														            new QMenuItemViewModel ("17/24",62),new QMenuItemViewModel ("11/16",63),
														            new QMenuItemViewModel ("2/3",64),	new QMenuItemViewModel ("31/48",65),
														            new QMenuItemViewModel ("5/8",66),	new QMenuItemViewModel ("29/48",67),
														            new QMenuItemViewModel ("7/12",68),	new QMenuItemViewModel ("9/16",69),
														            new QMenuItemViewModel ("13/24",70),new QMenuItemViewModel ("25/48",71),
														            new QMenuItemViewModel ("1/2",72),	new QMenuItemViewModel ("23/48",73),
														            new QMenuItemViewModel ("11/24",74),new QMenuItemViewModel ("7/16",75),
														            new QMenuItemViewModel ("10/24",76),new QMenuItemViewModel ("19/48",77),
														            new QMenuItemViewModel ("3/8",78),	new QMenuItemViewModel ("17/48",79),
														            new QMenuItemViewModel ("1/3",80),	new QMenuItemViewModel ("5/16",81),
														            new QMenuItemViewModel ("7/24",82),	new QMenuItemViewModel ("13/48",83),
														            new QMenuItemViewModel ("1/4",84),	new QMenuItemViewModel ("11/48",85),
														            new QMenuItemViewModel ("5/24",86),	new QMenuItemViewModel ("3/16",87),
														            new QMenuItemViewModel ("1/6",88),	new QMenuItemViewModel ("7/48",89),
														            new QMenuItemViewModel ("1/8",90),	new QMenuItemViewModel ("5/48",91),
														            new QMenuItemViewModel ("1/12",92),	new QMenuItemViewModel ("1/16",93),
														            new QMenuItemViewModel ("1/24",94),	new QMenuItemViewModel ("1/48",95)
														};        								
        /// <summary>
        /// The same positions as decimals rounded to three places, for example 47/12 shown as 3.917
        /// and 1/48 as 0.021.
        /// </summary>
        private ObservableCollection<QMenuItemViewModel> _FineOctBand2MenuList = new ObservableCollection<QMenuItemViewModel>{
        												new QMenuItemViewModel ("4.000", 0),new QMenuItemViewModel ("3.917", 1),
														new QMenuItemViewModel ("3.833", 2),new QMenuItemViewModel ("3.750", 3),
														new QMenuItemViewModel ("3.667", 4),new QMenuItemViewModel ("3.583", 5),
														new QMenuItemViewModel ("3.500", 6),new QMenuItemViewModel ("3.417", 7),
														new QMenuItemViewModel ("3.333", 8),new QMenuItemViewModel ("3.250", 9),
														new QMenuItemViewModel ("3.167", 10),new QMenuItemViewModel ("3.083", 11),
														new QMenuItemViewModel ("3.000", 12),new QMenuItemViewModel ("2.917", 13),
														new QMenuItemViewModel ("2.833", 14),new QMenuItemViewModel ("2.750", 15),
														new QMenuItemViewModel ("2.667", 16),new QMenuItemViewModel ("2.583", 17),
														new QMenuItemViewModel ("2.500", 18),new QMenuItemViewModel ("2.417", 19),
														new QMenuItemViewModel ("2.333", 20),new QMenuItemViewModel ("2.250", 21),
														new QMenuItemViewModel ("2.167", 22),new QMenuItemViewModel ("2.083", 23),
														new QMenuItemViewModel ("2.000", 24),new QMenuItemViewModel ("1.958", 25),
														new QMenuItemViewModel ("1.917", 26),new QMenuItemViewModel ("1.875", 27),
														new QMenuItemViewModel ("1.833", 28),new QMenuItemViewModel ("1.792", 29),
														new QMenuItemViewModel ("1.750", 30),new QMenuItemViewModel ("1.708", 31),
														new QMenuItemViewModel ("1.667", 32),new QMenuItemViewModel ("1.625", 33),
														new QMenuItemViewModel ("1.583", 34),new QMenuItemViewModel ("1.542", 35),
														new QMenuItemViewModel ("1.500", 36),new QMenuItemViewModel ("1.458", 37),
														new QMenuItemViewModel ("1.417", 38),new QMenuItemViewModel ("1.375", 39),
														new QMenuItemViewModel ("1.333", 40),new QMenuItemViewModel ("1.292", 41),
														new QMenuItemViewModel ("1.250", 42),new QMenuItemViewModel ("1.208", 43),
														new QMenuItemViewModel ("1.167", 44),new QMenuItemViewModel ("1.125", 45),
														new QMenuItemViewModel ("1.083", 46),new QMenuItemViewModel ("1.042", 47),
														new QMenuItemViewModel ("1.000", 48),new QMenuItemViewModel ("0.979", 49),
														new QMenuItemViewModel ("0.958", 50),new QMenuItemViewModel ("0.938", 51),
														new QMenuItemViewModel ("0.917", 52),new QMenuItemViewModel ("0.896", 53),
														new QMenuItemViewModel ("0.875", 54),new QMenuItemViewModel ("0.854", 55),
														new QMenuItemViewModel ("0.833", 56),new QMenuItemViewModel ("0.813", 57),
														new QMenuItemViewModel ("0.792", 58),new QMenuItemViewModel ("0.771", 59),
														new QMenuItemViewModel ("0.750", 60),new QMenuItemViewModel ("0.729", 61),
														new QMenuItemViewModel ("0.708", 62),new QMenuItemViewModel ("0.688", 63),
														new QMenuItemViewModel ("0.667", 64),new QMenuItemViewModel ("0.646", 65),
														new QMenuItemViewModel ("0.625", 66),new QMenuItemViewModel ("0.604", 67),
														new QMenuItemViewModel ("0.583", 68),new QMenuItemViewModel ("0.563", 69),
														new QMenuItemViewModel ("0.542", 70),new QMenuItemViewModel ("0.521", 71),
														new QMenuItemViewModel ("0.500", 72),new QMenuItemViewModel ("0.479", 73),
														new QMenuItemViewModel ("0.458", 74),new QMenuItemViewModel ("0.438", 75),
														new QMenuItemViewModel ("0.417", 76),new QMenuItemViewModel ("0.396", 77),
														new QMenuItemViewModel ("0.375", 78),new QMenuItemViewModel ("0.354", 79),
														new QMenuItemViewModel ("0.333", 80),new QMenuItemViewModel ("0.313", 81),
														new QMenuItemViewModel ("0.292", 82),new QMenuItemViewModel ("0.271", 83),
														new QMenuItemViewModel ("0.250", 84),new QMenuItemViewModel ("0.229", 85),
														new QMenuItemViewModel ("0.208", 86),new QMenuItemViewModel ("0.188", 87),
														new QMenuItemViewModel ("0.167", 88),new QMenuItemViewModel ("0.146", 89),
														new QMenuItemViewModel ("0.125", 90),new QMenuItemViewModel ("0.104", 91),
														new QMenuItemViewModel ("0.083", 92),new QMenuItemViewModel ("0.063", 93),
														new QMenuItemViewModel ("0.042", 94),new QMenuItemViewModel ("0.021", 95)
														};        								
        /// <summary>
        /// Coarse filters use only positions 0 to 50, so a QIndex above 50 matches no item here.
        /// </summary>
        private ObservableCollection<QMenuItemViewModel> _aryCoarseQMenu = new ObservableCollection<QMenuItemViewModel>  { 
															new QMenuItemViewModel ("0.500",0), 	new QMenuItemViewModel ("0.506",1), 
															new QMenuItemViewModel ("0.5097",2), 	new QMenuItemViewModel ("0.5103",3), 
															new QMenuItemViewModel ("0.518",4), 	new QMenuItemViewModel ("0.521",5), 
															new QMenuItemViewModel ("0.532",6), 	new QMenuItemViewModel ("0.541",7), 
															new QMenuItemViewModel ("0.555",8), 	new QMenuItemViewModel ("0.560",9), 
															new QMenuItemViewModel ("0.564",10),	new QMenuItemViewModel ("0.577",11), 
															new QMenuItemViewModel ("0.601",12), 	new QMenuItemViewModel ("0.611",13), 
															new QMenuItemViewModel ("0.618",14), 	new QMenuItemViewModel ("0.661",15), 
															new QMenuItemViewModel ("0.691",16), 	new QMenuItemViewModel ("0.707",17), 
															new QMenuItemViewModel ("0.711",18), 	new QMenuItemViewModel ("0.802",19), 
															new QMenuItemViewModel ("0.806",20), 	new QMenuItemViewModel ("0.900",21), 
															new QMenuItemViewModel ("0.917",22), 	new QMenuItemViewModel ("1.000",23), 
															new QMenuItemViewModel ("1.023",24), 	new QMenuItemViewModel ("1.126",25), 
															new QMenuItemViewModel ("1.226",26), 	new QMenuItemViewModel ("1.274",27),
															new QMenuItemViewModel ("1.307",28), 	new QMenuItemViewModel ("1.325",29), 
															new QMenuItemViewModel ("1.432",30), 	new QMenuItemViewModel ("1.450",31), 
															new QMenuItemViewModel ("1.505",32), 	new QMenuItemViewModel ("1.559",33),
															new QMenuItemViewModel ("1.606",34), 	new QMenuItemViewModel ("1.607",35), 
															new QMenuItemViewModel ("1.618",36), 	new QMenuItemViewModel ("1.687",37), 
															new QMenuItemViewModel ("1.692",38), 	new QMenuItemViewModel ("1.719",39), 
															new QMenuItemViewModel ("1.758",40), 	new QMenuItemViewModel ("1.781",41),
															new QMenuItemViewModel ("1.825",42), 	new QMenuItemViewModel ("1.835",43), 
															new QMenuItemViewModel ("1.908",44), 	new QMenuItemViewModel ("1.932",45), 
															new QMenuItemViewModel ("1.956",46), 	new QMenuItemViewModel ("2.053",47),
															new QMenuItemViewModel ("2.192",48), 	new QMenuItemViewModel ("2.247",49),
															new QMenuItemViewModel ("2.563",50)
																};
		/// <summary>
		/// A new collection is not built on each read. The same list objects come back, so their
		/// checks and commands persist between reads.
		/// </summary>
		public ObservableCollection<QMenuItemViewModel> ItemViewModels
		{
			// Nothing is cached here. Filter kind and display mode are re-read on every access, so
			// a mode change in AppSettings takes effect on the next read.
			get
			{
				// QFが選択可能タイプかどうかチェック
				if( EQDataConst.IsSelectableQ( EQDataObj.FilterKind ) == false ){
					// Both the constructor and RefreshCheck test for this null before they touch a
					// list.
					return null;
				}
				// QFが選択可能タイプならメニューを返す
				switch( EQDataObj.FilterKind )
				{
					// These three kinds all use the 96-entry fine lists, indexed 0 to 95.
					case FILTERKIND.PEQ:		//：細かい方のＱ
					case FILTERKIND.APF:
					case FILTERKIND.Notch:
						// 詳細なQ候補の場合はModeによって値メニューを切り替え
						switch(( QDispMode )( AppSettings.GetInstance().QDispMode ))
						{
						// The display mode only picks which text to show; all three fine lists
						// share the same indexes, so QIndex stays valid when the mode is switched.
						case QDispMode.QValueDecimal:
							// Index 48 reads 1.414 here. The same index reads 1 in the fraction
							// list and 1.000 in the decimal bandwidth list.
							return _FineQMenuList;
						case QDispMode.OctBandFraction:
							// Entries are fractions of twelfths, twenty-fourths or forty-eighths,
							// for example index 1 is 47/12 and index 95 is 1/48.
							return _FineOctBandMenuList;
						case QDispMode.OctBandDecimal:
							// Index 72 appears as 0.500 here and as 1/2 in the fraction list.
							return _FineOctBand2MenuList;
						}
						// Stops LC, BPF and BEF from reaching the coarse cases when no mode
						// matched.
						break;
					// These two kinds use the shorter coarse list and ignore the display mode.
					case FILTERKIND.LPF12:
					case FILTERKIND.HPF12:
						// The coarse list has 51 entries, index 0 at 0.500 up to index 50 at
						// 2.563.
						return _aryCoarseQMenu;
				}
				// メニューを出さない対象はここに来る
				return null;
			}
		}

		
        /// <summary>
        /// Created on first read of QMenuSelectCmd and then reused, so every item ends up holding
        /// the same command object.
        /// </summary>
        private ICommand _QMenuSelectCommand;
		// メニューアイテム選択コマンド
        public ICommand QMenuSelectCmd
        {
            get
            {
            	// The constructor is the first reader, so the command exists from then on.
            	if( _QMenuSelectCommand == null )
            	{
					// The class implements IPopupMenuViewModel, so this cast gives the object
					// itself, never null.
					_QMenuSelectCommand = new PopupMenuSelectCommand( this as IPopupMenuViewModel );
            	}
            	return _QMenuSelectCommand;
            }
        }

		/// <summary>
		/// プロパティ変更イベント
		/// </summary>
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{	
			// Exceptions here are logged and not rethrown, so a failure in refreshing the menu
			// does not reach whatever raised the data change.
			try{
				// The base handling runs first, before the header and the checks are updated.
				base.DataModel_NotifyPropertyChanged( sender, e );
				// Only a QIndex change moves the check mark and the header text. Other changes
				// leave the menu as it is.
				if( e.PropertyName == "QIndex" )
				{
					// HeaderText is re-read from GetQText, so the header and the checked item show
					// the same QIndex.
					OnPropertyChanged("HeaderText");
					// チェックマークのオン・オフを切り替える
					RefreshCheck();
				}
			}
			catch( Exception ex )
			{
				// Errors from the base handler, the header notification or RefreshCheck all end up
				// here.
				LoggingHelper.ErrorLog( ex );
			}
		}
		
		/// <summary>
		/// The value is not range-checked here. Any int goes into QIndex, and RefreshCheck then
		/// checks the item with that Index, if there is one.
		/// </summary>
		public void SetIndex( int nIndex )
		{
			// Setting QIndex raises the change that RefreshCheck follows, so selection and the
			// check mark stay in step.
			EQDataObj.QIndex = nIndex;
		}
		
		/// <summary>
		/// Decides whether the menu may open at all: all three conditions must hold, and a missing
		/// data object gives false before any field is read.
		/// </summary>
		public bool CanSelectMenu()
		{
			// 無効な状態でマウスの右ボタンを押してもコンテクストメニューを表示しないようにする
			if( EQDataObj != null &&
				EQDataObj.IsEnableEdit == true && 
				EQDataConst.IsSelectableQ( EQDataObj.FilterKind ) == true ){
				// Editing is enabled and the filter kind offers a Q choice.
				return true;
			}
			// Covers a missing data object, disabled editing or a filter kind without Q choices.
			return false;
		}
		
		/// <summary>
		/// Only the list that ItemViewModels returns at call time is updated. The other lists keep
		/// the check states they last had.
		/// </summary>
		void RefreshCheck()
		{
			// メニューを出さない場合は何もしない
			if( ItemViewModels == null ){
				// With no list there is nothing to mark, and QIndex is not read.
				return;
			}
			// 設定値と同じ値をチェックする
			foreach( QMenuItemViewModel mvm in ItemViewModels )
			{
				// Matching is by Index, not by position in the list, so exactly the item whose
				// Index equals QIndex is checked. An out-of-range QIndex leaves every item
				// unchecked.
				if( mvm.Index == EQDataObj.QIndex ){
					// For example, with QIndex 17 and the coarse list, the item 0.707 is the only
					// one checked.
					mvm.IsChecked = true;
				}else{
					// Every other item is cleared explicitly, so a mark left from the previous
					// QIndex does not stay.
					mvm.IsChecked = false;
				}
			}
		}
	}
	
}
