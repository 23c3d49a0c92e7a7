/*
 * Holds the live mute status of one input, decoded from received status bytes, and raises property
 * change notices so bound views update. ResetStatusData clears both flags the same way.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
	public class MuteStatusObj : DataModelBase, IDynamicData
	{
		#region Fields

		private bool _IsTriggerActive;
		private bool _IsWorking;

		#endregion

		#region Property

		public int InputChannel
		{
			get;
			private set;
		}

		/// <summary>
		/// One-based number for display: channel 0 is input 1.
		/// </summary>
		public int InputNo
		{
			get
			{
				return this.InputChannel + 1;
			}
		}

		public bool IsTriggerActive
		{
			get
			{
				return _IsTriggerActive;
			}
			private set
			{
				_IsTriggerActive = value;
				this.OnNotifyPropertyChanged("IsTriggerActive");
			}
		}

		public bool IsWorking
		{
			get
			{
				return _IsWorking;
			}
		}

		#endregion

		#region Constructor

		public MuteStatusObj(int nInputChannel)
		{
			try
			{
				this.InputChannel = nInputChannel;
			}
			catch (System.Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Byte 2 is the trigger flag and byte 3 the working flag, with any non-zero value meaning
		/// true; arrays under 4 bytes throw. IsWorking has no setter, so its change notice is
		/// raised here by hand.
		/// </summary>
		public void ApplyStatusData(byte[] aryData)
		{
			this.IsTriggerActive = Convert.ToBoolean(aryData[2]);
			_IsWorking = Convert.ToBoolean(aryData[3]);

			this.OnNotifyPropertyChanged("IsWorking");
		}

		public void ResetStatusData()
		{
			this.IsTriggerActive = false;
			_IsWorking = false;

			this.OnNotifyPropertyChanged("IsWorking");
		}

		#endregion
	}
}
