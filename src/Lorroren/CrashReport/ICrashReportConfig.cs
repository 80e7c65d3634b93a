/*
 * Crash-report settings: a user id that can be read and set, an app id and a maximum log count.
 */
namespace Lorroren.CrashReport {
    public interface ICrashReportConfig {
        string GetUserId();
        void SetUserId(string id);
        string GetAppId();
        int GetMaxLogCount();
    }
}
