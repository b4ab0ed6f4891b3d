/*
 * Runs as a task provider that checks, on each Work call, whether the current system date is a
 * scheduled period date from the extend settings loaded once in the constructor, and logs when it
 * is. The same new Result is returned either way.
 */
using System;
using ZALVETIA.WinService;

namespace Sun.Sanguinity
{
    public class ScoreExchangeTask : TaskProvider
    {
        private static readonly log4net.ILog workLog = log4net.LogManager.GetLogger(typeof(ScoreExchangeTask));

        private readonly ScoreExchangeExtend _extend;

        public ScoreExchangeTask()
        {
            this._extend = Task.GetExtend<ScoreExchangeExtend>();
        }

        protected override Result Work()
        {
            var isPeriodDate = IsPeriodDate(SystemTime.Now());

            if (isPeriodDate)
            {
                workLog.InfoFormat("今天是工作日期。");
            }



            return new Result();
        }

        private bool IsPeriodDate(DateTime runDate)
        {
            // A date qualifies from BeginDate onward, every IntervalDays days. With IntervalDays 7
            // and a 1st-of-month start, the 8th gives 7 % 7 = 0 (true) and the 9th gives 1
            // (false).
            return runDate.Date >= _extend.Period.BeginDate && (runDate.Date - _extend.Period.BeginDate.Date).Days % _extend.Period.IntervalDays == 0;
        }
    }
}
