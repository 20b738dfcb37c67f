// Stand-in for the vendor's UpdateApp.exe, which can't be had here. The main window starts it with
// the product name, id, version, update server and auto-update flag; it takes them and exits
// without updating.
namespace UpdateApp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
