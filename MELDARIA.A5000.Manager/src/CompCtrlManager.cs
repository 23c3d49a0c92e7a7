/*
 * Connects one channel's CompDataObj to the view layer. The constructor attaches the data object
 * to that channel's runtime status object, and three properties create their view models on first
 * read and then reuse them. NotifyFirmUpdateEventArgs carries a FirmUpdateManager to event
 * handlers.
 */
using System;
using GHelper = MELDARIA.WPFHelper.LoggingHelper;

namespace MELDARIA.A5000.Manager
{
	public class NotifyFirmUpdateEventArgs : EventArgs
	{
		public NotifyFirmUpdateEventArgs(FirmUpdateManager state)
		{
			DataTransferState = state;
		}

		public FirmUpdateManager DataTransferState { get; private set; }
	}//end of class NotifyFirmUpdateEventArgs


	public class CompCtrlManager : SignalProcessingViewManagerBase
	{

		#region Constructor

		public CompCtrlManager(MELDARIA.A5000.Data.CompDataObj objData)
			: base(objData)
		{
			try
			{
				// The status object is looked up by the box entity's channel number; if none
				// exists for that channel, the attach step is skipped without error.
				Data.CompRDStatusObj statusObj = Data.DataDynamic.Instance.GetCompRDStatusObj(_objData.BoxEntity.ChInfo.ChNo);
				if (statusObj != null)
				{
					statusObj.AttachCompDataObj(_objData as Data.CompDataObj);
				}
			}
			catch (Exception ex)
			{
				GHelper.ErrorLog(ex);
				// The error is logged first, then passed on, so construction fails.
				throw ex;
			}
		}
				#endregion end of Constructor



		#region Method
		/// <summary>
		/// For BoxView
		/// </summary>
		#region BoxViewModel
		public override A5000.Data.IBoxViewModel BoxViewModel
		{
			get
			{
				// The view model is built on first access and the cached instance is returned
				// afterwards.
				if (_BoxViewModel == null)
				{
					_BoxViewModel = new MELDARIA.A5000.CompCtrl.CompBoxViewModel(_objData as MELDARIA.A5000.Data.CompDataObj);
				}
				return _BoxViewModel;
			}
		}
		#endregion



		#region SubViewModel
		public override A5000.Data.ISubViewModel SubViewModel
		{
			get
			{
				if (_SubViewModel == null)
				{
					_SubViewModel = new MELDARIA.A5000.CompCtrl.CompLevelerViewModel(_objData as A5000.Data.CompDataObj);
				}
				return _SubViewModel;
			}
		}
		#endregion //SubViewModel



		#region ContentsViewModel
		public override A5000.Data.IContentsViewModel ContentsViewModel
		{
			get
			{
				if (_ContentsViewModel == null)
				{
					// This is a separate CompLevelerViewModel instance from the one SubViewModel
					// returns, so the two properties never share one object.
					_ContentsViewModel = new MELDARIA.A5000.CompCtrl.CompLevelerViewModel(_objData as A5000.Data.CompDataObj);
				}
				return _ContentsViewModel;
			}
		}
		#endregion

		#endregion //Method

	}//end of class CompCtrlManager
}
