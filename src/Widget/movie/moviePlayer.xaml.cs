/*
 * Keeps a saved list of video files, plays the chosen one in a separate movie window and overlays
 * up to two SMI subtitle tracks on that window. Files enter through an open dialog or by drag and
 * drop, and the list is written to movieList.xml after each change. Playing a file resets all
 * subtitle state and hooks the new window's timer to 타임라인_진행, which updates the subtitle text on
 * each tick. Subtitle files are read and parsed on the thread pool in 자막열기. The first track must
 * be aligned to the playback position by 싱크맞추기 before readComplete1 lets ticks show it, while the
 * second track is looked up by time on every tick.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Linq;

namespace FirstFloor.ModernUI.App.Widget.movie
{
    public partial class moviePlayer : UserControl, IContent
    {
        /// <summary>
        /// One parsed SYNC entry: its start time in milliseconds, the P Class value, and its text
        /// with markup removed.
        /// </summary>
        class MySMI
        {
            public int SYNC_START { get; private set; }
            public string CLASS { get; private set; }
            public string CONTEXT { get; private set; }

            public MySMI(int start, string name, string text)
            {
                SYNC_START = start;
                CLASS = name;
                CONTEXT = ConvertString(text);
            }

            /// <summary>
            /// Removes "&amp;nbsp;", turns "&lt;br&gt;" into a newline, then strips tags one at a
            /// time, so "&lt;font color=red&gt;Hi&lt;/font&gt;" becomes "Hi"; if an exception is
            /// thrown, the text stripped so far is returned.
            /// </summary>
            string ConvertString(string str)
            {
                str = str.Replace("&nbsp;", "");
                str = str.Replace("<br>", "\n");

                int start = 0, end = 0;
                try
                {
                    while (true)
                    {
                        // Each pass removes the span from the first '<' through the first '>', and
                        // the loop ends once no '<' is left.
                        if ((start = str.IndexOf("<")) == -1) break;
                        start = str.IndexOf("<");
                        end = str.IndexOf(">");
                        str = str.Remove(start, end - start + 1);
                    }
                    return str;
                }
                catch
                {
                    return str;
                }

            }
        }

        /// <summary>
        /// Static so that the static 싱크맞추기 overload can reach them; listSMI1 is shown entry by
        /// entry through smi_index, while listSMI2 is searched by time.
        /// </summary>
        static List<MySMI> listSMI1 = new List<MySMI>();
        static List<MySMI> listSMI2 = new List<MySMI>();

        observable ob;
        bool isFirst = true;
        /// <summary>
        /// Set when the list was empty before files were added, so that the first addition rebinds
        /// the list and selects the first item.
        /// </summary>
        bool 목록이_하나도_없다 = false;

        /// <summary>
        /// Index of the next listSMI1 entry to show; 진행하자 shows it once playback reaches its
        /// SYNC_START, then moves on.
        /// </summary>
        static int smi_index = 0;
        /// <summary>
        /// While waiting, this counts the seconds shown in the waiting message; after a sync it
        /// holds the listSMI1 count and marks the end of the first track.
        /// </summary>
        int sync_index = 0;
        /// <summary>
        /// Set by 싱크맞추기 once playback is inside the subtitle range; wait() then shows the
        /// completion notice and stops its timer.
        /// </summary>
        bool reached;
        DispatcherTimer timer;
        public static bool readComplete1 = false;
        public static bool readComplete2 = false;
        public static 자막친구들 자막친구1, 자막친구2;

        public moviePlayer()
        {
            InitializeComponent();

            // When this check fails, the constructor returns before drop handling is wired, so
            // drag and drop stays off.
            if (!MyBool.isWinMediaIndstalled)
            {
                ModernDialog.ShowMessage("윈도우미디어플레이어가 설치되어 있지 않습니다. 동영상은 윈도우미디어플레이어를 경유해서 파일을 재생합니다.", "윈도우미디어플레이어 설치요망", MessageBoxButton.OK);
                return;
            }
            bdVideo.AllowDrop = true;
            bdVideo.DragOver += new DragEventHandler(bdVideo_DragOver);
            bdVideo.Drop += new DragEventHandler(bdVideo_Drop);
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {

        }

        /// <summary>
        /// Clears the list and drops ob so that the next OnNavigatedTo builds a new one and rereads
        /// the file.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (ob != null)
            {
                ob.listCollection.Clear();
                _list.ItemsSource = null;
                ob = null;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            if (ob == null)
            {
                ob = new observable();
                ReadData();
            }
        }

        /// <summary>
        /// Binds the list to the file's contents. On the first call, a null result makes it write
        /// the file and read again; isFirst is cleared first, so this retry happens at most once.
        /// </summary>
        void ReadData()
        {
            _list.ItemsSource = ob.ReadData(Str.directory("movieList.xml"));

            if (isFirst)
            {
                isFirst = false;
                if (_list.ItemsSource == null)
                {
                    writeData();
                    ReadData();
                }
            }
        }

        void writeData()
        {
            ob.writeData(Str.directory("movieList.xml"));
        }


        void topmost(Window win, bool state)
        {
            if (win != null) win.Topmost = state;
        }



        /// <summary>
        /// The movie window loses Topmost while the dialog is open, so the dialog isn't hidden
        /// behind it, and regains it afterwards.
        /// </summary>
        private void Open_Executed()
        {
            topmost(AppState.movieWin, false);
            // Emptiness is checked before adding, because after the additions the count is no
            // longer zero.
            if (zero_media()) 목록이_하나도_없다 = true;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = "(mp4,wmv,avi)|*.mp4;*.wmv;*.avi|All files (*.*)|*.*";
            if (ofd.ShowDialog() == true)
            {
                foreach (string path in ofd.FileNames)
                {
                    FileInfo fi = new FileInfo(path);
                    ob.listCollection.Add(new listBoxItem() { FileName = fi.Name, FilePath = path });
                }
                writeData();
                if (목록이_하나도_없다)
                {
                    ReadData();
                    _list.SelectedIndex = 0;
                    목록이_하나도_없다 = false;
                }
                지우기버튼.IsEnabled = true;
            }
            topmost(AppState.movieWin, true);
        }

        bool zero_media()
        {
            if (ob.listCollection.Count == 0)
            {
                return true;
            }
            else return false;
        }

        private void MouseDoubleClick_ListBox(object sender, MouseButtonEventArgs e)
        {
            // A double click with the right button held does not start playback.
            if (Mouse.RightButton == MouseButtonState.Pressed) return;

            play_movie_start(_list.SelectedIndex);
        }

        public void play_movie_start(int i)
        {
            // A negative index, which is what SelectedIndex gives with no selection, is ignored.
            if (i < 0) return;
            string path = ob.listCollection[i].FilePath;
            try
            {
                // Clears both tracks, the flags and any wait timer from the previous movie.
                // smi_index stays as it is, but ticks do nothing until 싱크맞추기 sets it again.
                readComplete1 = false;
                readComplete2 = false;
                reached = false;
                if (timer != null) timer.Stop();    //앞 영화의 싱크 대기 타이머
                timer = null;
                sync_index = 0;
                자막친구1 = 자막친구2 = null;
                listSMI1.Clear();
                listSMI2.Clear();
                if (File.Exists(path))
                {
                    if (AppState.movieWin != null)
                    {
                        // Any existing movie window is unregistered and closed first, so one movie
                        // window exists at a time.
                        MyList.window.Remove(AppState.movieWin);
                        AppState.movieWin.Close();
                        AppState.movieWin = null;
                    }

                    AppState.movieWin = new movieWindow(false);

                    MyList.window.Add(AppState.movieWin);

                    movieWindow win = AppState.movieWin;
                    win.video.Source = new Uri(path, UriKind.Absolute);

                    // A 720 by 405 window (16:9). Example: with Void.mainLeft 1200 it sits at Left
                    // 480, and with Num.waHeight 1040 it gets Top 635, so its bottom edge meets
                    // that height.
                    win.Width = 720;
                    win.Height = 405;
                    if (Void.mainLeft != 0) win.Left = Void.mainLeft - win.Width;
                    else win.Left = Void.mainWidth;
                    win.Top = Num.waHeight - win.Height;

                    win.Show();
                    win.video.Play();

                    // Handlers are attached to the freshly created window, so they are never added
                    // twice to the same timer.
                    win.timer.Tick += new EventHandler(타임라인_진행);
                    win.ClickEvent += 자막클릭;
                }
                else
                {
                    // The item removed is _list.SelectedItem, which matches index i when playback
                    // starts from a double click.
                    ModernDialog.ShowMessage(ob.listCollection[i].FileName + " 을 읽을 수 없습니다. 리스트에서 제거되었습니다.", "파일을 찾을 수 없습니다", MessageBoxButton.OK);
                    ob.listCollection.Remove((listBoxItem)_list.SelectedItem);
                    writeData();
                }
            }
            catch (Exception ex)
            {
                // On any exception, a path containing ".mkv" gets the codec prompt, and other
                // paths get an error message that includes the exception text.
                if (path.Contains(".mkv"))
                {
                    if (ModernDialog.ShowMessage("mkv파일 실행하려면, 코덱을 설치해야 합니다. 코덱 다운받으러 갈까요?", "코덱 다운받으러 가기", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start("http://software.naver.com/software/summary.nhn?softwareId=MFS_100875&categoryId=C0500000");
                    }

                }
                else ModernDialog.ShowMessage(path + " 을 재생할 수 없습니다.\n" + ex.Message, "재생 오류", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Runs on each tick of the movie window's timer and does nothing until the first track is
        /// synced. While smi_index is 0, it also waits until the media reports a duration.
        /// </summary>
        private void 타임라인_진행(object sender, EventArgs e)
        {
            if (!readComplete1) return;

            if (smi_index > 0)
            {
                진행하자();
            }
            else
            {
                MediaElement mediaplayer = AppState.movieWin.video;
                if (mediaplayer.Source != null && mediaplayer.NaturalDuration.HasTimeSpan)
                {
                    진행하자();
                }
            }
        }

        void 진행하자()
        {
            if (readComplete2)  //두번째 자막은 제 줄 수와 시간으로 찾는다
            {
                // FindLast takes the last entry starting at or before the position; with starts
                // 1000, 3000 and 5000 and position 3500, it shows the 3000 entry, and before 1000
                // the text becomes null.
                자막친구2.자막친구들텍스트블럭.Text = listSMI2.FindLast(x => x.SYNC_START <= AppState.movieWin.video.Position.TotalMilliseconds)?.CONTEXT;
            }
            // When smi_index equals sync_index, every first-track entry has been shown.
            if (smi_index == sync_index) return;
            // At most one entry advances per tick, and the shown text stays until the next entry's
            // start is reached.
            if (AppState.movieWin.video.Position.TotalMilliseconds >= listSMI1[smi_index].SYNC_START)
            {
                자막친구1.자막친구들텍스트블럭.Text = listSMI1[smi_index].CONTEXT;



                smi_index++;
            }
        }

        private void 개별파일지우기(object sender, MouseButtonEventArgs e)
        {
            // The item to remove is the DataContext of the clicked element. Once the list is
            // empty, the movie window's source is cleared.
            ob.listCollection.Remove((listBoxItem)((FrameworkElement)sender).DataContext);
            writeData();

            if (zero_media())
                if (AppState.movieWin != null)
                    AppState.movieWin.video.Source = null;
        }

        private void 버튼클릭(object sender, System.Windows.RoutedEventArgs e)
        {
            Button button = sender as Button;


            // The action is chosen by the button's Name.
            switch (button.Name)
            {
                case "열기":
                    Open_Executed();
                    break;
                case "지우기버튼":
                    if (ModernDialog.ShowMessage("정말 리스트 지울껴?? 파일은 보존됩니다", "목록 지우기", System.Windows.MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        if (AppState.movieWin != null)
                        {
                            MyList.window.Remove(AppState.movieWin);
                            AppState.movieWin.Close();
                            AppState.movieWin = null;
                        }
                        지우기버튼.IsEnabled = false;

                        ob.listCollection.Clear();
                        writeData();
                    }
                    break;
                case "창증가":
                    winSize(1, AppState.movieWin);
                    break;
                case "창감소":
                    winSize(2, AppState.movieWin);
                    break;
                case "자막1":
                    자막클릭(1, null);
                    break;
                case "자막2":
                    자막클릭(2, null);
                    break;
            }
        }

        /// <summary>
        /// Grows (1) or shrinks (any other value) the width by 200 and sets the height from the
        /// Num.VideoW / Num.VideoH ratio. The bottom edge stays fixed, and when the window sits
        /// left of the main window its right edge stays fixed too.
        /// </summary>
        public static void winSize(sbyte i, Window win)
        {
            if (win == null) return;

            double e = Num.VideoW / Num.VideoH;

            if (i == 1)
            {
                // Example: with a 16:9 ratio, 720 wide becomes 920 by 517.5, and Top moves up by
                // 517.5 - 405 = 112.5.
                double x = win.Width + 200, y = x / e;
                // Growing stops once the new width would reach Num.waWidth.
                if (x >= Num.waWidth) return;

                double temp = win.Height;
                win.Width = x;
                win.Height = (y);

                if (Void.mainLeft != 0)
                {
                    win.Left = win.Left - 200; //왼쪽 이동을 위해
                }


                win.Top = win.Top + temp - (y);

            }
            else
            {
                double x = win.Width - 200, y = x / e;
                double temp = win.Height;

                // Shrinking stops at 220 or less, so 420 cannot shrink to 220.
                if (x <= 220) return;

                win.Width = x;
                win.Height = (y);

                if (Void.mainLeft != 0)
                {
                    win.Left = win.Left + 200;
                }

                win.Top = win.Top + temp - (y);
            }
        }



        /// <summary>
        /// Clears the target list only when a file is chosen; a cancel returns null and leaves the
        /// list untouched.
        /// </summary>
        string getSMIfileName(List<MySMI> listsmi)
        {
            AppState.movieWin.Topmost = false;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = "*.smi";
            ofd.Filter = "자막파일 (*.smi)|*.smi";
            ofd.Multiselect = false;

            if (ofd.ShowDialog() == true)
            {
                clearHistory(listsmi);
                AppState.movieWin.Topmost = true;
                return ofd.FileName;
            }
            AppState.movieWin.Topmost = true;
            return null;
        }

        /// <summary>
        /// For the first track, this also drops readComplete1, blanks its text and resets the wait
        /// state, so the next wait() call creates a new timer.
        /// </summary>
        void clearHistory(List<MySMI> listsmi)
        {
            if (listsmi == listSMI1)
            {
                readComplete1 = false;
                자막친구1.자막친구들텍스트블럭.Text = null;
                reached = false;
                sync_index = 0;
                if (timer != null) timer.Stop();    //앞 자막의 싱크 대기 타이머
                timer = null;
            }
            listsmi.Clear();
        }



        /// <summary>
        /// The first call always loads track 1 and creates its control, whatever i is. Track 2
        /// loads only after track 1 is complete, and a null filePath opens a dialog.
        /// </summary>
        void 자막클릭(sbyte i, string filePath) //1은 첫번째 자막, 2는 두번째 자막
        {
            if (AppState.movieWin == null) return;

            if (자막친구1 == null)
            {
                자막친구1 = new 자막친구들();
                AppState.movieWin.dragCanvas.Children.Add(자막친구1);

                자막열기(listSMI1, filePath);
            }
            else
            {
                if (i == 1)
                {
                    자막열기(listSMI1, filePath);
                }
                else
                {
                    if (readComplete1)
                    {
                        if (자막친구2 == null)
                        {
                            자막친구2 = new 자막친구들();
                            AppState.movieWin.dragCanvas.Children.Add(자막친구2);
                        }
                        자막열기(listSMI2, filePath);
                    }
                }
            }
        }

        async void 자막열기(List<MySMI> listsmi, string filePath)
        {
            if (filePath == null) filePath = getSMIfileName(listsmi);
            if (string.IsNullOrEmpty(filePath)) return;

            string[] tempLines;
            string tempString;
            var sb = new StringBuilder();   //동시에 여는 자막끼리 버퍼와 목록을 나누지 않는다
            var parsed = new List<MySMI>();

            // File reading and parsing run on the thread pool; code after each await resumes on
            // the calling UI thread, where the lists and controls are changed.
            tempLines = await Task.Run<string[]>(() =>
            {
                return File.ReadAllLines(filePath, Encoding.Default);
            });

            await Task.Run(() =>
            {
                // A newline is put before each <SYNC and the lines are joined without separators,
                // so each entry ends up on one line; "<SYNC Start=1000><P Class=X>Hi" followed by
                // "<br>there" becomes one entry.
                foreach (var item in tempLines)
                    sb.Append(item.Replace("<SYNC", "\n<SYNC"));
            });

            var strReader = new StringReader(sb.ToString());
            sb.Length = 0;

            tempString = null;

            // Group 1 is the start value, group 2 the class and group 3 the rest of the line; the
            // lazy groups stop at the first '>'.
            var rx = new Regex("<SYNC Start=(.*?)><P Class=(.*?)>(.*?)$", RegexOptions.IgnoreCase);
            try
            {
                await Task.Run(() =>
                    {
                        while ((tempString = strReader.ReadLine()) != null)
                        {
                            if (rx.IsMatch(tempString))
                            {
                                Match match = rx.Match(tempString);
                                string start = match.Groups[1].Value;
                                string name = match.Groups[2].Value;
                                string context = match.Groups[3].Value;

                                // A non-numeric start value makes int.Parse throw. The catch then
                                // shows a message and returns before the list is replaced.
                                parsed.Add(new MySMI(int.Parse(start), name, context));
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                ModernDialog.ShowMessage(filePath + " 자막을 읽을 수 없습니다.\n" + ex.Message, "자막 오류", MessageBoxButton.OK);
                return;
            }

            // Cleared again here because paths from drag and drop never go through getSMIfileName.
            clearHistory(listsmi);
            listsmi.AddRange(parsed);
            if (listsmi.Count == 0) return;     //SYNC 줄이 하나도 없는 파일
            // Track 2 is marked complete at once, while track 1 must first be aligned to the
            // playback position.
            if (listsmi == listSMI2) approvedCompletion(listsmi);   //첫째 자막의 싱크와 번호는 건드리지 않는다
            else 싱크맞추기(listsmi);
        }

        /// <summary>
        /// The first call, with sync_index at 0, starts a one-second timer that calls wait() again
        /// on each tick. Every call that is not yet reached shows the count and increments it,
        /// including calls made by 싱크맞추기's retries.
        /// </summary>
        void wait()
        {
            if (sync_index == 0)
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += (s, e) => wait();
                timer.Start();
            }

            if (reached)
            {
                var notice = "sync smi Completion";
                자막친구1.자막친구들텍스트블럭.Text = notice;
                timer.Stop();
                timer = null;
                reached = false;
                // The callback clears the text only if it still shows the notice, so a subtitle
                // drawn in the meantime is kept.
                AfterDelay.invoke(3, () =>
                {
                    if (자막친구1.자막친구들텍스트블럭.Text == notice)
                        자막친구1.자막친구들텍스트블럭.Text = notice = null;
                    else notice = null;
                });
            }
            else
            {
                자막친구1.자막친구들텍스트블럭.Text = "smi sync time colapsed " + sync_index + "s";
                sync_index++;
            }
        }

        /// <summary>
        /// Pauses the video and the tick timer while it chooses smi_index. Before the first entry,
        /// it resumes playback, counts the wait and retries after 5 seconds, unless the movie
        /// window has been replaced.
        /// </summary>
        async void 싱크맞추기(List<MySMI> listsmi)
        {
            var live = AppState.movieWin;
            if (live.video.Source == null || !live.video.NaturalDuration.HasTimeSpan)
            {
                MessageBox.Show("영상파일을 여세용~");
                return;
            }

            live.video.Pause();
            live.timer.Stop();

            // listsmi has at least one entry here, because 자막열기 returns on an empty list.
            if (live.video.Position.TotalMilliseconds < listsmi[0].SYNC_START)
                //구간 밖일 경우
            {
                live.video.Play();
                live.timer.Start();
                wait();
                await Task.Delay(5000);
                if (live != AppState.movieWin) return;    //그 사이 다른 영화로 바뀌었다
                싱크맞추기(listsmi);
                return;
            }
            else
            {
                reached = true;
                // Example: with starts 1000, 3000 and 5000, position 3500 gives smi_index 2 and
                // position 6000 gives 3, the end marker, so nothing more is shown.
                sync_index = listsmi.Count();

                for (var i = 0; i <= sync_index; i++)
                {
                    if (i == sync_index || live.video.Position.TotalMilliseconds < listsmi[i].SYNC_START)   //마지막 자막 뒤면 끝 번호에 둔다
                    {
                        smi_index = i;

                        live.video.Play();
                        live.timer.Start();
                        // Setting readComplete1 here is what lets 타임라인_진행 start showing the track.
                        approvedCompletion(listsmi);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Static overload that finds smi_index in listSMI1 again for the current position. It
        /// leaves reached, sync_index and the completion flags alone, and it reads listSMI1[0], so
        /// a track must already be loaded.
        /// </summary>
        public static async void 싱크맞추기()
        {
            var listsmi = listSMI1;
            var live = AppState.movieWin;
            if (live.video.Source == null || !live.video.NaturalDuration.HasTimeSpan)
            {
                MessageBox.Show("영상파일을 여세용~");
                return;
            }

            live.video.Pause();
            live.timer.Stop();

            if (live.video.Position.TotalMilliseconds < listsmi[0].SYNC_START)
            {
                live.video.Play();
                live.timer.Start();
                await Task.Delay(5000);
                if (live != AppState.movieWin) return;    //그 사이 다른 영화로 바뀌었다
                싱크맞추기();
                return;
            }
            else
            {
                for (var i = 0; i <= listsmi.Count(); i++)
                {
                    if (i == listsmi.Count() || live.video.Position.TotalMilliseconds < listsmi[i].SYNC_START)   //마지막 자막 뒤면 끝 번호에 둔다
                    {
                        smi_index = i;

                        live.video.Play();
                        live.timer.Start();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag for the given track and sizes its control to the window width. Track 1 is
        /// also placed 100 pixels above the window's bottom edge on the canvas.
        /// </summary>
        void approvedCompletion(List<MySMI> listsmi)
        {
            if (listsmi == listSMI1)
            {
                readComplete1 = true;
                자막친구1.Width = AppState.movieWin.Width;
                자막친구1.SetValue(Canvas.TopProperty, AppState.movieWin.Height - 100);

            }
            else
            {
                readComplete2 = true;
                자막친구2.Width = AppState.movieWin.Width;
            }
        }

        void bdVideo_DragOver(object sender, DragEventArgs e)
        {
            // 탐색기에서 이 프로그램으로 드래그 하면 이 이벤트가 발생한다.
            // e.Effects*** 를 탐색기에 인식돼야 target:이 초록색 커서로 바뀐다.

            if ((e.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy) // 드래그 커서 표시
            {
                // Only file drops get the Copy effect; any other data is refused.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else e.Effects = DragDropEffects.None;

                e.Handled = true; // 처리 완료
            }
        }

        /// <summary>
        /// Dropped videos are appended to the list; a .smi file loads as track 2 once track 1 is
        /// complete, and as track 1 otherwise. Other files are ignored, and the list is saved once
        /// after the loop.
        /// </summary>
        void bdVideo_Drop(object sender, DragEventArgs e)
        {
            string[] data = e.Data.GetData(DataFormats.FileDrop) as string[];

            foreach (string path in data)
            {
                FileInfo fi = new FileInfo(path);
                if (fi.Extension.Equals(".avi", StringComparison.OrdinalIgnoreCase)
                    || fi.Extension.Equals(".wmv", StringComparison.OrdinalIgnoreCase)
                    || fi.Extension.Equals(".mp4", StringComparison.OrdinalIgnoreCase)
                    || fi.Extension.Equals(".mkv", StringComparison.OrdinalIgnoreCase))
                {
                    ob.listCollection.Add(new listBoxItem() { FileName = fi.Name, FilePath = path });
                }
                else if (fi.Extension.Equals(".smi", StringComparison.OrdinalIgnoreCase))
                {
                    if (readComplete1) 자막클릭(2, path);
                    else 자막클릭(1, path);
                }

            }
            writeData();
            e.Handled = true;
        }

    }
}
