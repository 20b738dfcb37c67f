/*
 * Shows a dialog that asks whether an existing file should be replaced or saved under a new name.
 * The name-taking constructor proposes the name plus " - Copy" through NameFile, loads captions
 * from a language XML file picked by a registry value, and then binds myGrid to the window. The
 * radio buttons set replace, and the OK and Cancel images set doModification before closing. Both
 * fields are public and keep their values after Close. Hovering swaps each image between green and
 * black versions.
 */
#pragma warning disable 1591

namespace YoutubeProject.Messages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.ComponentModel;
    using System.Xml;
    using System.Text;
    using System.IO;
    
    public partial class FileAlreadyExists : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Set to true only by the OK image and to false by Cancel; closing the window any other
        /// way leaves it at its default of false.
        /// </summary>
        public bool doModification;
        public event PropertyChangedEventHandler PropertyChanged;
        private string _name;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The null check skips raising the event while nothing is subscribed yet, such as
            // before the binding is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public string NameFile { get { return _name; } set { _name = value; OnPropertyChanged(new PropertyChangedEventArgs("NameFile")); } }
        /// <summary>
        /// Starts as true and changes only through the two radio-button handlers.
        /// </summary>
        public bool replace = true;

        RegistryTools regTools = new RegistryTools();
        public FileAlreadyExists() {
            InitializeComponent();
        }

        public FileAlreadyExists(String name) : this() {
            // The suffix is appended after any extension, so "clip.mp4" becomes "clip.mp4 - Copy".
            // NameFile is set before DataContext, so the binding reads this value once it
            // attaches.
            NameFile = name +" - Copy";
            LoadLanguage();
            this.myGrid.DataContext = this;
        }

        void LoadLanguage()
        {

            //Settings for the country languages

            string folder = "english";
            try
            {
                // If the registry read throws, or returns null so that ToString throws, the empty
                // catch keeps "english".
                folder = regTools.Read("Language").ToString();

            }
            catch { }
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs.
            doc.XmlResolver = null;
            try
            {
                doc.Load(regTools.GetMyAppData() + @"lang\" + folder + ".xml");

            }
            catch (Exception)
            {

                // Second attempt: read the raw text as ISO-8859-1 and parse it. If this also
                // fails, the error is shown and the labels keep their XAML text.
                try
                {
                    // ISO-8859-1 maps every byte to one character, so decoding cannot fail on byte
                    // values; only the XML parse can.
                    Encoding encode = Encoding.GetEncoding("iso-8859-1");

                    using (StreamReader loadXml = new StreamReader(regTools.GetMyAppData() + @"lang/" + folder + ".xml", encode))
                    {
                        String xmlData = loadXml.ReadToEnd();

                        doc.LoadXml(xmlData);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returning here leaves the title, header and captions with their XAML text.
                    return;
                }


            }


            // Each tag must be present, because the first match is read through nodes[0]. Matches
            // are found at any depth in the document.
            XmlNodeList nodes = doc.GetElementsByTagName("FileExistsTitle");
            this.Title = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("FileExistsGBHeader");
            this.groupBoxFileExists.Header = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("radioButtonRename");
            this.radioButtonRename.Content = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("radioButtonReplace");
            this.radioButtonReplace.Content = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("btnOK");
            // OK and Cancel are images rather than buttons, so their localized text is shown as
            // tooltips.
            this.imgOK.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("btnCancel");
            this.imgClose.ToolTip = nodes[0].InnerText;

        }

        private void radioButtonReplace_Checked(object sender, RoutedEventArgs e) {
            replace = true;
        }

        private void radioButtonRename_Checked(object sender, RoutedEventArgs e) {
            replace = false;
        }

        private void imgOK_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            doModification = true;
            Close();
        }

        private void imgClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            doModification = false;
            Close();
        }

        private void imgOK_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            // A new decoder is created on every hover, and its first frame is used as the image
            // source.
            imgOK.Source = new PngBitmapDecoder(new Uri(@"pack://application:,,,/Renvovo YouTube to iPhone Converter;component/images/ok-50x150-green.png", UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
        }

        private void imgOK_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
                // Restores the black image when the pointer leaves.
                imgOK.Source = new PngBitmapDecoder(new Uri(@"pack://application:,,,/Renvovo YouTube to iPhone Converter;component/images/ok-50x150-black.png", UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
        }

        private void imgClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
                imgClose.Source = new PngBitmapDecoder(new Uri(@"pack://application:,,,/Renvovo YouTube to iPhone Converter;component/images/cancel-50x150-green.png", UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
        }

        private void imgClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
                imgClose.Source = new PngBitmapDecoder(new Uri(@"pack://application:,,,/Renvovo YouTube to iPhone Converter;component/images/cancel-50x150-black.png", UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
        }
    }
}


#pragma warning restore 1591
