using System;

namespace ZALVETIA.WinService
{
    public class CronExpression : Quartz.CronExpression
    {
        public CronExpression(string cronExpression)
            : base(cronExpression)
        {
        }

        /// <summary>
        /// Takes and returns UTC times; null when the expression has no later time.
        /// </summary>
        public DateTime? GetNextValidTimeAfter(DateTime afterTimeUtc)
        {
            DateTimeOffset? next = base.GetNextValidTimeAfter(new DateTimeOffset(DateTime.SpecifyKind(afterTimeUtc, DateTimeKind.Utc)));
            return next.HasValue ? next.Value.UtcDateTime : (DateTime?)null;
        }
    }
}
