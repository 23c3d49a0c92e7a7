using System;
using System.Windows.Input;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// コマンドの何かしらの値の確定を待つためのコマンド。
	/// 普通のRelayCommandではメソッドとしてCanExecuteをオーバーライドして
	/// コマンドの制御を行ったが、表示バインディングが正しく反映されないなど、
	/// 何かしらの値の影響で実行可否を判断したい場合にはこのコマンドを使用する。
	/// </summary>
	/// <remarks>
	/// PCモデル
	/// System.Windows.Input.ICommand 
	/// </remarks>
	public class ComposableCommand : ICommand
	{
		#region フィールド
		/// <summary>
		/// 処理の実行可否判定を行うメソッド
		/// </summary>
		readonly Predicate<object> _canExecute;
		/// <summary>
		/// 実行する処理
		/// </summary>
		readonly Action<object> _execute;
		#endregion //フィールド

		#region ICommandの実装
		/// <summary>
		/// 実行可否判定に影響する値に変更があったときに発生するイベント
		/// </summary>
		public event EventHandler CanExecuteChanged;
		#endregion //ICommandの実装

		#region コンストラクタ

		/// <summary>
		/// 処理を実行するには ComposableCommand クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="execute">実行するメソッド。</param>
		public ComposableCommand(Action<object> execute)
			: this(execute, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComposableCommand"/> class.
		/// </summary>
		/// <param name="execute">実行するメソッド。</param>
		/// <param name="canExecute">処理の実行可否判定を行うメソッド。</param>
		public ComposableCommand(Action<object> execute, Predicate<object> canExecute)
		{
			// execute is not checked here; a null only fails later when Execute is called.
			this._execute = execute;
			this._canExecute = canExecute;
		}
		#endregion //コンストラクタ

		#region ICommand の実装

		/// <summary>
		/// このコマンドが現在の状態で実行できるか否かを示す値を取得します。
		/// </summary>
		/// <param name="parameter">コマンドによって使用されるデータ。 コマンドで、データが不要な場合は、このオブジェクトを null にすることができます。</param>
		/// <returns> このコマンドを実行できる場合は true。それ以外の場合は false。</returns>
		public bool CanExecute(object parameter)
		{
			// Without a predicate the command can always run.
			if (this._canExecute == null)
			{
				return true;
			}

			return this._canExecute(parameter);

		}

		/// <summary>
		/// 処理を実行する
		/// </summary>
		/// <param name="parameter">処理中に使用されるデータ。処理でデータを使用する必要がない場合は、このオブジェクトを null に設定可能</param>
		public void Execute(object parameter)
		{
			this._execute(parameter);
		}

		/// <summary>
		///  CanExecuteが変更された事を通知する。
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// WPF does not raise CanExecuteChanged for this command, so callers must call this
			// whenever a value affecting CanExecute changes.
			if (this.CanExecuteChanged != null)
			{
				this.CanExecuteChanged(this, EventArgs.Empty);
			}
		}

		#endregion //ICommandの実装
	}
}
