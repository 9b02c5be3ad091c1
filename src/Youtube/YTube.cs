namespace FirstFloor.ModernUI.App.Youtube
{
    /// <summary>
    /// 유투브 검색결과 한 개: 제목, 채널명, 썸네일 주소, 채널 아이디, 영상 아이디
    /// </summary>
    public class YTube
    {
        /// <summary>
        /// Filled by YouViewer.LoadVideosKey. On the feed path, thumb and user can be null.
        /// </summary>
        public string title { get; set; }
        public string author { get; set; }
        public string thumb { get; set; }
        public string user { get; set; }
        public string video { get; set; }
    }
}
