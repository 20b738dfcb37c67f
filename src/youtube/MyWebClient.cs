using System.Net;

namespace YoutubeProject.youtube
{
    /// <summary>
    /// A WebClient that keeps the video page URL, the key by which the download list finds its row.
    /// </summary>
    public class MyWebClient : WebClient
    {
        public string basicURL;

        public MyWebClient(string basicURL)
        {
            this.basicURL = basicURL;
        }
    }
}
