using System;

namespace Sun.Sanguinity
{
    /// <summary>
    /// 数据来源
    /// </summary>
    [Serializable]
    public struct Origin
    {

        /// <summary>
        /// Http数据
        /// </summary>
        public string HttpDataFile { get; set; }

        /// <summary>
        /// 本地的数据
        /// </summary>
        public string LocalDataFile { get; set; }

    }
}
