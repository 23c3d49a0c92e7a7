/*
 * Declares two event-args types for real-time logging inside the application. One carries a
 * request to turn real-time log retrieval on or off, and the other carries the updated
 * MaintenanceLogDataObj. Each sets its value once in the constructor.
 */
using System;
using System.Windows;



namespace MELDARIA.A5000.Data
{
	#region アプリケーション内イベント

	/// <summary>
	/// リアルタイムログ取得要求が変更された際に通知されるイベント
	/// </summary>
	public class NotifyRealTimeLogDataRequestEventArgs : System.EventArgs
	{
		public NotifyRealTimeLogDataRequestEventArgs(Boolean bOn)
		{
			this.IsOn = bOn;
		}

		/// <summary>
		/// ON:true OFF:false
		/// </summary>
		public Boolean IsOn { get; private set; }
	}

	/// <summary>
	/// リアルタイムログのデータが更新された場合に発生するイベント
	/// </summary>
	public class NotifyRealTimeLogDataUpdatedEventArgs : System.EventArgs
	{
		public NotifyRealTimeLogDataUpdatedEventArgs(MaintenanceLogDataObj objLogData)
		{
			this.DataObj = objLogData;
		}

		/// <summary>
		/// ログデータ
		/// </summary>
		public MaintenanceLogDataObj DataObj { get; private set; }
	}

	#endregion
}
