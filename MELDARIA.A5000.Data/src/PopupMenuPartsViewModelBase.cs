using System.Collections.ObjectModel;
using System.Windows.Input;
using MELDARIA.MVVMHelper;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// ポップアップメニュー用のViewModelの基底ページ
	/// </summary>
	/// <remarks>
	/// PCモデル
	/// DataViewModelBase
	/// </remarks>
	public abstract class PopupMenuPartsViewModelBase : DataViewModelBase
	{
		#region コンストラクタ
		/// <summary>
		/// objData is handed unchanged to DataViewModelBase.
		/// </summary>
		public PopupMenuPartsViewModelBase(DataModelBase objData) : base(objData) { }
		#endregion //コンストラクタ

		#region プロピティ
		/// <summary>
		/// ItemViewModel
		/// </summary>
		private ObservableCollection<MenuItemViewModel> _ItemViewModels = new ObservableCollection<MenuItemViewModel>();
		/// <summary>
		/// コレクションを取得する
		/// </summary>
		public ObservableCollection<MenuItemViewModel> ItemViewModels
		{
			get { return _ItemViewModels; }
			set
			{
				// Replacing the collection raises a change notification; changes inside it are
				// reported by the ObservableCollection itself.
				_ItemViewModels = value;
				this.OnPropertyChanged("ItemViewModels");
			}
		}

		/// <summary>
		/// MenuCommand
		/// </summary>
		private ICommand _MenuItemCommand;
		public ICommand MenuItemCommand
		{
			get
			{
				// Created lazily on first binding, and the same instance is returned from then on.
				if (_MenuItemCommand == null)
				{
					//コマンド生成
					_MenuItemCommand = new ComposableCommand(MenuItemCommandExecute, MenuItemCommandCanExecute);
				}
				return _MenuItemCommand;
			}
		}
		#endregion //プロピティ

		/// <summary>
		/// ヘッダーテキスト
		/// </summary>
		public abstract string HeaderText { get; }

		#region ICommand Methods

		/// <summary>
		/// メニュー項目の実行アクション
		/// </summary>
		/// <param name="param"></param>
		public abstract void MenuItemCommandExecute(object param);

		/// <summary>
		/// アクション可否
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public abstract bool MenuItemCommandCanExecute(object parameter);
		#endregion

	}
}
