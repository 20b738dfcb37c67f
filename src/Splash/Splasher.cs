using System.Windows;

namespace YoutubeProject.Splash
{
    /// <summary>
    /// Shows and closes the window set in Splash while a link is being resolved.
    /// </summary>
    public static class Splasher
    {
        public static Window Splash { get; set; }

        public static void ShowSplash()
        {
            if (Splash != null) Splash.Show();
        }

        public static void CloseSplash()
        {
            if (Splash != null)
            {
                Splash.Close();
                Splash = null;
            }
        }
    }
}
