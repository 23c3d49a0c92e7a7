/*
 * Serializable name data that also carries the channel it names, fixed when the object is
 * constructed.
 */
using System;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// チャンネル名称データ
    /// </summary>
    [Serializable()]
    public class ChNameDataObj : NameDataObj
    {
        public ChNameDataObj(ChannelInfo nChInfo)
        {
            this.ChInfo = nChInfo;
        }

        public ChannelInfo ChInfo { get; private set; }
    }
}
