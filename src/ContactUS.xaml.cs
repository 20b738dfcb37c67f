/*
 * Contact window whose only behaviour is closing itself when its close button is clicked.
 */
using System.Windows;

namespace YoutubeProject
{
    public partial class ContactUS : Window
    {
        public ContactUS()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
