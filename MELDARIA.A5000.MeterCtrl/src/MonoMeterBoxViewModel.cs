/*
 * View model for a meter box that fetches the level-status object for the box's channel once, at
 * construction, and exposes it through DataObj under the fixed view name "MonoMeter".
 */
namespace MELDARIA.A5000.MeterCtrl
{
	using System;
	using MELDARIA.A5000.Data;
	using MELDARIA.WPFHelper;

	public class MonoMeterBoxViewModel : MeterBoxViewModelBase
	{
		public LevelStatusObj _DataObj;

		public MonoMeterBoxViewModel(BoxEntity entBox) : base(entBox)
		{
			try
			{
				this._DataObj = DataDynamic.Instance.GetLevelStatusObj(entBox.ChInfo);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				// A failed lookup is logged and rethrown, so no instance exists without its data
				// object.
				throw ex;
			}
		}

		public string ViewName
		{
			get
			{
				return "MonoMeter";
			}
		}

		public LevelStatusObj DataObj
		{
			get
			{
				return _DataObj;
			}
		}
	}

}
