/*
 * Window with no logic of its own beyond loading its markup.
 */
using System.Windows;

namespace YoutubeProject.Splash
{
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
