// Stand-in for YoutubeExtractor (outside library, not served): DownloadUrlResolver fetches a YouTube watch page
// and reads the stream list of its player response ("streamingData": "formats" and "adaptiveFormats")
// into VideoInfo objects. Streams that carry only a "signatureCipher" (no plain "url") are left out.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace YoutubeExtractor
{
    public static class DownloadUrlResolver
    {
        /// <summary>
        /// Unlike YoutubeExtractor's own GetDownloadUrlsAsync, this takes no decryptSignature
        /// argument and neither checks nor normalizes the address. Its errors come as
        /// InvalidOperationException or FormatException instead of the library's
        /// VideoNotAvailableException and YoutubeParseException.
        /// </summary>
        public static async Task<IEnumerable<VideoInfo>> GetDownloadUrlsAsync(string videoUrl)
        {
            string page;
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Windows NT 10.0; Win64; x64)");
                page = await client.GetStringAsync(videoUrl);
            }

            int key = page.IndexOf("\"streamingData\"", StringComparison.Ordinal);
            if (key < 0) throw new InvalidOperationException("영상의 스트림 목록이 없습니다. 재생할 수 없는 영상입니다.");
            int open = page.IndexOf('{', key);
            string data = page.Substring(open, End(page, open) - open + 1);

            var list = new List<VideoInfo>();
            foreach (string name in new[] { "\"formats\"", "\"adaptiveFormats\"" })
            {
                int at = data.IndexOf(name, StringComparison.Ordinal);
                if (at < 0) continue;
                at = data.IndexOf('[', at);
                int end = End(data, at);
                for (int i = at + 1; i < end; i++)
                {
                    if (data[i] != '{') continue;
                    int close = End(data, i);
                    var info = ToVideoInfo(data.Substring(i, close - i + 1));
                    if (info != null) list.Add(info);
                    i = close;
                }
            }
            if (list.Count == 0) throw new InvalidOperationException("바로 받을 수 있는 영상 주소가 없습니다.");
            return list;
        }

        // one entry of the stream list: {"itag":18,"url":"...","mimeType":"video/mp4; codecs=\"...\"","height":360,...}
        static VideoInfo ToVideoInfo(string entry)
        {
            // Format details are read from each entry's own mimeType, height, qualityLabel and
            // audioQuality fields, not looked up by itag in YoutubeExtractor's built-in format
            // table as the library does.
            string url = Text(entry, "url");
            string mime = Text(entry, "mimeType");
            if (url == null || mime == null) return null;

            int height;
            if (!int.TryParse(Match(entry, "\"height\"\\s*:\\s*(\\d+)"), out height))
                int.TryParse(Match(Text(entry, "qualityLabel") ?? "", "^(\\d+)"), out height);

            string sub = Match(mime, "^\\w+/(\\w+)");
            var info = new VideoInfo { Resolution = height, DownloadUrl = url, VideoExtension = sub == "3gpp" ? ".3gp" : "." + sub };

            if (!mime.StartsWith("video/")) info.VideoType = VideoType.Unknown;
            else if (sub == "mp4") info.VideoType = VideoType.Mp4;
            else if (sub == "webm") info.VideoType = VideoType.WebM;
            else if (sub == "3gpp") info.VideoType = VideoType.Mobile;
            else info.VideoType = VideoType.Unknown;

            if (Text(entry, "audioQuality") == null) info.AudioType = AudioType.Unknown;
            else if (mime.Contains("mp4a")) info.AudioType = AudioType.Aac;
            else if (mime.Contains("opus")) info.AudioType = AudioType.Opus;
            else if (mime.Contains("vorbis")) info.AudioType = AudioType.Vorbis;
            else info.AudioType = AudioType.Unknown;
            return info;
        }

        // the JSON string value of "name", unescaped, or null
        static string Text(string entry, string name)
        {
            string value = Match(entry, "\"" + name + "\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
            return value == null ? null : Regex.Unescape(value);
        }

        static string Match(string text, string pattern)
        {
            var m = Regex.Match(text, pattern);
            return m.Success ? m.Groups[1].Value : null;
        }

        // index of the bracket that closes the '{' or '[' at open, skipping strings
        static int End(string text, int open)
        {
            int depth = 0;
            bool inString = false;
            for (int i = open; i < text.Length; i++)
            {
                char c = text[i];
                if (inString)
                {
                    if (c == '\\') i++;
                    else if (c == '"') inString = false;
                }
                else if (c == '"') inString = true;
                else if (c == '{' || c == '[') depth++;
                else if ((c == '}' || c == ']') && --depth == 0) return i;
            }
            throw new FormatException("영상 페이지의 스트림 목록을 읽지 못했습니다.");
        }
    }
}
