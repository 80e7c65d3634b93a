namespace Lorroren.CrashReport
{
    // ICrashReportConfig の標準実装
    public class CrashReportConfigDefault : ICrashReportConfig
    {
        private string userId;

        /// <summary>
        /// The user id is kept in memory only; it is null until SetUserId is called.
        /// </summary>
        public virtual string GetUserId()
        {
            return userId;
        }

        public virtual void SetUserId(string id)
        {
            userId = id;
        }

        public virtual string GetAppId()
        {
            return "YOUR_APP_ID";
        }

        public virtual int GetMaxLogCount()
        {
            return 100;
        }
    }
}
