using System;

namespace ZALVETIA.WinService
{
    /// <summary>
    /// What a task's run gives; a new Result is a success.
    /// </summary>
    public class Result
    {
        public ResultType Type { get; set; }
    }

    [Flags]
    public enum ResultType
    {
        Success = 0,
        Error = 2,
    }

    /// <summary>
    /// What a daily job does once its error retries are used up.
    /// </summary>
    public enum ErrorWayType
    {
        Continue,
        Stop,
    }
}
