/*
 * Runs the main window as a shell appbar docked to the left or right screen edge, and also holds
 * startup chores and static state shared across the app. The constructor sizes the window to the
 * saved edge, applies the theme, creates missing data files, requests missing alarm sounds and
 * plays a random one, then picks the start page and may check an RSS feed for a newer version.
 * Once a window handle exists, OnSourceInitialized hooks WndProc and registers the appbar.
 * WndProc, Window_LocationChanged and showhideDock then unregister it, recompute the edge and
 * register it again as the user drags, hides or shows the dock. Closing unregisters the bar and
 * saves settings, while AppState, MyBool, Num and Str hold process-wide statics, including one
 * StringBuilder reused for formatting.
 */
using FirstFloor.ModernUI.App.Dialog;
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.App.Server;
using FirstFloor.ModernUI.App.Youtube;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel.Syndication;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml;

namespace FirstFloor.ModernUI.App
{
    /// <summary>
    /// 메인.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class 메인 : ModernWindow
    {
        #region AppBar
        /// <summary>
        /// ABM_* values are shell appbar message codes passed to SHAppBarMessage. ABE_* are the
        /// edges stored in Settings.Default.uEdge, and WM_* are the window messages WndProc
        /// watches.
        /// </summary>
        private const int ABM_NEW = 0;
        private const int ABM_REMOVE = 1;
        private const int ABM_QUERYPOS = 2;
        private const int ABM_SETPOS = 3;
        private const int ABN_POSCHANGED = 1;
        private const int ABE_LEFT = 0;
        private const int ABE_RIGHT = 2;
        private const int WM_NCLBUTTONDOWN = 161;
        private const int WM_EXITSIZEMOVE = 562;
        /// <summary>
        /// Message id from RegisterWindowMessage in RegisterBar. The shell sends it back with
        /// ABN_POSCHANGED in wParam, and WndProc handles that case.
        /// </summary>
        private int uCallBack;
        /// <summary>
        /// True between ABM_NEW and ABM_REMOVE, so neither message is sent twice in a row.
        /// </summary>
        private bool fBarRegistered = false;
        /// <summary>
        /// Set on a non-client mouse-down and cleared when the move ends, so Window_LocationChanged
        /// can tell a user drag apart from other moves.
        /// </summary>
        private bool nclbd = false;

        /// <summary>
        /// Mirrors the Win32 APPBARDATA layout. Sequential layout keeps the field order for
        /// marshalling, and cbSize must hold the marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public RECT rc;
            public IntPtr lParam;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("SHELL32", CallingConvention = CallingConvention.StdCall)]
        private static extern uint SHAppBarMessage(int dwMessage, ref APPBARDATA pData);
        #endregion
        #region API calls
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 RegisterWindowMessage(String msg);
        [DllImport("User32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern bool MoveWindow(IntPtr hWnd, Int32 x, Int32 y, Int32 cx, Int32 cy, bool repaint);
        #endregion API calls

        #region Common routines
        /// <summary>
        /// Registers the window as an appbar only when it is not already registered, then positions
        /// it at once through ABSetPos. In every case it records the current Left and the work-area
        /// height into shared statics, so they reflect any space the shell has just reserved.
        /// </summary>
        private void RegisterBar()
        {
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            System.Windows.Interop.HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(wndHelper.Handle);

            // Fill out the AppBarData struct
            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd); // must fill in the cbSize
            abd.hWnd = hWndSource.Handle; // must fill out the hWnd from the source (our form)
            if (!fBarRegistered)
            {
                // Not registered? give the Form a CallBack so we can get AppBarMessages
                this.uCallBack = RegisterWindowMessage("AppBarMessage");

                // Fill out the Struct with our new settings for a new AppBar
                abd.uCallbackMessage = uCallBack;
                SHAppBarMessage(ABM_NEW, ref abd);

                // Mark the flag 
                fBarRegistered = true;
                // ABSetPos does nothing while fBarRegistered is false, so the flag has to be set
                // before this call.
                ABSetPos();
            }

            Void.mainLeft = this.Left;
            Num.waHeight = SystemParameters.WorkArea.Height;
        }
        /// <summary>
        /// Removes the registration if one exists and refreshes the same statics as RegisterBar.
        /// Any exception is swallowed, so closing or moving never fails here.
        /// </summary>
        private void UnregisterBar()
        {
            try
            {
                WindowInteropHelper wndHelper = new WindowInteropHelper(this);
                System.Windows.Interop.HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(wndHelper.Handle);
                APPBARDATA abd = new APPBARDATA();
                abd.cbSize = Marshal.SizeOf(abd); // must fill in the cbSize
                abd.hWnd = hWndSource.Handle; // must fill out the hWnd from the source (our form)

                if (fBarRegistered)
                {
                    // if we're registered with Windows remove the registration
                    SHAppBarMessage(ABM_REMOVE, ref abd);
                    fBarRegistered = false;
                }

                Void.mainLeft = this.Left;
                Num.waHeight = SystemParameters.WorkArea.Height;
            }
            catch { }
        }
        /// <summary>
        /// Requests a full-height rectangle on the saved edge, as wide as the window, and lets
        /// ABM_QUERYPOS adjust it. It then commits the rectangle with ABM_SETPOS and moves the
        /// window onto the result. Example: on a 1920-wide primary screen with a 300-wide window on
        /// the right edge, the request is left 1620, right 1920, top 0 and bottom equal to the
        /// screen height.
        /// </summary>
        private void ABSetPos()
        {
            if (fBarRegistered)
            {
                WindowInteropHelper wndHelper = new WindowInteropHelper(this);
                System.Windows.Interop.HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(wndHelper.Handle);
                APPBARDATA abd = new APPBARDATA();
                abd.cbSize = Marshal.SizeOf(abd); // must fill in the cbSize
                abd.hWnd = hWndSource.Handle; // must fill out the hWnd from the source (our form)
                abd.uEdge = Settings.Default.uEdge; // Set the Edge from the saved setting
                // Set the Bounds of the bar

                abd.rc.top = 0; // Full Height
                abd.rc.bottom = (int)Num.pscreenHeight; // Full Height

                if (abd.uEdge == ABE_LEFT)
                {
                    abd.rc.left = 0; // Set the bounds Width
                    abd.rc.right = (int)this.ActualWidth; // Set the bounds Width
                }
                else
                {
                    abd.rc.right = (int)Num.pscreenWidth; // Set the bounds Width
                    abd.rc.left = abd.rc.right - (int)this.ActualWidth; // Set the bounds Width
                }

                // obtain our position from the OS
                SHAppBarMessage(ABM_QUERYPOS, ref abd);
                SHAppBarMessage(ABM_SETPOS, ref abd);
                MoveWindow(abd.hWnd, abd.rc.left, abd.rc.top, abd.rc.right - abd.rc.left, abd.rc.bottom - abd.rc.top, true);
                Void.위젯위치안으로();
            }
        }
        #endregion
        /// <summary>
        /// adjustSize stores this window in AppState.mainWindow before the other startup steps run.
        /// </summary>
        public 메인()
        {
            InitializeComponent();
            adjustSize();
            theme();
            sound();
            welcome();

            this.KeyUp += new KeyEventHandler(mainKeyUp);
        }

        /// <summary>
        /// Detects Windows Media Player by reading PlayerVersion from the registry and stores the
        /// result in MyBool. It then places the window at the top of the saved edge with the
        /// work-area height. Example: edge ABE_RIGHT, screen width 1920 and Width 300 give Left
        /// 1620. The return value is always false.
        /// </summary>
        private bool adjustSize()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey
                                            (@"SOFTWARE\Microsoft\MediaPlayer\PlayerUpgrade", false);
            string playerVersion = null;
            if (key != null)
                playerVersion = (string)key.GetValue("PlayerVersion");
            // Close runs only when the key opened. A missing key leaves playerVersion null, which
            // counts as not installed.
            key?.Close();

            if (playerVersion != null)
                MyBool.isWinMediaIndstalled = true;
            else
                MyBool.isWinMediaIndstalled = false;

            int edge = Settings.Default.uEdge;
            this.Top = 0;
            this.Height = SystemParameters.WorkArea.Height;

            if (edge == ABE_LEFT)
                this.Left = 0;
            else
                this.Left = Num.pscreenWidth - this.Width;

            AppState.mainWindow = this;

            return false;
        }

