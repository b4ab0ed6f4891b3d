/*
 * Kinds of resource, stored as a resource's type attribute.
 */
namespace ZALVETIA.WinService
{
    public enum ResourceType
    {
        /// <summary>
        /// Value zero, so an unset Type ends up here.
        /// </summary>
        Unknow,
        Local,
        Http,
        Ftp,
        MsSqlServer,
    }
}
