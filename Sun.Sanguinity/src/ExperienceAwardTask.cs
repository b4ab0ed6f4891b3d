/*
 * Declares a task provider whose only member is a logger named after its class.
 */
using ZALVETIA.WinService;

namespace Sun.Sanguinity
{
    public class ExperienceAwardTask : TaskProvider
    {
        private static readonly log4net.ILog workLog = log4net.LogManager.GetLogger(typeof(ExperienceAwardTask));
    }
}