        /// <summary>
        /// Applies the saved theme index. It passes false when the saved accent colour is the
        /// literal none and true otherwise, and always returns false.
        /// </summary>
        private bool theme()
        {
            if (Settings.Default.악센트컬러 == "none")
                Void.theme_change(Settings.Default.theme_index, false);
            else
                Void.theme_change(Settings.Default.theme_index, true);

            return false;
        }

        /// <summary>
        /// Ensures the minichat_data folder and its seven data files exist, creating each missing
        /// file empty. It then requests any missing Alarm00 to Alarm09 mp3 files, plays a random
        /// one if it exists, and publishes the MediaElement in AppState.
        /// </summary>
        private bool sound()
        {
            string[] array_path = { "minichat_data\\category.txt", "minichat_data\\channelList.xml", 
                                      "minichat_data\\favorite.xml", "minichat_data\\fileRenamer.txt",
                                      "minichat_data\\movieList.xml", "minichat_data\\music_list.txt",
                                      "minichat_data\\ytubeFavorite.xml"};

            if (!Directory.Exists("minichat_data\\"))
            {
              Directory.CreateDirectory("minichat_data\\");

                  foreach(string path in array_path)
                  {
                      // FileMode.Create creates the file, or truncates it if it already exists.
                      // The block itself writes no content.
                      using (StreamWriter sw = new StreamWriter(File.Open(path, FileMode.Create), System.Text.Encoding.UTF8))
                      { }
                  }

                  // On a fresh folder all ten downloads are requested. An exception while starting
                  // one skips the rest and is shown in a message box.
                  try
                  {
                      for (int i = 0; i < 10; i++)
                      {
                          getMP3(i);
                      }
                  }
                  catch (Exception ex)
                  {
                      MessageBox.Show(ex.Message);
                  }
            }
            else
            {
                foreach (string path in array_path)
                {
                    if (!File.Exists(path))
                    {
                        using (StreamWriter sw = new StreamWriter(File.Open(path, FileMode.Create), System.Text.Encoding.UTF8))
                        { }
                    }
                }

                // Each alarm file is checked separately, and only the missing ones are requested.
                for (int i = 0; i < 10; i++)
                {
                    string path = "minichat_data\\Alarm0" + (i) + ".mp3";

                    if (!File.Exists(path))
                    {
                        getMP3(i);
                    }
                }
            }

            // ran.Next(10) yields 0 to 9, so the name runs from Alarm00 to Alarm09. The shared
            // builder is cleared straight after, so its next user starts empty.
            Random ran = new Random();

            AppState.SB.AppendFormat(@"minichat_data\Alarm0{0}.mp3", ran.Next(10));
            string musicPath = AppState.SB.ToString();
            AppState.SB.Length = 0;

            // If the chosen file does not exist yet, nothing plays.
            if (File.Exists(musicPath))
            {
                MyMedia.Source = new Uri(@musicPath, UriKind.RelativeOrAbsolute);
                MyMedia.Volume = 1;
                MyMedia.Play();
            }

            AppState.미디어 = MyMedia;
                        
            return false;
        }

