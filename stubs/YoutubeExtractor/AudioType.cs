// Stand-in for YoutubeExtractor (outside library, not served): AudioType, the sound codec of a stream;
// Unknown when the stream has no sound.
namespace YoutubeExtractor
{
    public enum AudioType
    {
        Aac,
        Opus,
        Vorbis,
        Unknown
    }
}
