// Stand-in for the vendor's licence server, which can't be had here: it refuses every key.
namespace YoutubeProject
{
    public static class LicenseServer
    {
        public static bool Check(string key)
        {
            return false;
        }
    }
}