        /// <summary>
        /// Builds the name Alarm0 plus i plus .mp3 and hands the remote and local paths to a new
        /// Download, which replaces any earlier one in AppState.파일다운. For i = 3 the file is
        /// Alarm03.mp3, saved under minichat_data.
        /// </summary>
        private void getMP3(int i)
        {
            AppState.파일다운 = new Download();

            AppState.SB.AppendFormat("Alarm0{0}{1}", i, ".mp3");
            string fileName = AppState.SB.ToString();

            AppState.파일다운.다운받자(@"http://files.example:8070/m/etc/" + fileName, @"minichat_data\" + fileName, null);
            AppState.SB.Length = 0;
        }

        /// <summary>
        /// F8 toggles the dock with the window as sender, so no button label changes. F1 opens an
        /// alert.
        /// </summary>
        private void mainKeyUp(object sender, KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.F8:
                        showhideDock(sender, e);
                        break;

                case Key.F1:
                        Alert 도움말 = new Alert("단축키입니다", false, null);
                        도움말.Show();
                        break;
            }
        }

        /// <summary>
        /// Toggles between docked and hidden, with MyBool.hide tracking the state. Hiding turns
        /// docking off and slides the window past its nearer side until 15 pixels show; it also
        /// moves the window 100 lower and keeps it topmost. Example: Left 1620, ActualWidth 300 and
        /// a 1920-wide work area move Left to 1905. Showing turns docking back on and sets 덕스타트.
        /// </summary>
        public void showhideDock(object sender, RoutedEventArgs e)
        {
            Button toggleDockShowRestore = sender as Button;

            if (!MyBool.hide) // Hide
            {
                // When docking is already off, nothing changes, including hide.
                if (!MyBool.덕사용하기) return;

                MyBool.덕사용하기 = false;
                if (toggleDockShowRestore != null) toggleDockShowRestore.Content = "SHOW";
                if (this.Left > Num.waWidth / 2) { this.Left += ((this.ActualWidth - 15)); this.Top += 100; }
                else { this.Left -= ((this.ActualWidth - 15)); this.Top += 100; }

                this.Topmost = true;
            }
            else
            {
                if (toggleDockShowRestore != null) toggleDockShowRestore.Content = "HIDE";
                MyBool.덕사용하기 = true;
                MyBool.덕스타트 = true;
                MyBool.덕중복방지 = false;
                // The one-pixel move raises LocationChanged. Because 덕중복방지 was just cleared and
                // 덕스타트 is set, that handler calls RegisterBar, which puts the window back on its
                // edge.
                this.Left -= 1;

                this.Topmost = false;
            }

            MyBool.hide = !MyBool.hide;
        }

