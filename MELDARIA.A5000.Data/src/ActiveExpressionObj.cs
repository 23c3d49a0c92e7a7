/*
 * Tracks whether one box, or for a non-box entry its whole channel, is the currently highlighted
 * target, and exposes that as the bindable IsActive flag. The constructor hooks its own handler
 * onto the public _NotifyTargetBoxChangedEventHandler delegate, so whoever invokes that delegate
 * with the previous and new boxes drives IsActive. ChangeBoxSelect works the other way: it raises
 * NotifyBoxSelectEvent, and only for real boxes.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// アクティブボックスが表示状態かどうかを、閲覧しているチャンネル情報と紐づける能力
	/// </summary>
	/// <remarks>
	/// PCモデル
	/// DataModelBase
	/// </remarks>
	public class ActiveExpressionObj : DataModelBase
	{
		#region Event
		/// <summary>
		/// ボックスを選択したことを通知するイベント
		/// </summary>
		public event EventHandler<NotifyBoxSelectedEventArgs> NotifyBoxSelectEvent;
		#endregion //Event

		#region コンストラクタ
		public ActiveExpressionObj(BoxEntity entBox)
		{
			this.BoxEntity = entBox;

			// This is where the handler is attached; IsActive changes only when code holding this
			// object invokes the delegate.
			this._NotifyTargetBoxChangedEventHandler += TargetBoxManager_NotifyTargetBoxChangedEvent;
		}
		#endregion //コンストラクタ
		#region プロピティ定義
		/// <summary>
		/// ボックス情報
		/// </summary>
		public BoxEntity BoxEntity { get; private set; }
		/// <summary>
		/// Channel情報
		/// </summary>
		public ChannelInfo ChInfo
		{
			get { return this.BoxEntity.ChInfo; }
		}

		/// <summary>
		/// ボックスかどうか
		/// </summary>
		public bool IsBox
		{
			get
			{
				if (this.BoxEntity.BoxType != BoxType.NONE)
				{
					return true;
				}
				return false;
			}
		}


		bool _IsActive;
		/// <summary>
		/// アクティブ紐づけが可能か 
		/// </summary>
		public bool IsActive
		{
			get { return _IsActive; }
			set
			{
				_IsActive = value;
				this.OnNotifyPropertyChanged("IsActive");
			}
		}
		#endregion //プロピティ定義
		/// <summary>
		/// 対象Boxが変更された
		/// </summary>
		public EventHandler<NotifyTargetBoxChangedEventArgs> _NotifyTargetBoxChangedEventHandler;
		private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
		{
			try
			{
				BoxEntity entNewBox = e.ActiveBox;
				BoxEntity entPreBox = e.PreBox;
				//Boxに対し
				if (this.IsBox)
				{
					//ボックスごとにハイライトを判断
					if (this.BoxEntity.IsSameBoxParam(e.PreBox))
					{
						this.IsActive = false;
					}
					if (this.BoxEntity.IsSameBoxParam(e.ActiveBox))
					{
						this.IsActive = true;
					}
				}
				else
				{
					//Boxに存在しない場合
					if (entNewBox.IsMeter)
					{
						//比較対象がメーターの場合は、IsActive値は更新しない。
						return;
					}
					//チャンネルごとにハイライトを判断
					if (this.ChInfo == e.PreBox.ChInfo)
					{
						this.IsActive = false;
					}
					if (this.ChInfo == e.ActiveBox.ChInfo)
					{
						this.IsActive = true;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception raised while comparing is logged and swallowed, so the invoker of
				// the delegate carries on.
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// ボックスをカーソルが通過したことを通知
		/// </summary>
		/// <remarks>各ViewModelから起動される</remarks>
		/// <remarks>TargetBoxManagerのメソッドではない！</remarks>
		public void ChangeBoxSelect(bool bOpenView)
		{
			//プレビュー用なので、属性値を変えることはできない
			if (this.IsBox)
			{
				if (this.NotifyBoxSelectEvent != null)
				{
					this.NotifyBoxSelectEvent(this, new NotifyBoxSelectedEventArgs(this.BoxEntity, bOpenView));
				}
			}
		}

	}
}
