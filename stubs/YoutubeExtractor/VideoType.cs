// Stand-in for YoutubeExtractor (outside library, not served): VideoType, the container of a stream
// read from its mimeType; Unknown for a sound-only stream.
namespace YoutubeExtractor
{
    public enum VideoType
    {
        Mp4,
        WebM,
        Mobile,
        Unknown
    }
}
