/*
 * Tracks the manual mute contact status as one ContactTerminalStatusObj created in the
 * constructor. ApplyStatusData copies the first received byte into its ContactStatus,
 * ResetStatusData sets it back to the OFF value, and GetManualMuteStatusObj returns the held
 * object. A constructor failure is logged and rethrown.
 */
using System;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Net.NetworkInformation;


using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	public class ContactStatusObj : IDynamicData
	{
		#region Constructor(s)

		public ContactStatusObj()
		{
			try
			{
				// 外部通信
				_ManualMuteStatusObj = new ContactTerminalStatusObj(false, 1);
			}
			catch (System.Exception ex)
			{
				MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
				throw (ex);
			}
		}

		#endregion
				
		/// <summary>
		/// マニュアルミュートの値を取得する
		/// </summary>
		/// <returns></returns>
		public ContactTerminalStatusObj GetManualMuteStatusObj()
		{
			return (_ManualMuteStatusObj);
		}

		private ContactTerminalStatusObj _ManualMuteStatusObj;	// マニュアルミュートの状態

		#region IDynamicData メンバ

		/// <summary>
		/// Uses only aryData[0]; a null or empty array throws before anything changes.
		/// </summary>
		public void ApplyStatusData(byte[] aryData)
		{
			// 外部通信
			_ManualMuteStatusObj.ContactStatus = aryData[0];
		}

		public void ResetStatusData()
		{
			// 外部通信
			_ManualMuteStatusObj.ContactStatus = (byte)ManualMuteStatusInfoKind.OFF;
		}

		#endregion
	}
}
