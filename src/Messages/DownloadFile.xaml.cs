using System.Windows;

namespace YoutubeProject.Messages
{
    /// <summary>
    /// Asks whether to download the link just copied; downloadFile is true only after Yes.
    /// </summary>
    public partial class DownloadFile : Window
    {
        public bool downloadFile;

        public DownloadFile()
        {
            InitializeComponent();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            downloadFile = true;
            Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
