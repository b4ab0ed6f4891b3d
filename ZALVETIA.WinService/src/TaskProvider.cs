using System;
using System.Threading;
using log4net;

namespace ZALVETIA.WinService
{
    /// <summary>
    /// The base of every task: runs its job's Work on the job's cron or daily schedule.
    /// </summary>
    public abstract class TaskProvider
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TaskProvider));
        private readonly object _sync = new object();
        private Timer _timer;
        private int _runs;
        private int _errors;

        /// <summary>
        /// Binds the provider to the job of Tasks.Execution.xml whose execution names its type.
        /// </summary>
        protected TaskProvider()
        {
            Task = ExecutionConfig.Load().Jobs.Find(job => Type.GetType(job.Execution.TypeName) == GetType());
        }

        public JobInfo Task { get; private set; }

        /// <summary>
        /// When the job runs next; null once it has no more runs.
        /// </summary>
        internal DateTime? NextRun { get; private set; }

        protected virtual Result Work()
        {
            return new Result();
        }

        public void Start()
        {
            lock (_sync)
            {
                _timer = new Timer(Run);
            }
            _runs = 0;
            _errors = 0;
            DateTime now = SystemTime.Now();
            DateTime? first = string.IsNullOrEmpty(Task.Execution.Cron) ? InWindow(now) : NextCron(now);
            log.InfoFormat("{0} started, first run at {1}", Task.Name, first);
            Arm(first);
        }

        public void Stop()
        {
            lock (_sync)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// One run of the job, then the next one is scheduled.
        /// </summary>
        internal void Run(object state)
        {
            Result result;
            try
            {
                result = Work();
            }
            catch (Exception ex)
            {
                log.Error(Task.Name + " failed", ex);
                result = new Result { Type = ResultType.Error };
            }
            DateTime now = SystemTime.Now();
            // The timer may fire a little early, so a cron job's next run comes after the one just due.
            Arm(string.IsNullOrEmpty(Task.Execution.Cron) ? NextDaily(now, result) : NextCron(NextRun > now ? NextRun.Value : now));
            log.InfoFormat("{0}: {1}, next run at {2}", Task.Name, result.Type, NextRun);
        }

        private DateTime? NextCron(DateTime now)
        {
            DateTime? next = new CronExpression(Task.Execution.Cron).GetNextValidTimeAfter(now.ToUniversalTime());
            return next.HasValue ? next.Value.ToLocalTime() : (DateTime?)null;
        }

        private DateTime? NextDaily(DateTime now, Result result)
        {
            DailyWorkInfo daily = Task.Execution.Daily;
            _runs++;
            if ((result.Type & ResultType.Error) == ResultType.Error)
            {
                _errors++;
                if (daily.ErrorInterval != null && (daily.ErrorInterval.Times == 0 || _errors <= daily.ErrorInterval.Times))
                {
                    return InWindow(now + daily.ErrorInterval);
                }
                if (daily.ErrorWay == ErrorWayType.Stop)
                {
                    return null;
                }
            }
            _errors = 0;
            if (daily.Interval.Times != 0 && _runs >= daily.Interval.Times)
            {
                _runs = 0;
                return now.Date.AddDays(1) + daily.Begin;
            }
            return InWindow(now + daily.Interval);
        }

        /// <summary>
        /// The time itself inside the day's window, else the next Begin.
        /// </summary>
        private DateTime InWindow(DateTime at)
        {
            DailyWorkInfo daily = Task.Execution.Daily;
            if (at.TimeOfDay >= daily.Begin && at.TimeOfDay <= daily.End)
            {
                return at;
            }
            _runs = 0;
            return (at.TimeOfDay < daily.Begin ? at.Date : at.Date.AddDays(1)) + daily.Begin;
        }

        private void Arm(DateTime? next)
        {
            NextRun = next;
            lock (_sync)
            {
                if (_timer != null)
                {
                    _timer.Change(next.HasValue ? Math.Max(0, (long)(next.Value - SystemTime.Now()).TotalMilliseconds) : Timeout.Infinite, Timeout.Infinite);
                }
            }
        }
    }
}
