// Stand-in for YoutubeExtractor (outside library, not served): VideoInfo, one stream of a watch page,
// with the members mini reads (YouViewer.Run).
namespace YoutubeExtractor
{
    public class VideoInfo
    {
        public int Resolution { get; internal set; }
        public AudioType AudioType { get; internal set; }
        public VideoType VideoType { get; internal set; }
        public string VideoExtension { get; internal set; }
        public string DownloadUrl { get; internal set; }
    }
}
