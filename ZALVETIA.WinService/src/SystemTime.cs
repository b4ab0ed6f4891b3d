using System;

namespace ZALVETIA.WinService
{
    /// <summary>
    /// The clock that the service and the tasks read; a test may replace it.
    /// </summary>
    public static class SystemTime
    {
        public static Func<DateTime> Now = () => DateTime.Now;
    }
}
