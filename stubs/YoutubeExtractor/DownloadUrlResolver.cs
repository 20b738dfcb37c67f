// Replacement for the YoutubeExtractor library's DownloadUrlResolver, VideoInfo and VideoType,
// which are not served: only the members the program calls, handing the work on to YoutubeExplode.
using System.Collections.Generic;
using System.Linq;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;

namespace YoutubeProject.youtube
{
    public enum VideoType { Mp4, Unknown }

    public class VideoInfo
    {
        public VideoType VideoType { get; set; }
        public int Resolution { get; set; }
        public string Title { get; set; }
        public string DownloadUrl { get; set; }
        /// <summary>The file extension with its dot, such as ".mp4".</summary>
        public string VideoExtension { get; set; }
    }

    public static class DownloadUrlResolver
    {
        /// <summary>
        /// One VideoInfo per muxed (video and audio) stream of the video at url. Synchronous: it is
        /// called on a worker thread.
        /// </summary>
        public static IEnumerable<VideoInfo> GetDownloadUrls(string url)
        {
            YoutubeClient youtube = new YoutubeClient();
            string title = youtube.Videos.GetAsync(url).AsTask().GetAwaiter().GetResult().Title;
            StreamManifest manifest = youtube.Videos.Streams.GetManifestAsync(url).AsTask().GetAwaiter().GetResult();
            return manifest.GetMuxedStreams().Select(stream => new VideoInfo {
                VideoType = stream.Container == Container.Mp4 ? VideoType.Mp4 : VideoType.Unknown,
                Resolution = stream.VideoResolution.Height,
                Title = title,
                DownloadUrl = stream.Url,
                VideoExtension = "." + stream.Container.Name
            }).ToList();
        }
    }
}