        /// <summary>
        /// Maps the saved startPage name to a page URI, falling back to startPage.xaml for any
        /// other value, and records the running file version in Str.version[0]. When updates are
        /// enabled, updateConfirm returns at its first pending await, so navigation is not held up
        /// by the network.
        /// </summary>
        private void welcome()
        {
            string contentUrl = null;

            switch (Settings.Default.startPage)
            {
                case "설정":
                    contentUrl = "/MyPages/preference.xaml";
                    break;

                case "위젯":
                    contentUrl = "/MyPages/WidgetPage.xaml";
                    break;

                case "테마":
                    contentUrl = "/Theme/SettingsAppearance.xaml";
                    break;

                case "미디어":
                    contentUrl = "/MyPages/List_Media.xaml";
                    break;

                case "티스토리":
                    contentUrl = "/MyPages/List_API.xaml";
                    break;

                default:
                    contentUrl = "/MyPages/startPage.xaml";
                    break;
            }

            Assembly assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            Str.version[0] = fileVersionInfo.FileVersion;

            if (Settings.Default.update)
            {
                updateConfirm();
                this.ContentSource = new Uri(contentUrl, UriKind.Relative);
            }
            else
            {
                this.ContentSource = new Uri(contentUrl, UriKind.Relative);
            }
        }

