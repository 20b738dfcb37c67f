/*
 * Holds one download-list row. Name, client, page URL and extension are fixed when the row is
 * built, while Progress can change and notifies bound views.
 */
using System.ComponentModel;
using YoutubeProject.youtube;

namespace YoutubeProject
{
    /// <summary>
    /// A row of the download list. Progress raises PropertyChanged so the bound column follows the
    /// download.
    /// </summary>
    public class YoutubeItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _progress;

        public YoutubeItem(string name, string downloadUrl, string progress, MyWebClient client, string basicURL, string extension)
        {
            Name = name;
            // Set on the field, so no PropertyChanged is raised for the starting value.
            _progress = progress;
            Client = client;
            BasicURL = basicURL;
            Extension = extension;
        }

        public string Name { get; private set; }
        public MyWebClient Client { get; private set; }
        public string BasicURL { get; private set; }
        public string Extension { get; private set; }

        public string Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                // Raised only when a handler is attached, and raised even when the value is
                // unchanged. The name must match the property for bindings to refresh.
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Progress"));
            }
        }
    }
}
