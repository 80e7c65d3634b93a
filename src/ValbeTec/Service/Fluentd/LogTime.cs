using System;

namespace ValbeTec.Service.Fluentd
{
    /// <summary>
    /// Fluentd times count from the Unix epoch.
    /// </summary>
    public static class LogTime
    {
        public static readonly long EpocTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
    }
}