        /// <summary>
        /// Reads the RSS feed and passes the first item's title and first link to checkUpdate,
        /// because the loop breaks after one item. Network and parse failures are ignored.
        /// </summary>
        private async void updateConfirm()
        {
            try
            {
                WebRequest w = WebRequest.Create("http://blog.example/xml/rss/feed");

                using (WebResponse wr = await w.GetResponseAsync())
                using (Stream responseStream = wr.GetResponseStream())
                using (XmlReader xmlReader = XmlReader.Create(responseStream))
                {

                    SyndicationFeed syndicationFeed = SyndicationFeed.Load(xmlReader);

                    foreach (SyndicationItem item in syndicationFeed.Items)
                    {
                         checkUpdate(item.Title.Text, item.Links[0].Uri.OriginalString);
                         break;
                    }
                }
            }
            catch{}
        }
        /// <summary>
        /// Compares the normalised version number from the feed title with the running file
        /// version. When the feed is newer it asks the user, opening the download page on Yes and
        /// turning off future checks on Cancel. Str.version[1] gets the feed version with dots
        /// between digits, so title digits 1234 become 1.2.3.4.
        /// </summary>
        private void checkUpdate(string title, string url)
        {
            try
            {
                int version_num = getVersionNum(title);
                Str.version[1] = InsertCharAtDividedPosition(version_num.ToString(), 1, ".");

                Settings settings = Settings.Default;

                if (getVersionNum(Str.version[0]) < version_num)
                {
                    MessageBoxResult result =
                     ModernDialog.ShowMessage("미니챗 업데이트 버전이 나왔습니다.\n\n" +
                         "업데이트 하시겠습니까?\n\n" + "공지를 원하지 않을 경우, Cancel버튼을 눌러주세요.",
                         "Update",
                         MessageBoxButton.YesNoCancel);

                    if (result == MessageBoxResult.Yes)
                    {
                        Process.Start("https://downloads.example/update");
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        // The setting is persisted by Settings.Default.Save in Window_Closing.
                        settings.update = false;
                    }
                }
            }
            catch{ }
        }
        /// <summary>
        /// Inserts the separator after every count characters of the original string. The position
        /// k*count+(k-1) allows for the k-1 separators already inserted. With count 1, 1200 becomes
        /// 1.2.0.0.
        /// </summary>
        private string InsertCharAtDividedPosition(string str, int count, string character)
        {
            for (int k = 1; k * count + (k - 1) < str.Length; k++)
            {
                str = str.Insert((k * count + (k - 1)), character);
            }
            return str;
        }

        private int getVersionNum(string str)
        {
            try
            {
                int versionNum = int.Parse(System.Text.RegularExpressions.Regex.Replace(str, @"\D", ""));
                if (versionNum < 100) versionNum *= 100;
                else if (versionNum < 1000) versionNum *= 10;

                return versionNum;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Acts only while docking is in use. On the shell callback with ABN_POSCHANGED it
        /// reapplies the position; on a non-client mouse-down it notes a drag; when a move ends it
        /// picks the edge from the new Left and registers again. It always returns zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if(MyBool.덕사용하기)
            {
                if (msg == uCallBack)
                {
                    if (wParam.ToInt32() == ABN_POSCHANGED)
                    {
                        ABSetPos();
                        handled = true;
                    }
                }
                else if (msg == WM_NCLBUTTONDOWN) nclbd = true;
                else if (msg == WM_EXITSIZEMOVE)
                {
                    nclbd = false;
                    CalculateHorizontalEdge();
                    RegisterBar();
                }
            }

            return IntPtr.Zero;
        }
        private void RefreshTransPrev()
        {
            CalculateHorizontalEdge();
        }

        /// <summary>
        /// Picks the left edge when Left is before the primary screen's midpoint, and the right
        /// edge otherwise. Example: width 1920 with Left 700 gives ABE_LEFT, and Left 1200 gives
        /// ABE_RIGHT.
        /// </summary>
        private void CalculateHorizontalEdge()
        {
            if ((Num.pscreenWidth / 2) > this.Left) Settings.Default.uEdge = ABE_LEFT;
            else Settings.Default.uEdge = ABE_RIGHT;
        }

        /// <summary>
        /// Both the hook and the registration need a window handle, which exists from
        /// SourceInitialized onward but not in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            IntPtr wndHandle = wndHelper.Handle; // handle of the WPF window
            HwndSource hWndSource = HwndSource.FromHwnd(wndHandle);
            hWndSource.AddHook(WndProc);

            RegisterBar();
        }

