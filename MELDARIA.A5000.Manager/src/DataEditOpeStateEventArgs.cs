/*
 * Event-argument types that carry notifications from the connection managers to their listeners.
 * Each one holds the DataStatusManager or DataEditManager instance that raised the notification.
 * Most also hold a ResultCode and the box, static kind, preset or channel the notification
 * concerns. All values are set once in the constructor and are read-only to consumers through
 * private setters.
 */
using System;

using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.Manager
{
    public class NotifyDataStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Listeners can reach the raising status connection through DataStatusState to query or
        /// act on it.
        /// </summary>
        public NotifyDataStatusEventArgs(DataStatusManager state)
        {
            this.DataStatusState = state;
        }
        ~NotifyDataStatusEventArgs()
        { }

        public DataStatusManager DataStatusState { get; private set; }
    }

    public class NotifyDataEditEventArgs : EventArgs
    {
        public NotifyDataEditEventArgs(DataEditManager state)
        {
            this.DataEditState = state;
        }
        ~NotifyDataEditEventArgs()
        { }

        public DataEditManager DataEditState { get; private set; }
    }

    public class NotifyTransactionEventArgs : EventArgs
    {
        /// <summary>
        /// ResultCode is passed through as given; its meaning is fixed by whoever raises the event.
        /// </summary>
        public NotifyTransactionEventArgs(DataEditManager state, int result)
        {
            this.DataEditState = state;
            this.ResultCode = result;
        }
        ~NotifyTransactionEventArgs()
        { }

        public DataEditManager DataEditState { get; private set; }
        public int ResultCode { get; private set; }
    }

    public class NotifyControlEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which box a control-level operation touched, together with the edit manager
        /// and its result code.
        /// </summary>
        public NotifyControlEventArgs(DataEditManager state, int result, BOXNO box_no)
        {
            this.DataEditState = state;
            this.ResultCode = result;
            this.BoxNo = box_no;
        }

        public DataEditManager DataEditState { get; private set; }
        public int ResultCode { get; private set; }
        public BOXNO BoxNo { get; private set; }
    }

    public class NotifyStaticEventArgs : EventArgs
    {
        public NotifyStaticEventArgs(DataEditManager state, int result, StaticKindENUM static_Kind)
        {
            this.DataEditState = state;
            this.ResultCode = result;
            this.StaticKind = static_Kind;
        }

        public DataEditManager DataEditState { get; private set; }
        public int ResultCode { get; private set; }
        public StaticKindENUM StaticKind { get; private set; }
    }

    public class NotifyPresetEventArgs : EventArgs
    {
        /// <summary>
        /// No is the preset number as a single byte, so it spans 0 to 255.
        /// </summary>
        public NotifyPresetEventArgs(DataEditManager state, int result, byte no)
        {
            this.DataEditState = state;
            this.ResultCode = result;
            this.No = no;
        }

        public DataEditManager DataEditState { get; private set; }
        public int ResultCode { get; private set; }
        public byte No { get; private set; }
    }

    public class NotifyChannelEventArgs : EventArgs
    {
        /// <summary>
        /// The area argument comes before the number in the parameter list, but the properties are
        /// assigned in the opposite order. Callers must pass ch_area first.
        /// </summary>
        public NotifyChannelEventArgs(DataEditManager state, int result, byte ch_area, byte ch_no)
        {
            this.DataEditState = state;
            this.ResultCode = result;
            this.No = ch_no;
            this.Area = ch_area;
        }

        public DataEditManager DataEditState { get; private set; }
        public int ResultCode { get; private set; }
        public byte Area { get; private set; }
        public byte No { get; private set; }
    }

    public class NotifyProgressStateEventArgs : EventArgs
    {
        /// <summary>
        /// Percent is stored unchecked, so any int, including values outside 0 to 100, reaches
        /// listeners unchanged.
        /// </summary>
        public NotifyProgressStateEventArgs(DataEditManager state, int nPercent)
        {
            this.DataEditState = state;
            this.Percent = nPercent;
        }

        public DataEditManager DataEditState { get; private set; }
        public int Percent { get; private set; }
    }
}
