/*
 * A Windows service that, on start, reads the job file and starts one TaskProvider for each job,
 * and on stop stops and drops them. A job with neither cron nor daily, a type that cannot be
 * loaded, or a provider that fails to start is logged and skipped, so the other jobs still start.
 * Start and Stop are public, so tests can drive the service without the service control manager.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceProcess;
using log4net;
using log4net.Config;

namespace ZALVETIA.WinService
{
    /// <summary>
    /// The service: starts a provider for each job of Tasks.Execution.xml.
    /// </summary>
    public class Task4WinService : ServiceBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Task4WinService));
        private readonly List<TaskProvider> _providers = new List<TaskProvider>();

        public Task4WinService()
        {
            ServiceName = ConfigurationManager.AppSettings["service_Name"];
        }

        public void Start()
        {
            XmlConfigurator.Configure();
            foreach (JobInfo job in ExecutionConfig.Load().Jobs)
            {
                try
                {
                    if (string.IsNullOrEmpty(job.Execution.Cron) && job.Execution.Daily == null)
                    {
                        throw new ConfigurationErrorsException("The job has neither cron nor daily.");
                    }
                    // GetType is called with throwOnError true, so an unknown type name lands in
                    // the catch; the provider's constructor loads the job file again to find its
                    // own job.
                    TaskProvider provider = (TaskProvider)Activator.CreateInstance(Type.GetType(job.Execution.TypeName, true));
                    provider.Start();
                    // Added only after Start succeeds, so Stop touches only providers that
                    // started.
                    _providers.Add(provider);
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("Job {0} ({1}) not started", job.Id, job.Name), ex);
                }
            }
        }

        /// <summary>
        /// Declared with 'new', so a call through a ServiceBase reference reaches ServiceBase.Stop
        /// instead; OnStop routes here.
        /// </summary>
        public new void Stop()
        {
            _providers.ForEach(provider => provider.Stop());
            _providers.Clear();
            log.Info("Stopped");
        }

        protected override void OnStart(string[] args)
        {
            Start();
        }

        protected override void OnStop()
        {
            Stop();
        }
    }
}
