/*
 * Hosts a YouTube browsing panel: it fetches one page of video entries from a feed, lays them out
 * as thumbnail controls on a canvas, and plays the one the user selects in a shared movie window.
 * Data flows from 썸네일등장해볼까 or StartPoint through LoadVideosKey into the infos list, then through
 * 캔바스에썸네일등장 into YouTubeResultControl instances. Each control's SelectedEvent reaches
 * control_SelectedEvent and Run, which fill Linfo and the 해상도 combo box. Changing that combo's
 * selection runs 해상도클릭, which swaps the stream while keeping the playback position. The shared
 * AppState.SB builder is scratch space here and is set back to Length 0 after each use so the next
 * AppendFormat starts empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using YoutubeExtractor;
using FirstFloor.ModernUI.App.Server;
using System.IO;
using HtmlAgilityPack;
using System.Net;
using System.Xml.Linq;
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.App.Widget.movie;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App.Youtube
{
	public partial class YouViewer : UserControl
	{
        /// <summary>
        /// One playable stream found by Run: its vertical resolution, file extension and direct
        /// URL. Linfo is filled in the same loop and order as the 해상도 items, so a selected combo
        /// index maps straight to a Linfo entry.
        /// </summary>
        public class info
        {
            public int Resolution;
            public string Extension;
            public string Url;
        }
        /// <summary>
        /// The current page of feed results. Its indexes match each control's num on the canvas,
        /// and 즐겨찾기인덱스 points into it.
        /// </summary>
        public List<YTube> infos;
        /// <summary>
        /// The ten page buttons in display order; startPageNum and pageClick rewrite their numeric
        /// Content.
        /// </summary>
        List<Button> LB;
        /// <summary>
        /// Cycles 0 to 3 and picks the next window height in 사이즈바꾸자. Starting at 1 makes the first
        /// click give 360.
        /// </summary>
        sbyte num_size = 1;
        public List<info> Linfo = new List<info>();
        public sbyte 즐겨찾기인덱스;
        public bool ytubeEnabled;
        public string ChannelName;
        int 바뀐창높이;
        /// <summary>
        /// Index in Linfo of the 360 entry, set by Run; it stays 0 when no 360 stream exists.
        /// </summary>
        sbyte res360;
        public bool 채널treeviewItemClicked;
        FirstFloor.ModernUI.App.Youtube.채널.ytchWin yt;
        string searCh;
        /// <summary>
        /// True after the last LoadVideosKey call succeeded and false after it threw; protection
        /// and 즐겨찾기버튼클릭 check it before using infos.
        /// </summary>
        bool accessComplte;
        public youtubeinfo search_based;

        /// <summary>
        /// Hovering over the grid hides the overlay. Leaving shows it again, but only once a movie
        /// window exists.
        /// </summary>
        private void 그리드_MouseEnter(object sender, MouseEventArgs e)
        {
            overlay.Visibility = Visibility.Hidden;
        }

        private void 그리드_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AppState.movieWin != null)
                overlay.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Drops the opacity to zero at once, then after the AfterDelay wait hides the overlay and
        /// restores opacity 0.8, so it appears at normal opacity the next time it is made visible.
        /// </summary>
        public void hide()
        {
            overlay.Opacity = 0;
            AfterDelay.invoke(1, new Action(() =>
            {
                overlay.Visibility = Visibility.Hidden;
                overlay.Opacity = 0.8;
            }));
        }

        /// <summary>
        /// Registers this instance as AppState.유투브메인 so other code can reach it, collects the page
        /// buttons, restores the start index and search mode from Settings, then loads the first
        /// page.
        /// </summary>
        public YouViewer()
		{
            this.InitializeComponent();

            //load event
            buttonDelegate();

            AppState.유투브메인 = this;

            LB = new List<Button>();
            LB.Add(PageButton1);
            LB.Add(PageButton2);
            LB.Add(PageButton3);
            LB.Add(PageButton4);
            LB.Add(PageButton5);
            LB.Add(PageButton6);
            LB.Add(PageButton7);
            LB.Add(PageButton8);
            LB.Add(PageButton9);
            LB.Add(PageButton10);

            // The saved search_based number maps 0 to search, 1 to today, 2 to entertain, 3 to
            // author and 4 to playlist. Any other value leaves the field at its default enum
            // value.
            var se = Settings.Default;

            Num.스타트인덱스 = se.YoutubeIndex;
            switch (se.search_based)
            {
                case 0 : search_based = youtubeinfo.search; break;
                case 1 : search_based = youtubeinfo.today; break;
                case 2 : search_based = youtubeinfo.entertain; break;
                case 3 : search_based = youtubeinfo.author ; break;
                case 4 : search_based = youtubeinfo.playlist; break;
            }

            // Passing null makes 썸네일등장해볼까 fall back to the saved YoutubeText.
            썸네일등장해볼까(null);
        }

        /// <summary>
        /// Creates the shared 480x270 movie window, registers it in MyList.window and places its
        /// bottom edge on Num.waHeight. It sits just right of the main window when Void.mainLeft is
        /// 0, otherwise just left of it; with mainLeft 500 its Left is 20.
        /// </summary>
        public static void makeYoutube()
        {
            AppState.movieWin = new movieWindow(true);
            MyList.window.Add(AppState.movieWin);
            var movieWin = AppState.movieWin;
            movieWin.Width = 480;
            movieWin.Height = 270;
            movieWin.Top = Num.waHeight - movieWin.Height;
            if (Void.mainLeft == 0) movieWin.Left = Void.mainWidth;
            else movieWin.Left = Void.mainLeft - movieWin.Width;
            AppState.movieWin.Show();
        }

        /// <summary>
        /// Opens a progress bar, resolves the search text and awaits LoadVideosKey. The grid is
        /// redrawn only when protection() accepts the result; otherwise protection closes the
        /// progress bar or restarts through StartPoint.
        /// </summary>
        public async void 썸네일등장해볼까(string txt)
        {
            AppState.pbar = new FirstFloor.ModernUI.App.Theme.progressBar(false);

            // Null or empty text means the saved YoutubeText is used, and that defaults to "piano"
            // when it is empty.
            if (string.IsNullOrEmpty(txt))
            {
                var se = Settings.Default;
                if (se.YoutubeText == "")
                {
                    se.YoutubeText = "piano";
                }
                txt = se.YoutubeText;
                se.YoutubeText = txt;
            }

            this.infos = await LoadVideosKey(txt);
            if (protection())
            {
                캔바스에썸네일등장(this.infos);
            }
            return;
        }

        /// <summary>
        /// Places the thumbnails column by column. Column is really the number of rows per column:
        /// 7 when Num.몇개 is 14, 5 when it is 15, otherwise 4. Tiles are 113 high, and the columns
        /// sit at x 10, 120, 220 and 320. Every item past the third block goes into the fourth
        /// column. With 15 items, item 7 lands at Left 120 and Top 226.
        /// </summary>
        private void 캔바스에썸네일등장(List<YTube> infos)
        {
            this.dragCanvas.Children.Clear();

            sbyte Column;

            if (Num.몇개 == 14) Column = 7;
            else if(Num.몇개 == 15) Column = 5;
            else Column = 4;

            // Tall enough for one column of Column tiles plus a 20 margin; for 5 rows this gives
            // 585.
            dragCanvas.Height = 113 * Column + 20;

            for (sbyte i = 0; i < infos.Count; i++)
            {
                var control = new YouTubeResultControl { Info = infos[i] };
                if (i < Column)
                {
                    control.SetValue(Canvas.LeftProperty, 10.0);
                    control.SetValue(Canvas.TopProperty, 113.0 * i);
                }
                else if (i < Column * 2)
                {
                    control.SetValue(Canvas.LeftProperty, 120.0);
                    control.SetValue(Canvas.TopProperty, 113.0 * (i - Column));
                }
                else if (i < Column * 3)
                {
                    control.SetValue(Canvas.LeftProperty, 220.0);
                    control.SetValue(Canvas.TopProperty, 113.0 * (i - Column * 2));
                }
                else
                {
                    control.SetValue(Canvas.LeftProperty, 320.0);
                    control.SetValue(Canvas.TopProperty, 113.0 * (i - Column * 3));
                }
                control.SelectedEvent += control_SelectedEvent;
                this.dragCanvas.Children.Add(control);
                // num is the infos index that the control reports back through SelectedEvent.
                control.num = i;
            }
            // Resets the selection to the first item and refreshes its tooltip. This reads
            // infos[0], so the list must not be empty here.
            즐겨찾기인덱스 = 0;
            tooltip(0);
            closePbar();
        }

        public void closePbar()
        {
            if (AppState.pbar != null)
            AppState.pbar.Close();
        }

        /// <summary>
        /// Records the selected index, updates the channel tooltip and starts playback of that
        /// item's video id.
        /// </summary>
        public void control_SelectedEvent(sbyte num)
        {
            this.즐겨찾기인덱스 = num;
            tooltip(num);
            Run(infos[num].video);
        }

        /// <summary>
        /// Builds the tooltip text in the shared builder, then empties the builder.
        /// </summary>
        private void tooltip(sbyte num)
        {
            채널명.ToolTip = AppState.SB.AppendFormat("채널 {0} 영상검색", infos[num].author).ToString();
            AppState.SB.Length = 0;
        }

        /// <summary>
        /// Resolves the stream list for a video id and fills the resolution combo. Playback does
        /// not start here: setting SelectedIndex at the end raises SelectionChanged, and 해상도클릭 then
        /// sets the source and plays. ytubeEnabled stays false while the combo is rebuilt, so the
        /// selection changes from Clear and Add do not reach 해상도클릭 with a stale Linfo.
        /// </summary>
        public async void Run(string 주소)
        {
            try
            {
                if (MyBool.isWinMediaIndstalled == false)
                {
                    ModernDialog.ShowMessage("윈도우미디어플레이어가 설치되어 있지 않습니다. 유투브영상은 윈도우미디어플레이어를 경유해서 스트림방식으로 mp4파일을 재생합니다.", "윈도우미디어플레이어 설치요망", System.Windows.MessageBoxButton.OK);
                    return;
                }
                //-------------------------------------------------
                ytubeEnabled = false;
                Linfo.Clear();
                this.해상도.Items.Clear();
                //-------------------------------------------------
                if (AppState.movieWin == null)
                YouViewer.makeYoutube();

                AppState.movieWin.video.Stop();

                // The await yields to the UI thread, so the flag and combo are reset again below
                // in case a selection fired during the wait.
                var videoInfos = await DownloadUrlResolver.GetDownloadUrlsAsync(MySB("http://www.youtube.com/watch?v={0}", 주소));
                ytubeEnabled = false;
                this.해상도.Items.Clear();

                // Keeps only MP4 entries with a known audio type, sorted from highest resolution
                // down, so index 0 is the best usable stream.
                Linfo = videoInfos
                    .Cast<VideoInfo>()
                    .OrderByDescending(videoInfo => videoInfo.Resolution)
                    .Select(videoInfo => new { videoInfo, videoInfo.AudioType })
                    .Select(a => new { a, a.videoInfo.VideoType })
                    .Where(a => (a.a.AudioType != AudioType.Unknown && a.VideoType == VideoType.Mp4))
                   .Select(a => new info { Resolution = a.a.videoInfo.Resolution, Extension = a.a.videoInfo.VideoExtension, Url = a.a.videoInfo.DownloadUrl }).ToList();

                AppState.SB.Length = 0;
                int width720 = 0;
                res360 = 0;
                // Each item text is the resolution joined to the extension. width720 stays 0 when
                // the top stream is at most 720; otherwise it takes the index of the 720 entry.
                // For streams of 1080, 720 and 360, width720 becomes 1 and res360 becomes 2.
                for (int i = 0; i < Linfo.Count(); i++)
                {
                    해상도.Items.Add(Linfo[i].Resolution + Linfo[i].Extension);
                    if (Linfo[0].Resolution <= 720) width720 = 0;
                    else if(Linfo[i].Resolution == 720) width720 = i ;
                    if (Linfo[i].Resolution == 360) res360 = (sbyte)i;
                }

                // Re-enabled before SelectedIndex is set, so the resulting SelectionChanged
                // reaches 해상도클릭 and starts playback.
                ytubeEnabled = true;

                // A movie window standing at the main window's left gets the 360 stream; otherwise
                // it gets the 720 or best stream. After Clear the selection is -1, so even index 0
                // raises a change.
                if (AppState.movieWin.Left == Void.mainLeft)
                {
                    해상도.SelectedIndex = res360;
                }
                else 해상도.SelectedIndex = width720;
            }
            catch (Exception ex)
            {
                // On any failure, the builder is emptied, the movie window is closed and the
                // exception message is shown.
                AppState.SB.Length = 0;
                AppState.movieWin.Close();
                ModernDialog.ShowMessage(ex.Message, "void Run", System.Windows.MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Wires the control handlers; each Click lambda ignores its arguments.
        /// </summary>
        private void buttonDelegate()
        {
            검색박스.PreviewMouseLeftButtonDown += Void.clearText;
            해상도.SelectionChanged += ((s, e) => 해상도클릭());
            창크기.Click += ((s, e) => 사이즈바꾸자());
            즐겨찾기버튼.Click += ((s, e) => 즐겨찾기버튼클릭());
            채널명.Click += ((s, e) => 채널탐색(channal.탐색));
            채널윈도.Click += ((s, e) => 채널탐색(channal.윈도));
            repeat.Click += ((s, e) => ytrepeat());
        }

        /// <summary>
        /// The button label shows the current mode and is the only state read back. "repeat"
        /// switches to "progress" and repeat false; any other label switches to "repeat" and repeat
        /// true.
        /// </summary>
        void ytrepeat()
        {
            if (AppState.movieWin == null) return;
            if (repeat.Content.ToString() == "repeat")
            {
                repeat.Content = "progress";
                AppState.movieWin.repeat = false;
            }
            else
            {
                repeat.Content = "repeat";
                AppState.movieWin.repeat = true;
            }
        }

        enum channal { 탐색, 윈도 } 

        /// <summary>
        /// 탐색 reloads the grid as an author search from the first result, keyed by the selected
        /// item's user. 윈도 opens a ytchWin for its author name. Nothing happens when there are no
        /// results.
        /// </summary>
        void 채널탐색(channal c)
        {
            if (infos == null || infos.Count < 1) return;
            if (c == channal.탐색)
            {
                Num.스타트인덱스 = 1;
                search_based = youtubeinfo.author;
                // The box shows the author's display name, while the query itself uses the user
                // value.
                검색박스.Text = infos[즐겨찾기인덱스].author;
                썸네일등장해볼까(infos[즐겨찾기인덱스].user);
            }
            else
            {
                yt = new 채널.ytchWin(infos[즐겨찾기인덱스].author);
                yt.Show();
            }
        }

        void 다운로드버튼클릭()
        {
            if (!ytubeEnabled) return;

            if (AppState.파일다운 == null)
            {
                AppState.파일다운 = new Download();
                AppState.SB.AppendFormat("{0}{1}", System.IO.Directory.GetCurrentDirectory(), "/Youtube/");
                if (!System.IO.Directory.Exists(AppState.SB.ToString()))
                {
                    System.IO.Directory.CreateDirectory(AppState.SB.ToString());
                }

                if (infos[즐겨찾기인덱스].title.Length > 15)
                {
                    AppState.SB.AppendFormat("{0}{1}", infos[즐겨찾기인덱스].title.Substring(0, 15), ".mp4");
                }
                else
                {
                    AppState.SB.AppendFormat("{0}{1}", infos[즐겨찾기인덱스].title, ".mp4");
                }

                AppState.SB.Length = 0;
            }
        }

        /// <summary>
        /// Switches the movie window to the Linfo stream at the selected index. The playback
        /// position and timeline value are saved first and restored after the new Source, so a
        /// resolution change continues at the same point.
        /// </summary>
        void 해상도클릭()
        {
            if (!ytubeEnabled) return;

            try
            {
                var movieWin = AppState.movieWin; 
                var tmpTimespan = movieWin.video.Position;
                var tmpDouble = movieWin.타임라인.Value;
                movieWin.video.Source = new Uri(Linfo[해상도.SelectedIndex].Url, UriKind.Absolute);
                movieWin.video.Volume = 1;
                movieWin.타임라인.Value = tmpDouble;
                movieWin.video.Position = tmpTimespan;
                movieWin.video.Play();
                ytubeEnabled = true;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Cycles the height through 240, 360, 480 and 720, then back to 240; setting num_size to
        /// -1 lets the increment bring it to 0. Width follows the video's displayed aspect ratio: a
        /// 640x360 video at height 480 gets a width of about 853.3. Both values are also stored in
        /// Num.VideoW and Num.VideoH.
        /// </summary>
        void 사이즈바꾸자()
        {
            var movieWin = AppState.movieWin;
            if (movieWin == null) return;
            if (num_size == 0) 바뀐창높이 = 240;
            else if (num_size == 1) 바뀐창높이 = 360;
            else if(num_size == 2) 바뀐창높이 = 480;
            else if(num_size == 3) 
            {
                바뀐창높이 = 720; 
                num_size = -1; 
            }
            num_size++;
            movieWin.Width = Num.VideoW = 바뀐창높이 * movieWin.video.ActualWidth / movieWin.video.ActualHeight;
            movieWin.Height = Num.VideoH = 바뀐창높이;
            창크기.Content = 바뀐창높이 + "P";
            // Placed right of the main window when Void.mainLeft is 0, otherwise against the right
            // edge of the work area, and bottom-aligned in both cases.
            if (Void.mainLeft == 0) movieWin.Left = Void.mainWidth;
            else
            {
                movieWin.Left = Num.waWidth - movieWin.Width;
            }
            movieWin.Top = Num.waHeight - movieWin.Height;
            if (movieWin.isMaximized)
                movieWin.isMaximized = false;
        }

        /// <summary>
        /// Opens a 카테고리 window for the selected video's title and id, but only after a successful
        /// load that returned results.
        /// </summary>
        void 즐겨찾기버튼클릭()
        {
            if (!accessComplte) return;
            if (infos == null || infos.Count() < 1) return;
            var 즐 = new Youtube.즐겨찾기.카테고리(infos[즐겨찾기인덱스].title, infos[즐겨찾기인덱스].video);
            즐.Show();
        }

        /// <summary>
        /// On Enter, starts a keyword search. Text with listed special characters is replaced in
        /// the box by its Uri.EscapeDataString form, which already turns spaces into %20. Only
        /// unescaped text has its spaces turned into '+', so "a b" becomes "a+b". The placeholder
        /// text is never searched: Enter on it does nothing, and empty input puts the placeholder
        /// back.
        /// </summary>
        void 검색으로찾기(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                search_based = youtubeinfo.search;
                var 키워드 = 검색박스.Text;

                if (CheckingSpecialText(키워드))
                {
                    검색박스.Text = Uri.EscapeDataString(키워드);
                    키워드 = 검색박스.Text;
                }

                if (키워드.Contains(" "))
                {
                    키워드 = 키워드.Replace(" ", "+");
                }

                if (키워드 != string.Empty && 검색박스.Text != "키워드를 입력하세요")
                {
                    Settings.Default.YoutubeText = 키워드;
                    썸네일등장해볼까(키워드);
                    startPageNum();
                }
                else
                {
                    if (검색박스.Text == "키워드를 입력하세요")
                    {
                        return;
                    }
                    검색박스.Text = "키워드를 입력하세요";
                }
            }
        }

        /// <summary>
        /// Labels the ten page buttons 1 to 10.
        /// </summary>
        void startPageNum()
        {
            for (int i = 0; i < 10; i++)
            {
                LB[i].Content = i + 1;
            }
        }

        /// <summary>
        /// Reloads with the current search_based. Playlist mode uses ChannelName as the key, and
        /// author mode uses the selected item's user. Otherwise the box text is used, with
        /// placeholder texts cleared so the empty text makes 썸네일등장해볼까 fall back to the saved
        /// keyword.
        /// </summary>
        private void 찾기()
        {
            if (search_based == youtubeinfo.playlist)
            {
                검색박스.Text = infos[즐겨찾기인덱스].author;
                썸네일등장해볼까(ChannelName);
            }
            else
            {
                if (검색박스.Text == "검색어 입력" || 검색박스.Text == "키워드를 입력하세요" || 검색박스.Text == "")
                {
                    검색박스.Text = null;
                }
                if (search_based == youtubeinfo.author)
                    썸네일등장해볼까(infos[즐겨찾기인덱스].user);
                else
                    썸네일등장해볼까(검색박스.Text);
            }
            scrollviewer.ScrollToHome();
        }

        /// <summary>
        /// "&gt;" shifts the ten labels up by 10 unless the first is already 21, so from 1 they
        /// become 11 to 20. "&lt;" shifts them down by 10 unless the first is 1. A number sets the
        /// start index to Num.몇개 × (page − 1) + 1, so page 3 with 15 per page starts at 31. Every
        /// case then reloads through 찾기, the arrows with the start index unchanged. Parse errors
        /// are only logged.
        /// </summary>
        private void pageClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string pageNum = ((Button)sender).Content.ToString();
                int 버튼번호;
                int i;
                switch (pageNum)
                {
                    case ">" :
                             버튼번호 = int.Parse(PageButton1.Content.ToString());
                             if (버튼번호 == 21) return;
                             else
                             {
                                 for (i = 0; i < 10; i++)
                                 {
                                     LB[i].Content = 버튼번호 + i + 10;
                                 }
                             }
                             break;
                    case "<" :
                             버튼번호 = int.Parse(PageButton1.Content.ToString());
                             if (버튼번호 == 1) return;
                             else
                             {
                                 for (i = 0; i < 10; i++)
                                 {
                                     LB[i].Content = 버튼번호 - 10 + i;
                                 }
                             }
                             break;
                    default :
                             Num.스타트인덱스 = Num.몇개 * (int.Parse(pageNum) - 1) + 1;
                             break;
                }
                찾기();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns false and closes the progress bar after a failed load, and returns false and
        /// restarts through StartPoint when the list is empty. Only a successful, non-empty load
        /// returns true.
        /// </summary>
        bool protection()
        {
            if (!this.accessComplte)
            {
                closePbar();
                return false;
            }
            if (infos == null || infos.Count < 1)
            {
                StartPoint();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Falls back to a keyword search from the first result. The mode, index and keyword are
        /// written to Settings, and the box is filled from the saved text or "piano" when it is
        /// blank. It then draws the grid and resets the page labels; errors are shown in a dialog.
        /// </summary>
        async void StartPoint()
        {
            closePbar();

            search_based = youtubeinfo.search;
            Num.스타트인덱스 = 1;
            Settings.Default.YoutubeIndex = 1;

            if (String.IsNullOrWhiteSpace(this.검색박스.Text))
            {
                var se = Settings.Default;
                if (se.YoutubeText == "") se.YoutubeText = "piano";
                this.검색박스.Text = se.YoutubeText;
            }
            Settings.Default.YoutubeText = this.검색박스.Text;

            try
            {
                this.infos = await LoadVideosKey(this.검색박스.Text);
                this.캔바스에썸네일등장(this.infos);
                this.startPageNum();
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "유투브 검색", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// True when the text contains any character from the bracketed class.
        /// </summary>
        public bool CheckingSpecialText(string txt)
        {
            string spc = @"[~!@\#$%^&*\()\=+|\\/:;?""<>']";
            Regex regex = new Regex(spc);
            return regex.IsMatch(txt);
        }

        /// <summary>
        /// Formats through the shared builder, copies the result and empties the builder before
        /// returning it. The overload below returns its text through value2.
        /// </summary>
        string MySB(string format, string value)
        {
            AppState.SB.AppendFormat(format, value);
            value = AppState.SB.ToString();
            AppState.SB.Length = 0;
            return value;
        }

        string MySB(string format, int value, string value2, string value3)
        {
            AppState.SB.AppendFormat(format, value, value2, value3);
            value2 = AppState.SB.ToString();
            AppState.SB.Length = 0;
            return value2;
        }
        /// <summary>
        /// Builds a feed URL for the current search_based, asking for 15 entries starting at
        /// Num.스타트인덱스. The keyword is inserted exactly as passed. Search mode parses the RSS items
        /// directly; the other modes go through SyndicationFeed, and both keep at most Num.몇개
        /// entries. On any exception, accessComplte becomes false, a dialog is shown, and the infos
        /// field is returned, which may still hold the previous page.
        /// </summary>
        public async Task<List<YTube>> LoadVideosKey(string keyWord)
        {
            try
            {
                switch (search_based)
                {
                    case youtubeinfo.search:
                        searCh = AppState.SB.AppendFormat("http://gdata.youtube.com/feeds/api/videos?q={0}&alt=rss&start-index={1}&max-results=15&v=2", keyWord, Num.스타트인덱스).ToString();
                        break;
                    case youtubeinfo.today :
                        searCh = AppState.SB.AppendFormat(@"http://gdata.youtube.com/feeds/api/standardfeeds/KR/most_popular?time=today&start-index={0}&max-results=15&v=2", Num.스타트인덱스).ToString();
                        break;
                    case youtubeinfo.entertain:
                        searCh = AppState.SB.AppendFormat("https://gdata.youtube.com/feeds/api/standardfeeds/KR/most_popular_Entertainment?time=today&start-index={0}&max-results=15", Num.스타트인덱스).ToString();
                        break;
                    case youtubeinfo.author:
                        searCh = AppState.SB.AppendFormat("http://gdata.youtube.com/feeds/api/videos?author={0}&v=2&start-index={1}&max-results=15", keyWord, Num.스타트인덱스).ToString();
                        break;
                    case youtubeinfo.playlist:
                        searCh = AppState.SB.AppendFormat(@"https://gdata.youtube.com/feeds/api/playlists/{0}?&start-index={1}&max-results=15&v=2", keyWord, Num.스타트인덱스).ToString();
                        break;
                    default :
                        searCh = keyWord;
                        break;
                }
                // Each case copies the builder's text into searCh, so the builder can be emptied
                // once here.
                AppState.SB.Length = 0;

                if (search_based == youtubeinfo.search)
                {
                    var client = new System.Net.Http.HttpClient();
                    using (var response = await client.GetAsync(searCh))
                    {
                        if (response.IsSuccessStatusCode) 
                        {
                            using (var stream = await response.Content.ReadAsStreamAsync())
                            {
                                // Namespaces for the media group and thumbnail elements and for
                                // the uploaderId and videoid elements.
                                System.Xml.Linq.XNamespace media = "http://search.yahoo.com/mrss/"; ;
                                System.Xml.Linq.XNamespace yt = "http://gdata.youtube.com/schemas/2007";
                                // The reader refuses DTDs and has no XmlResolver, so no external
                                // resources are loaded while parsing.
                                System.Xml.Linq.XElement xml = System.Xml.Linq.XElement.Load(System.Xml.XmlReader.Create(stream, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }));
                                // First() throws when any item lacks a thumbnail, uploaderId or
                                // videoid, which sends the whole load to the catch.
                                this.infos = xml.Descendants("item").Select(x => new YTube
                                {
                                    title = x.Element("title").Value,
                                    author = x.Element("author").Value,
                                    thumb = x.Elements(media + "group").Elements(media + "thumbnail").Select(el => el.Attribute("url").Value).First(),
                                    user = x.Elements(media + "group").Elements(yt + "uploaderId").Select(el => el.Value).First(),
                                    video = x.Elements(media + "group").Elements(yt + "videoid").Select(el => el.Value).First()
                                })
                                  .Take(Num.몇개)
                                  .ToList();
                            }
                        }
                        else
                        {
                            // Throws HttpRequestException for the failed status, which takes the
                            // catch path.
                            response.EnsureSuccessStatusCode();
                        }
                    }
                }
                else
                {
                    var requset = WebRequest.Create(searCh);
                    using (var response = await requset.GetResponseAsync()) 
                    using (var stream = response.GetResponseStream())
                    using (var reader = System.Xml.XmlReader.Create(stream)) 
                    {
                        // author reads the first author, and video takes the text between the
                        // first and second '=' of the item's first link.
                        var feed = SyndicationFeed.Load(reader);
                        infos = feed.Items
                            .Select(item => new YTube
                            {
                                title = item.Title.Text,
                                author = item.Authors[0].Name,
                                thumb = GetAttributeFromGroup(item.ElementExtensions, "thumbnail", "url"),
                                user = GetAttributeFromGroup(item.ElementExtensions, "uploaderId", null),
                                video = item.Links.FirstOrDefault().Uri.AbsoluteUri.Split('=')[1]
                            })
                            .Take(Num.몇개)
                            .ToList();
                    }
                }
                // Set only after the list was built, so protection can tell a successful load from
                // a failed one.
                accessComplte = true;
                return infos;
            }
            catch (Exception ex)
            {
                accessComplte = false;
                ModernDialog.ShowMessage(ex.Message, "유투브 검색", MessageBoxButton.OK);
            }
            return infos;
        }

        /// <summary>
        /// Scans the extensions for an element whose local name is "group" and returns the first
        /// child with local name elementName. It returns the child's text when attributeName is
        /// null, otherwise that attribute's value, and null when nothing matches. Only local names
        /// are compared, so namespaces are ignored.
        /// </summary>
        private string GetAttributeFromGroup(SyndicationElementExtensionCollection seec, string elementName, string attributeName)
        {
            foreach (var extension in seec)
            {
                var node = extension.GetObject<System.Xml.Linq.XElement>();
                if (node.Name.LocalName == "group")
                {
                    foreach (var element in node.Elements())
                    {
                        if (element.Name.LocalName == elementName)
                        {
                            if (attributeName == null)
                                return element.Value;
                            else
                                return element.Attribute(attributeName).Value;
                        }
                    }
                }
            }
            return null;
        }
    }
}
