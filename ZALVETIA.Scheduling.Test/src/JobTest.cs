/*
 * Tests the scheduling service end to end by writing a one-job file, building a task bound to it,
 * and checking when it runs next. SetUp replaces SystemTime.Now with a lambda that reads _now, so
 * each test moves the clock by assigning _now, and TearDown restores the clock that was there
 * before. Most tests call Run directly through RunAt with no timer, so scheduling is checked one
 * step at a time; a few start real timers and wait for them. ScriptedTask's static queue scripts
 * what each run returns or throws, and log4net events from TaskProvider and ScoreExchangeTask are
 * kept in memory for the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using NUnit.Framework;
using Sun.Sanguinity;
using ZALVETIA.WinService;

namespace ZALVETIA.Scheduling.Test
{
    /// <summary>
    /// The service's jobs, each bound to a job file that the test writes, on a clock the test sets.
    /// </summary>
    [TestFixture]
    public class JobTest
    {
        /// <summary>
        /// A task whose runs the test scripts; its static state is shared by every instance and
        /// reset in SetUp.
        /// </summary>
        public class ScriptedTask : TaskProvider
        {
            /// <summary>
            /// Each run takes the next item: a Result is returned and an Exception is thrown; when
            /// the queue is empty the run succeeds.
            /// </summary>
            public static readonly Queue<object> Script = new Queue<object>();
            /// <summary>
            /// Set at the start of each run, before the script is read, so a waiting thread learns
            /// that the timer fired even if the run then throws.
            /// </summary>
            public static readonly ManualResetEvent Ran = new ManualResetEvent(false);

            protected override Result Work()
            {
                Ran.Set();
                object next = Script.Count > 0 ? Script.Dequeue() : new Result();
                if (next is Exception ex)
                {
                    // Thrown so that TaskProvider.Run takes its failure path, which logs the
                    // exception and turns it into an error result.
                    throw ex;
                }
                return (Result)next;
            }
        }

        /// <summary>
        /// A midnight base, so tests can set the clock to exact hours of one day.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);
        /// <summary>
        /// Attached once per fixture, and Write clears it, so each test sees only its own events.
        /// </summary>
        private static readonly MemoryAppender Logged = new MemoryAppender();
        private Func<DateTime> _clock;
        /// <summary>
        /// What the replaced clock returns; tests move time by assigning it.
        /// </summary>
        private DateTime _now;

        [OneTimeSetUp]
        public void CaptureLogs()
        {
            XmlConfigurator.Configure();
            // Only these two loggers get the memory appender, so the service's own messages, such
            // as "Stopped", are not counted.
            foreach (Type type in new[] { typeof(TaskProvider), typeof(ScoreExchangeTask) })
            {
                ((Logger)LogManager.GetLogger(type).Logger).AddAppender(Logged);
            }
        }

        [SetUp]
        public void SetClock()
        {
            _clock = SystemTime.Now;
            // A test that never sets _now runs at the real time of day, like the service test,
            // whose all-day window accepts any hour.
            _now = DateTime.Now;
            SystemTime.Now = () => _now;
            // Clears anything left by an earlier test, which may not have used up its script or
            // may have set Ran.
            ScriptedTask.Script.Clear();
            ScriptedTask.Ran.Reset();
        }

        [TearDown]
        public void RestoreClock()
        {
            SystemTime.Now = _clock;
        }

        private static JobInfo Write(Type task, ExecutionInfo execution, string extend = null)
        {
            // Must name the task's runtime type, because TaskProvider's constructor finds its job
            // by comparing Type.GetType of this name with GetType().
            execution.TypeName = task.AssemblyQualifiedName;
            JobInfo job = new JobInfo { Id = "1", Name = task.Name, Execution = execution };
            if (extend != null)
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(extend);
                job.Extend = document.DocumentElement;
            }
            ExecutionConfig config = new ExecutionConfig();
            config.Jobs.Add(job);
            // Overwrites the job file with this single job, so the task must be built after this
            // call, since its constructor loads the file.
            config.Save();
            // Drops earlier events, so HasLogged sees only what happens after the file is written.
            Logged.Clear();
            return job;
        }

        /// <summary>
        /// The window is 08:00 to 18:00, with a run every 10 minutes and up to 2 retries a minute
        /// apart after an error; intervalTimes 0 sets no daily limit on runs.
        /// </summary>
        private static ExecutionInfo Daily(int intervalTimes = 0, ErrorWayType errorWay = ErrorWayType.Continue)
        {
            return new ExecutionInfo
            {
                Daily = new DailyWorkInfo
                {
                    TimeRang = "08:00~18:00",
                    Interval = new WorkInterval(TimeSpan.FromMinutes(10)) { Times = intervalTimes },
                    ErrorInterval = new WorkInterval(TimeSpan.FromMinutes(1)) { Times = 2 },
                    ErrorWay = errorWay,
                },
            };
        }

        private static string PeriodExtend(DateTime beginDate, int intervalDays)
        {
            return new ScoreExchangeExtend { Period = new BloodSocrePeriod { BeginDate = beginDate, IntervalDays = intervalDays } }.CreateConfigXml();
        }

        /// <summary>
        /// Runs the task as its timer does when the clock reads at, and gives its next run.
        /// </summary>
        private DateTime? RunAt(TaskProvider task, DateTime at)
        {
            // Run reads SystemTime.Now after Work to work out the next time, so the clock is set
            // first.
            _now = at;
            // The task was never started, so it has no timer: Arm only records NextRun and nothing
            // fires by itself.
            task.Run(null);
            return task.NextRun;
        }

        private static bool HasLogged(string text)
        {
            // A substring match, so "ScoreExchangeTask: Success" matches the longer "name: type,
            // next run at ..." line that Run logs.
            return Logged.GetEvents().Any(e => e.RenderedMessage.Contains(text));
        }

        [Test]
        public void ServiceRunsTheJobsOfItsFileUntilStopped()
        {
            Write(typeof(ScoreExchangeTask),
                new ExecutionInfo { Daily = new DailyWorkInfo { TimeRang = "00:00:00~23:59:59", Interval = TimeSpan.FromSeconds(1) } },
                PeriodExtend(_now.Date, 1));
            Task4WinService service = new Task4WinService();

            service.Start();
            // Polls every 50 ms for up to 2 s; the clock is inside the all-day window, so the
            // first run is due at once.
            Assert.That(() => HasLogged("今天是工作日期。"), Is.True.After(2000, 50));
            service.Stop();
            // Counted after Stop; the 1.5 s wait below is longer than the 1-second interval, so a
            // timer still running would log another run.
            int logged = Logged.GetEvents().Length;
            Thread.Sleep(1500);

            Assert.AreEqual(logged, Logged.GetEvents().Length);
        }

        [Test]
        public void StartInsideTheWindowRunsAtOnce()
        {
            // 09:00 is inside the window, so Start's first run is InWindow(now) itself and the
            // timer is armed with a delay of 0.
            Write(typeof(ScriptedTask), Daily());
            ScriptedTask task = new ScriptedTask();
            _now = Day.AddHours(9);

            task.Start();
            try
            {
                Assert.IsTrue(ScriptedTask.Ran.WaitOne(2000));
            }
            finally
            {
                // Disposes the timer even if the wait fails, so it cannot keep firing into later
                // tests.
                task.Stop();
            }
        }

        /// <summary>
        /// At 07:00 the first run is the same day's 08:00; 19:00 is past 18:00, so InWindow moves
        /// it to the next day's 08:00.
        /// </summary>
        [TestCase(7, 0, Description = "before Begin")]
        [TestCase(19, 1, Description = "past End")]
        public void StartOutsideTheWindowWaitsForBegin(int hour, int days)
        {
            Write(typeof(ScriptedTask), Daily());
            ScriptedTask task = new ScriptedTask();
            _now = Day.AddHours(hour);

            task.Start();
            // The first run is at least an hour away, so the timer cannot fire before Stop; Start
            // has already set NextRun.
            task.Stop();

            Assert.AreEqual(Day.AddDays(days).AddHours(8), task.NextRun);
            Assert.IsFalse(ScriptedTask.Ran.WaitOne(0));
        }

        [Test]
        public void IntervalTimesAndEndOfWindowGoToTheNextDay()
        {
            // With Times 3, the runs at 08:00 and 08:10 count 1 and 2 and each add 10 minutes; the
            // run at 08:20 reaches 3, resets the count and goes to the next day's Begin; the next
            // day, 17:55 plus 10 minutes is past End, so InWindow gives the following day's 08:00.
            Write(typeof(ScriptedTask), Daily(intervalTimes: 3));
            ScriptedTask task = new ScriptedTask();

            Assert.AreEqual(Day.AddHours(8).AddMinutes(10), RunAt(task, Day.AddHours(8)));
            Assert.AreEqual(Day.AddHours(8).AddMinutes(20), RunAt(task, Day.AddHours(8).AddMinutes(10)));
            Assert.AreEqual(Day.AddDays(1).AddHours(8), RunAt(task, Day.AddHours(8).AddMinutes(20)));
            Assert.AreEqual(Day.AddDays(2).AddHours(8), RunAt(task, Day.AddDays(1).AddHours(17).AddMinutes(55)));
        }

        [TestCase(ErrorWayType.Continue)]
        [TestCase(ErrorWayType.Stop)]
        public void ErrorsAreRetriedThenWhenErrorHappenedDecides(ErrorWayType errorWay)
        {
            Write(typeof(ScriptedTask), Daily(errorWay: errorWay));
            ScriptedTask task = new ScriptedTask();
            Result error = new Result { Type = ResultType.Error };
            // With 2 retries allowed, the throw and the error count errors 1 and 2 and retry a
            // minute later each; the success resets the count and waits the 10-minute interval;
            // then three errors follow, and the third goes past 2, so Stop ends the job with null
            // while Continue resets and waits 10 minutes.
            foreach (object step in new object[] { new InvalidOperationException("thrown"), error, new Result(), error, error, error })
            {
                ScriptedTask.Script.Enqueue(step);
            }
            DateTime at = Day.AddHours(9);

            Assert.AreEqual(at.AddMinutes(1), RunAt(task, at));
            Assert.AreEqual(at.AddMinutes(2), RunAt(task, at.AddMinutes(1)));
            Assert.AreEqual(at.AddMinutes(12), RunAt(task, at.AddMinutes(2)));
            Assert.AreEqual(at.AddMinutes(13), RunAt(task, at.AddMinutes(12)));
            Assert.AreEqual(at.AddMinutes(14), RunAt(task, at.AddMinutes(13)));
            Assert.AreEqual(errorWay == ErrorWayType.Continue ? at.AddMinutes(24) : (DateTime?)null, RunAt(task, at.AddMinutes(14)));
            // Logged by the first step, the thrown one; the name comes from the job's Name, which
            // Write sets.
            Assert.IsTrue(HasLogged("ScriptedTask failed"));
        }

        [Test]
        public void CronJobRunsAtItsNextValidTime()
        {
            Write(typeof(ScriptedTask), new ExecutionInfo { Cron = "0 0 12 * * ?" });
            ScriptedTask task = new ScriptedTask();

            // NextRun is still null on the first run, so NextRun > now is false and the search
            // starts from the clock: 09:00 gives 12:00 the same day.
            Assert.AreEqual(Day.AddHours(12), RunAt(task, Day.AddHours(9)));
            // The timer fired a little early: the run just due is not repeated.
            Assert.AreEqual(Day.AddDays(1).AddHours(12), RunAt(task, Day.AddHours(12).AddMilliseconds(-5)));
        }

        [Test]
        public void SavedJobFileLoadsBackWithExecutionAndExtend()
        {
            ExecutionInfo execution = Daily(intervalTimes: 3);
            execution.Cron = "0 0 12 * * ?";
            ScoreExchangeExtend extend = new ScoreExchangeExtend
            {
                Period = new BloodSocrePeriod { BeginDate = Day, IntervalDays = 7 },
                Origin = new Origin { HttpDataFile = "http://origin/data", LocalDataFile = "local.txt" },
            };
            Write(typeof(ScoreExchangeTask), execution, extend.CreateConfigXml());

            // Reads back the file that Write saved, with both cron and daily set.
            JobInfo job = ExecutionConfig.Load().Jobs.Single();

            Assert.AreEqual(typeof(ScoreExchangeTask).AssemblyQualifiedName, job.Execution.TypeName);
            Assert.AreEqual("0 0 12 * * ?", job.Execution.Cron);
            Assert.AreEqual(3, job.Execution.Daily.Interval.Times);
            Assert.AreEqual(ErrorWayType.Continue, job.Execution.Daily.ErrorWay);
            Assert.AreEqual(extend.Period, job.GetExtend<ScoreExchangeExtend>().Period);
            Assert.AreEqual(extend.Origin, job.GetExtend<ScoreExchangeExtend>().Origin);
        }

        [Test]
        public void ExtendKeepsItsDefaultsWhereTheXmlLeavesThemOut()
        {
            // Only Origin.HttpDataFile is given, so the deserialized object keeps for every other
            // member what a new ScoreExchangeExtend holds, which the asserts expect.
            JobInfo job = Write(typeof(ScoreExchangeTask), Daily(), "<extend><Origin><HttpDataFile>ftp://</HttpDataFile></Origin></extend>");

            ScoreExchangeExtend extend = job.GetExtend<ScoreExchangeExtend>();

            Assert.AreEqual(new DateTime(2010, 6, 2), extend.Period.BeginDate);
            Assert.AreEqual(14, extend.Period.IntervalDays);
            Assert.AreEqual("ftp://", extend.Origin.HttpDataFile);
        }

        [TestCase(9, true, Description = "a period date, seven days after BeginDate")]
        [TestCase(10, false, Description = "off the period")]
        public void ScoreExchangeWorksOnPeriodDates(int day, bool logged)
        {
            Write(typeof(ScoreExchangeTask), Daily(), PeriodExtend(Day, 7));

            // The clock is set to Day plus (day - 2) days: case 9 falls 7 days after BeginDate and
            // case 10 falls 8 days after; 10:00 is inside the window.
            RunAt(new ScoreExchangeTask(), Day.AddDays(day - 2).AddHours(10));

            Assert.AreEqual(logged, HasLogged("今天是工作日期。"));
            // Success is logged in both cases, so off the period the run still succeeds and only
            // the period-date message is missing.
            Assert.IsTrue(HasLogged("ScoreExchangeTask: Success"));
        }

        [Test]
        public void ScoreExchangeWithoutIntervalDaysEndsAsAnError()
        {
            Write(typeof(ScoreExchangeTask), Daily(), PeriodExtend(Day, 0));

            // Whether the task throws or returns an error result, Run logs "ScoreExchangeTask:
            // Error".
            RunAt(new ScoreExchangeTask(), Day.AddHours(10));

            Assert.IsTrue(HasLogged("ScoreExchangeTask: Error"));
        }

        [Test]
        public void DataTransferTestPrintsTheOriginConnectionString()
        {
            Write(typeof(ZALVETIA.Task.DataTransfer.Task), new ExecutionInfo { Cron = "0 0 12 * * ?" },
                "<extend><OriginDb ConnectionString=\"Data Source=origin\" /></extend>");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();

            Console.SetOut(output);
            try
            {
                new ZALVETIA.Task.DataTransfer.Task().Test();
            }
            finally
            {
                // Puts the console back even if Test throws, so later output does not go into the
                // StringWriter.
                Console.SetOut(console);
            }

            // Exact equality: the output must be the connection string alone, with no line break.
            Assert.AreEqual("Data Source=origin", output.ToString());
        }

        [Test]
        public void DailyWindowAndIntervalText()
        {
            // Begin and End accept both hh:mm and hh:mm:ss.
            DailyWorkInfo daily = new DailyWorkInfo { TimeRang = "08:30~17:45:10" };
            WorkInterval interval = new WorkInterval { XmlText = "00:05:00" };

            Assert.AreEqual(new TimeSpan(8, 30, 0), daily.Begin);
            Assert.AreEqual(new TimeSpan(17, 45, 10), daily.End);
            Assert.AreEqual(TimeSpan.FromMinutes(5), (TimeSpan)interval);
            // XmlText gives back the same text it was set from.
            Assert.AreEqual("00:05:00", interval.XmlText);
        }
    }
}
