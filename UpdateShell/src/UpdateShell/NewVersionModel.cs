/*
 * Holds the Version and UrlLocal values deserialized by QueryNewVer.
 */
namespace UpdateShell
{
    public class NewVersionModel
    {
        public string UrlLocal { set; get; }
        public string Version { set; get; }
    }
}
