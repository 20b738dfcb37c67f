/*
 * Loads stored preferences (language, save folder, clipboard and auto-update flags) through
 * RegistryTools when the window is built, shows them in the controls, and writes each change back
 * as soon as the user makes it. The language list comes from XML files in a "lang" folder under
 * the app data path. Choosing a language loads that file and replaces the window title and control
 * texts with the text of named elements. SavePath raises PropertyChanged so that bindings under
 * myGrid follow it.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using System.Xml;

using System.Security.Permissions;
using Microsoft.Win32;

namespace YoutubeProject
{
    /// <summary>
    /// Lógica de interacción para settings.xaml
    /// </summary>
    public partial class SettingsWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The null check skips raising the event when nothing has subscribed yet.
            if (PropertyChanged != null) PropertyChanged(this, e);
        }

        private string _path;
        public string SavePath 
        {
            get { return _path; }
            set {
                _path = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SavePath"));
            }
        }

        /// <summary>
        /// All settings reads and writes go through this instance; each read value is turned into a
        /// string with ToString.
        /// </summary>
        RegistryTools regTools = new RegistryTools();

        /// <summary>
        /// This default stays when the stored value can't be read, and it is compared
        /// case-sensitively with the combo box items.
        /// </summary>
        public string language = "english";

        public SettingsWindow()
        {
            InitializeComponent();

            LoadSettings();

            // The DataContext is set after LoadSettings, so bindings attach to a SavePath that
            // already holds its loaded value.
            myGrid.DataContext = this;
        }

        private void LoadSettings()
        {

            try
            {
                language = regTools.Read("Language").ToString();
            }
            catch { }

            //carrega os idiomas na comboBox
            try
            {
                foreach (string file in System.IO.Directory.GetFiles(regTools.GetMyAppData() + "lang", "*.xml"))
                {
                    // This strips the folder prefix and the extension to show a bare name, for
                    // example "...lang\english.xml" becomes "english".
                    comboBoxLanguage.Items.Add(file.Replace(regTools.GetMyAppData() + "lang\\", "").Replace(".xml", ""));
                }
            }
            catch { }

            // Setting SelectedIndex fires SelectionChanged, which loads that language file and
            // writes the value back. If nothing matches, nothing is selected and the labels keep
            // their XAML text.
            for (int i = 0; i < comboBoxLanguage.Items.Count; i++)
            {
                if (comboBoxLanguage.Items.GetItemAt(i).ToString() == language)
                {
                    comboBoxLanguage.SelectedIndex = i;
                    break;
                }
            }

            try
            {
                // If the value can't be read, the documents folder is used instead.
                SavePath = regTools.Read("SaveTo").ToString();
            }
            catch (Exception)
            {
                SavePath = regTools.GetMyDocs();
            }
            
            try
            {
                // Convert.ToBoolean accepts "True" or "False". A missing or unparsable value falls
                // back to checked.
                checkBoxAutoUpdate.IsChecked = System.Convert.ToBoolean(regTools.Read("AutoUpdate").ToString());
            }
            catch (Exception)
            {
                checkBoxAutoUpdate.IsChecked = true;
            }

            try
            {

                checkBoxClipboard.IsChecked = System.Convert.ToBoolean(regTools.Read("Clipboard").ToString());
            }
            catch (Exception)
            {
                checkBoxClipboard.IsChecked = true;
            }
        }

        private void btnSaveTo_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog reuses the label's current text, so it shows the loaded language.
            ofd.Description = labelInfoSaveTo.Content.ToString();
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SavePath = ofd.SelectedPath;

                // The stored path gets a trailing backslash but the displayed one doesn't. On the
                // next load, the stored form with the backslash is shown.
                regTools.Write("SaveTo", ofd.SelectedPath + "\\");
            }
        }
        
        private void LoadLanguage(string language) {

            XmlDocument doc = new XmlDocument();
            // With no resolver, references to external DTDs or entities are not fetched while
            // loading.
            doc.XmlResolver = null;
            try
            {
                doc.Load(regTools.GetMyAppData() + "lang\\" + language + ".xml");
            }
            catch (Exception)
            {

                // If the file cannot be loaded as declared, it is re-read as ISO-8859-1 text and
                // parsed from that string; if that fails too, the error is shown and the labels
                // keep their text.
                try
                {
                    System.Text.Encoding iso = System.Text.Encoding.GetEncoding("iso-8859-1");
                    string path = regTools.GetMyAppData() + "lang/" + language + ".xml";
                    using (StreamReader reader = new StreamReader(path, iso))
                    {
                        string contentIso = reader.ReadToEnd();
                        doc.LoadXml(contentIso);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }


            // Each lookup uses the text of the first element with that tag name.
            XmlNodeList nodesList = doc.GetElementsByTagName("settings");
            this.Title = nodesList[0].InnerText;

            nodesList = doc.GetElementsByTagName("labelLanguage");
            labelLanguage.Content = nodesList[0].InnerText;
            
            nodesList = doc.GetElementsByTagName("labelSaveTo");
            labelSaveTo.Content = nodesList[0].InnerText;

            nodesList = doc.GetElementsByTagName("labelInfoSaveTo");
            labelInfoSaveTo.Content = nodesList[0].InnerText;
            
            nodesList = doc.GetElementsByTagName("btnSaveTo");
            btnSaveTo.ToolTip = nodesList[0].InnerText;

            nodesList = doc.GetElementsByTagName("checkBoxClipboard");
            checkBoxClipboard.Content = nodesList[0].InnerText;

            nodesList = doc.GetElementsByTagName("checkBoxAutoUpdate");
            checkBoxAutoUpdate.Content = nodesList[0].InnerText;

        }


        private void comboBoxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The lowercased name is used for the file and the registry, while the language field
            // keeps the displayed casing.
            LoadLanguage(comboBoxLanguage.SelectedValue.ToString().ToLower());
            
            language = comboBoxLanguage.SelectedValue.ToString();

            regTools.Write("Language", comboBoxLanguage.SelectedValue.ToString().ToLower());
        }

        private void checkBoxClipboard_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. Its stored "True" or "False" form is what LoadSettings
            // parses back.
            regTools.Write("Clipboard", checkBoxClipboard.IsChecked);
        }

        private void checkBoxAutoUpdate_Click(object sender, RoutedEventArgs e)
        {
            regTools.Write("AutoUpdate", checkBoxAutoUpdate.IsChecked);
        }

    }
}
