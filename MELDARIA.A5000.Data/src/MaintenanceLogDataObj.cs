/*
 * Represents one maintenance log row, built either from a CSV row or from decoded device fields,
 * and exposes it to WPF bindings. Each setter raises change notification for its own property and
 * for the text property derived from it, so TimeText, EventText and ContentsText refresh when
 * Time, EventKind or Contents change. GetCSVRow writes fields in the order the CSV constructor
 * reads them. EventKind is written by name and parsed back by ParseLogEventKind, and Contents
 * travels as hex text.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{

    /// <summary>
    /// Maintenance LOG Row에서 컨텐츠 내용(바이너리 데이터)를 해석해서
    /// 문자열로 리턴해 주는 기능을 가진 클래스 입니다.
    /// </summary>
    public class MaintenanceLogDataObj : DataModelBase
    {
        /// <summary>
        /// LOG Time
        /// </summary>
        private UInt32 _Time;
        /// <summary>
        /// 이벤트 종류
        /// </summary>
        private LogEventKind _EventKind;
        /// <summary>
        /// LOG 컨텐츠(바이너리 형식)
        /// </summary>
        private Byte[] _Contents;
        /// <summary>
        /// 반복 횟수 
        /// </summary>
        private UInt32 _Counter;
        /// <summary>
        /// Device가 Log 받은 시간
        /// </summary>
        private String _StatusTimeText;

        /// <summary>
        /// CSV로 부터 MaintenanceLogCollection을 만들기 위해 사용한다.
        /// </summary>
        /// <param name="strRow"></param>
        public MaintenanceLogDataObj(String[] strRow)
        {
            try
            {
                // A row with fewer than four fields leaves every property at its default instead
                // of failing; the fifth field, the status time, is optional.
                if (strRow.Length < 4) return;                
                // A non-numeric or negative value makes Convert throw; the exception is logged and
                // rethrown, so no object is created.
                Time = Convert.ToUInt32(strRow[0]);                                                     // Time
                EventKind = ParseLogEventKind(strRow[1]);        // Event Kind
                // Contents are stored in the CSV as hex text, the same form GetCSVRow writes with
                // ToHexString.
                Contents = MELDARIANetworkHelper.FromHexString(strRow[2]);                                       // Contents
                Counter = Convert.ToUInt32(strRow[3]);                                                  // Counter

                if (strRow.Length > 4)
                    StatusTimeText = strRow[4];
                else
                    StatusTimeText = String.Empty;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public MaintenanceLogDataObj(UInt32 unTime, Byte byteKind, Byte[] byteContents, UInt32 unCounter, String strStatusTimeText)
        {
            try
            {
                Time = unTime;                                                      // Time
                // The byte is cast without a range check, so a value matching no named
                // LogEventKind is kept as is, and EventText then returns an empty string.
                EventKind = (LogEventKind)byteKind;                                 // Event Kind
                Contents = byteContents;                                            // Contents
                Counter = unCounter;                                                // Counter
                StatusTimeText = strStatusTimeText;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }



        #region [ Properties Definition ]

        public UInt32 Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                this.OnNotifyPropertyChanged("Time");
                this.OnNotifyPropertyChanged("TimeText");
            }
        }

        public String TimeText
        {
            // Time counts seconds, so 3725 shows as 01:02:05 and 90000 as 1.01:00:00.
            get { return TimeSpan.FromSeconds(Time).ToString(); }
        }

        public LogEventKind EventKind
        {
            get { return _EventKind; }
            set
            {
                _EventKind = value;
                this.OnNotifyPropertyChanged("EventKind");
                this.OnNotifyPropertyChanged("EventText");
            }
        }

        public String EventText
        {
            get
            {
                String str = String.Empty;
                // A kind without a case, such as None, gives an empty string.
                switch (EventKind)
                {
                    case LogEventKind.FrontPanelOperation: str = Resources.MEINTENANCE_EVENT_FRONTPANEL; break;
                    case LogEventKind.ContactInput: str = Resources.MEINTENANCE_EVENT_CONTACTIN; break;
                    case LogEventKind.ZMOperation: str = Resources.MEINTENANCE_EVENT_ZMOPERATION; break;
                    case LogEventKind.ExtControlProtocol: str = Resources.MEINTENANCE_EVENT_EXTCTRLPROTOCOL; break;
                    case LogEventKind.ExtControlCommand: str = Resources.MEINTENANCE_EVENT_EXTCTRLCOMMAND; break;
                    case LogEventKind.AutomuteWorking: str = Resources.MEINTENANCE_EVENT_AUTOMUTE; break;
                    case LogEventKind.System: str = Resources.MEINTENANCE_EVENT_SYSTEM; break;
                }

                return str;
            }
        }

        public Byte[] Contents
        {
            get { return _Contents; }
            set
            {
                _Contents = value;
                this.OnNotifyPropertyChanged("Contents");
                this.OnNotifyPropertyChanged("ContentsText");
            }
        }

        public String ContentsText
        {
            // Recomputed on every read from the current kind and bytes, because how the bytes are
            // interpreted depends on the event kind.
            get { return MaintenanceLogContentsParser.Parsing(this.EventKind, Contents); }
        }

        public UInt32 Counter
        {
            get { return _Counter; }
            set
            {
                _Counter = value;
                this.OnNotifyPropertyChanged("Counter");
            }
        }

        public String StatusTimeText
        {
            get { return _StatusTimeText; }
            set
            {
                _StatusTimeText = value;
                this.OnNotifyPropertyChanged("StatusTimeText");
            }
        }

        #endregion [ Properties Definition ]

        #region [ Public Methods ]

        /// <summary>
        /// CSV 생성을 위한 CSV Row 문자열을 리턴한다.
        /// </summary>
        public String GetCSVRow()
        {
            String strContents = MELDARIANetworkHelper.ToHexString(Contents);
            // Fields are joined without quoting in the order Time, EventKind name, hex contents,
            // Counter and status time, which matches the indices the CSV constructor reads.
            return String.Format("{0},{1},{2},{3},{4}",
                Time, EventKind, strContents, Counter, StatusTimeText);
        }

        /// <summary>
        /// 문자열로 저장되어있는 EventKind를 enum으로 리턴한다.
        /// </summary>
        private static LogEventKind ParseLogEventKind(String strEvent)
        {
            // Compares the text with each kind's enum name as written by GetCSVRow; the match is
            // exact and case-sensitive, and any other text gives LogEventKind.None.
            if (strEvent == LogEventKind.FrontPanelOperation.ToString()) return LogEventKind.FrontPanelOperation;
            else if (strEvent == LogEventKind.ContactInput.ToString()) return LogEventKind.ContactInput;
            else if (strEvent == LogEventKind.ZMOperation.ToString()) return LogEventKind.ZMOperation;
            else if (strEvent == LogEventKind.ExtControlProtocol.ToString()) return LogEventKind.ExtControlProtocol;
            else if (strEvent == LogEventKind.ExtControlCommand.ToString()) return LogEventKind.ExtControlCommand;
            else if (strEvent == LogEventKind.AutomuteWorking.ToString()) return LogEventKind.AutomuteWorking;
            else if (strEvent == LogEventKind.System.ToString()) return LogEventKind.System;

            return LogEventKind.None;
        }
        #endregion [ Public Methods ]

    }
}