        /// <summary>
        /// Keeps the shared width statics current; showhideDock compares Left against half of
        /// Num.waWidth.
        /// </summary>
        private void 메인프레임_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Void.mainWidth = this.Width;
            Num.waWidth = SystemParameters.WorkArea.Width;
        }

        /// <summary>
        /// With docking off, it unregisters once and sets 덕중복방지, so later moves are ignored until
        /// showhideDock clears the flag. With docking on, a drag in progress unregisters the bar so
        /// the window moves freely and the edge is recalculated. After a show, 덕스타트 makes it
        /// register once.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (MyBool.덕중복방지) return;
            
            if (!MyBool.덕사용하기)
            {
                UnregisterBar();
                MyBool.덕중복방지 = true;
            }
            else
            {
                if (nclbd)
                {
                    if (this.fBarRegistered)
                    {
                        UnregisterBar();
                    }
                    RefreshTransPrev();
                }

                if (MyBool.덕스타트)
                {
                    RegisterBar();
                    MyBool.덕스타트 = false;
                }
            }
        }

        /// <summary>
        /// Releases the appbar and saves the YouTube viewer state only if that viewer was opened.
        /// It writes the media notes when Widget.MediaPlayer.opt주소 is set, persists settings, then
        /// shuts down the whole application.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UnregisterBar();

            if (AppState.유투브메인 != null)
            {
                Settings.Default.YoutubeIndex = Num.스타트인덱스;
                Settings.Default.search_based = (sbyte)AppState.유투브메인.search_based;
            }
            if (Widget.MediaPlayer.opt주소 != null) Void.tryCatch("myopinion.txt", Widget.MediaPlayer.MyOpt_writeFile_from_list);   //음악 메모 저장

            Settings.Default.Save();
            Application.Current.Shutdown();
        }
    }

    /// <summary>
    /// Static references shared between windows and pages. Every use of SB in the code calls
    /// ToString and then sets Length to 0, so the builder is empty between calls.
    /// </summary>
    public class AppState
    {
        public static Widget.picture.Picture pic;
        public static Widget.movie.movieWindow movieWin;
        public static 메인 mainWindow;
        public static MediaElement 미디어;

        public static Server.Download 파일다운;
        public static YouViewer 유투브메인;
        public static Theme.progressBar pbar;

        public static StringBuilder SB = new StringBuilder();

        public static BBCodeBlock link = new BBCodeBlock();
    }
    public class MyList
    {
        public static List<Window> window = new List<Window>();
    }
    /// <summary>
    /// Static flags shared across the app. 덕사용하기 starts true, so docking is on at launch, and hide
    /// starts false, so the dock starts shown.
    /// </summary>
    public struct MyBool
    {
        public static bool 중복방지 = true, 덕사용하기 = true;

        public static bool 덕스타트, 덕중복방지;
        public static bool radioEnabled;
        public static bool isWinMediaIndstalled;
        public static bool isMediaReapeatOne;
        public static bool hide;
        public static bool t_loggedin;
        public static bool t_modified;
        public static bool picKeyOn;
        public static bool TESTMODE;

    }
    /// <summary>
    /// Static numbers. The primary screen sizes and 스타트인덱스 are read once when the type initialises,
    /// and Window_Closing writes 스타트인덱스 back to the settings.
    /// </summary>
    public struct Num
    {
        public static sbyte 몇개 = 14;

        public static double waWidth;
        public static double waHeight;

        public static int 스타트인덱스 = Settings.Default.YoutubeIndex;

        public static Dictionary<int, int> rowProperties;

        public static double VideoW = 16d;
        public static double VideoH = 9d;

        public static double pscreenWidth = SystemParameters.PrimaryScreenWidth;
        public static double pscreenHeight = SystemParameters.PrimaryScreenHeight;
    }

    /// <summary>
    /// String joins two strings through the shared builder and clears it, and directory prefixes
    /// the data folder path. CurrentDirectory and 카테고리파일 are fixed the first time the type is used.
    /// </summary>
    public class Str
    {
        public static string t_path;
        public static string t_토큰;

        public static string expNode;
        public static string CateNodeName;

        private static string CurrentDirectory = String(Directory.GetCurrentDirectory(), "/minichat_data/");

        public static string 카테고리파일 = String(Directory.GetCurrentDirectory(), "/minichat_data/category.txt");

        /// <summary>
        /// Index 0 holds the running file version set in welcome, and index 1 holds the feed
        /// version set in checkUpdate.
        /// </summary>
        public static string[] version = { "", "" };

        public static string String(string s1, string s2)
        {
            string ss = AppState.SB.AppendFormat("{0}{1}", s1, s2).ToString();
            AppState.SB.Length = 0;
            return ss;
        }

        public static string directory(string str)
        {
            str = String(CurrentDirectory, str);
            return str;
        }
    }
}
