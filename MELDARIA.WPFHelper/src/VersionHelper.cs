using System;
using System.Diagnostics;
using System.Reflection;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Version of the running application.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>File version of the application's executable</summary>
        public static FileVersionInfo GetFileVersion()
        {
            return FileVersionInfo.GetVersionInfo(ProfileHelper.GetAppPath());
        }
    }
}
