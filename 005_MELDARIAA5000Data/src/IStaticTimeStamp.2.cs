namespace MELDARIA.A5000.Data
{
    public interface IStaticTimeStamp
    {
        /// <summary>
        /// The timestamp and counter are kept separately for each area.
        /// </summary>
        void SetTimeStamp(long data, int AREA);
        long GetTimeStamp(int AREA);
        uint GetCounter(int AREA);
    }
}
