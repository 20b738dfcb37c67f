using System.Windows.Controls;

namespace YoutubeProject.Messages
{
    /// <summary>
    /// The tray balloon shown when a download is complete.
    /// </summary>
    public partial class PopUpWindowNotification : UserControl
    {
        public PopUpWindowNotification(string title, string saveTo)
        {
            InitializeComponent();
            textBlockMessage.Text = "\"" + title + "\" was saved in " + saveTo;
        }
    }
}
