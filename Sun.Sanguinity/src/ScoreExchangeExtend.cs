/*
 * Holds score-exchange task settings that serialize to XML under an "extend" root. The constructor
 * fills in defaults: a validity period repeating every 14 days, and a data origin whose HTTP
 * source is only a scheme prefix and whose local file name takes a formatted date.
 */
using System;
using ZALVETIA.WinService;
using System.Xml.Serialization;
using System.Xml;

namespace Sun.Sanguinity
{
    [Serializable]
    [XmlRoot("extend")]
    public class ScoreExchangeExtend : TaskExtendBase
    {
        public ScoreExchangeExtend()
        {
            // Period is a struct, so editing Period.IntervalDays through the property does not
            // compile; assign a whole new value instead.
            this.Period = new BloodSocrePeriod()
            {
                BeginDate = new DateTime(2010, 6, 2),
                IntervalDays = 14,
            };


            this.Origin = new Origin()
            {
                HttpDataFile = "http://",
                LocalDataFile = "Data/All_BloodPoint_{0:yyyyMMdd}.txt",
            };
        }

        private BloodSocrePeriod period;

        public BloodSocrePeriod Period
        {
            get { return this.period; }
            set { this.period = value; }
        }


        private Origin origin;

        public Origin Origin
        {
            get { return this.origin; }
            set { this.origin = value; }
        }

    }

    /// <summary>
    /// A default instance has IntervalDays 0 and BeginDate DateTime.MinValue.
    /// </summary>
    [Serializable]
    public struct BloodSocrePeriod
    {
        private DateTime beginDate;
        private int intervalDays;
        /// <summary>
        /// 积分有效期起始日期
        /// </summary>
        [XmlAttribute]
        public DateTime BeginDate
        {
            get { return this.beginDate; }
            set { this.beginDate = value; }
        }

        /// <summary>
        /// 积分有效期周期天数
        /// </summary>
        [XmlAttribute]
        public int IntervalDays
        {
            get { return this.intervalDays; }
            set { this.intervalDays = value; }
        }
    }




}
