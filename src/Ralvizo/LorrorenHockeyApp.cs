// Stand-in for the HockeyApp crash-report SDK wrapper (the SDK is not part of this tree):
// it only logs the crash-report settings it is started with.
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.CrashReport;

    public static class LorrorenHockeyApp
    {
        public static void Create()
        {
            var config = DefaultContainer.Resolve<ICrashReportConfig>();
            Debug.LogFormat("[HockeyApp] start appId={0} maxLogCount={1}", config.GetAppId(), config.GetMaxLogCount());
        }
    }
}
