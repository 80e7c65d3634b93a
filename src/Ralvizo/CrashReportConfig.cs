/*
 * Overrides the crash-report default config only to supply a fixed app ID.
 */
using UnityEngine;

namespace Ralvizo
{   
    public class CrashReportConfig : Lorroren.CrashReport.CrashReportConfigDefault
    {   
        public override string GetAppId()
        {
            string appId = "YOUR_CRASH_REPORT_APP_ID";
            return appId;
        }

    }

}
