/*
 * Static data is written to a stream, read back with a file version, and can reset itself.
 */
namespace MELDARIA.A5000.Data
{
    using System;
    using System.IO;

    public interface IStaticData 
    {
        void Read(Stream ms, UInt32 nFileVersion);
        void Write(Stream ms);
        void InitializeData();
    }
}
