/*
 * Gives display labels for system log events: each of the six listed values gets fixed spaced
 * text, and any other value falls back to its enum name.
 */
using System;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Data
{
    public static class LogSystemEventEnumExtension
    {

        public static String ToStringExt(this LogSystemEvent e)
        {
            switch(e)
            {
                case LogSystemEvent.System_Startup          : return "System Startup"               ;
                case LogSystemEvent.System_Reset            : return "System Reset"                 ;
                case LogSystemEvent.PC_Connected            : return "PC Connected"                 ;
                case LogSystemEvent.PC_Disconnected         : return "PC Disconnected"              ;
                case LogSystemEvent.LOCAL_ON                : return "LOCAL ON"                     ;
                case LogSystemEvent.LOCAL_OFF               : return "LOCAL OFF"                    ;
                // A member without a case here shows its raw identifier.
                default: return e.ToString();
            }
        
        }
    }

}
