namespace MELDARIA.A5000.Data
{
	/// <summary>
	/// AREA is 1-based (1 to 17) for both timestamps and counters.
	/// The timestamp and counter are kept separately for each area.
	/// </summary>
	public interface IStaticTimeStamp
	{
		void SetTimeStamp(long data, int AREA);
		long GetTimeStamp(int AREA);
		void SetAllTimeStamp(long data);

		uint GetCounter(int AREA);
		void SetCounter(int AREA, uint counter);
	}
}
