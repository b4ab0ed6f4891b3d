namespace ZALVETIA.WinService
{
    /// <summary>
    /// 服务状态类型
    /// </summary>
    public enum ServiceStatusType : int
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// 已经停止
        /// </summary>
        Stoped = 1,

        /// <summary>
        /// 服务正在运行中
        /// </summary>
        Runing = 2,

        /// <summary>
        /// 服务暂时停止
        /// </summary>
        Suspend = 3
    }
}
