/*
 * Holds XML-bound settings for a daily work window and for the polling intervals used normally and
 * after errors. Begin and End split TimeRang on '~' once, cache the pieces, and read each piece as
 * a time of day. WorkInterval stores a TimeSpan as its XML text and converts implicitly to and
 * from TimeSpan.
 */
using System;
using System.Xml.Serialization;
using ZALVETIA.Util.Text;
namespace ZALVETIA.WinService
{
	/// <summary>
	/// Daily定时功能
	/// </summary>
	[Serializable]
	public class DailyWorkInfo
	{
		private string[] _timeArea;
		/// <summary>
		/// 工作日起止时间
		/// </summary>
		[XmlAttribute("workTimeRang")]
		public string TimeRang { get; set; }
		/// <summary>
		/// 任务轮循间隔
		/// </summary>
		[XmlElement("interval")]
		public WorkInterval Interval { get; set; }
		/// <summary>
		/// 任务异常时的轮循间隔
		/// </summary>
		[XmlElement("errorInterval")]
		public WorkInterval ErrorInterval { get; set; }
		internal void Init()
		{
			// The split happens only on first use, so a TimeRang changed afterwards is ignored; a
			// null TimeRang throws here.
			if (_timeArea == null || _timeArea.Length == 0)
			{
				_timeArea = TimeRang.Split('~');
			}
		}
		/// <summary>
		/// 异常时的任务管理
		/// </summary>
		[XmlElement("whenErrorHappened")]
		public ErrorWayType ErrorWay { get; set; }
		[XmlIgnore]
		public TimeSpan Begin
		{
			get
			{
				Init();
				// For "09:00~18:00" this reads "09:00", keeping only the TimeOfDay part of the
				// result.
				return _timeArea[0].DateTime().TimeOfDay;
			}
		}
		[XmlIgnore]
		public TimeSpan End
		{
			get
			{
				Init();
				// A TimeRang without '~' yields one piece, so this index throws.
				return _timeArea[1].DateTime().TimeOfDay;
			}
		}
	}
	public class WorkInterval
	{
		private TimeSpan _time;
		public WorkInterval() { }
		public WorkInterval(TimeSpan time)
		{
			_time = time;
		}
		[XmlAttribute("times")]
		public int Times { get; set; }
		[XmlText]
		public string XmlText
		{
			get { return _time.ToString(); }
			// Text that TimeSpan.Parse rejects throws; unset, the interval stays zero.
			set { _time = TimeSpan.Parse(value); }
		}
		public static implicit operator TimeSpan(WorkInterval t)
		{
			// A null WorkInterval throws here.
			return t._time;
		}
		public static implicit operator WorkInterval(TimeSpan t)
		{
			return new WorkInterval(t);
		}
		public override string ToString()
		{
			return _time.ToString();
		}
	}
	public enum WorkDateModeType
	{
		Default, Daily, Weekly, Monthly
	}
}
