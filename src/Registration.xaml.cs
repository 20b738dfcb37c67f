/*
 * Takes a registration key and checks it with LicenseServer.Check. An accepted key is stored under
 * the "key" setting and GlobalClass.isTrial is cleared before the window closes. A refused key
 * shows an error box and leaves the window open.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace YoutubeProject
{
    /// <summary>
    /// Key entry. A key is valid only when the vendor's licence server accepts it.
    /// </summary>
    public partial class Registration : Window
    {
        RegistryTools regTools = new RegistryTools();

        public Registration()
        {
            InitializeComponent();
        }

        public bool IsValid(string key)
        {
            // Null or empty text is refused without asking the server.
            if (String.IsNullOrEmpty(key)) return false;
            return LicenseServer.Check(key);
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (IsValid(textBoxKey.Text))
            {
                // Stored as text under the product's current-user settings key.
                regTools.Write("key", textBoxKey.Text);
                GlobalClass.isTrial = false;
                Close();
            }
            else
                MessageBox.Show("The key is not valid!", "Registration", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            try {
                Process.Start("http://www.vendor.example/buy");
            }
            catch (Exception) {
                // If opening the link through its default handler throws, the same link is passed
                // to iexplore instead.
                Process.Start(new ProcessStartInfo("iexplore", "http://www.vendor.example/buy"));
            }
        }
    }
}
