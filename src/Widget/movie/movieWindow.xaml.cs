/*
 * A topmost WPF window that plays a video in the `video` element, either as a YouTube favourites
 * player that steps through `AppState.유투브메인.infos` or as a local movie player with subtitle
 * overlays from `moviePlayer`. The constructor wires the buttons and media events, and the
 * window's border state comes from settings. When the media opens, the window records the video
 * size in `Num`, places itself beside the main area and starts the one-second timer that moves
 * `타임라인`. Escape and the two screen buttons move between the normal, fit and full modes, and
 * `winPos` saves and restores the normal-mode position in `currentTop` and `currentLeft`. While
 * maximized, mouse movement shows the bars, and the cursor and bars are hidden again once the
 * delay passes and the window has not moved.
 */
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using WPF.JoshSmith.Controls;

namespace FirstFloor.ModernUI.App.Widget.movie
{
    public partial class movieWindow : Window
    {
        /// <summary>
        /// Raised by `OnSelectedEvent` for the two subtitle buttons, with the boxed number 1 or 2
        /// as sender and null args.
        /// </summary>
        public event SelectedEventHandler ClickEvent;
        /// <summary>
        /// Runs only between media open and pause, seek, failure or close, and copies the playback
        /// position into `타임라인` each second.
        /// </summary>
        public DispatcherTimer timer;
        public bool isResize = true;
        /// <summary>
        /// True in fit and full modes. It blocks dragging and the mouse-up reposition, and it turns
        /// on cursor hiding in `OnMouseMove`.
        /// </summary>
        public bool isMaximized;
        /// <summary>
        /// When true, the end of a YouTube video restarts the same video instead of moving to the
        /// next favourite.
        /// </summary>
        public bool repeat = false;

        private enum PlayDirection { prev, next };
        private enum ScreenSize { full, fit, normal };

        /// <summary>
        /// `loadCompleted` is set by `video_MediaOpened` and cleared whenever another video is
        /// requested, and keys and screen buttons are ignored while it is false. `first` lets the
        /// first-open branch of `sizeInit` run once. `block` throttles `OnMouseMove`.
        /// </summary>
        private bool loadCompleted, isTube, isPaused, 무비보더, first = true, isMenuOn, block;
        private ScreenSize currentMode = ScreenSize.normal;

        private Cursor movCursor;
        private Storyboard fadeIn, fadeOut;
        /// <summary>
        /// `currentTop` and `currentLeft` are the normal-mode position that `winPos(false)`
        /// restores. `templeft` is a snapshot of `Left` used to test whether the window moved
        /// during the mouse-idle delay.
        /// </summary>
        private double currentTop, currentLeft, templeft;

        public movieWindow(bool isYoutube)
        {
            InitializeComponent();


            fadeIn = TryFindResource("fadeInFull") as Storyboard;
            fadeOut = TryFindResource("fadeOutFull") as Storyboard;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += 타임라인_진행;

            닫기.Click += (o, e) => closeWin();
            전체화면.Click += (o, e) => screenMode(false);
            꽉찬화면.Click += (o, e) => screenMode(true);
            // Passing 3 makes `보더on` toggle against the stored setting instead of forcing on or
            // off.
            Pin.Click += (o, e) => 보더on(3);
            resize.Click += (o, e) => resizeControl();
            video.MediaOpened += (o, e) => video_MediaOpened();
            video.MediaFailed += (o, e) => video_MediaFailed();
            PreviewKeyDown += Window_KeyDown;

            Topmost = true;
            movCursor = Cursor;
            메뉴.Opacity = 0;

            // Border state is restored from the saved setting before any mode-specific wiring.
            if (Settings.Default.movieBorder) 보더on(1);
            else 보더on(2);

            if(isYoutube)
            {
                video.MediaEnded += (o, e) => mediaEnded();
                prevButton.Click += (o, e) => ytPlayControl(PlayDirection.prev);
                nextButton.Click += (o, e) => ytPlayControl(PlayDirection.next);
                // Right-click copies the current favourite's `video` string to the clipboard.
                PreviewMouseRightButtonUp += (s, e) => { Clipboard.SetText(AppState.유투브메인.infos[AppState.유투브메인.즐겨찾기인덱스].video); };

                isTube = true;
            }
            else
            {
                // Only local-file mode registers itself in `AppState.movieWin`, and `closeWin`
                // clears it again.
                AppState.movieWin = this;

                new movie();

                // Keeps the subtitle overlays as wide as the window and puts the first one 150 px
                // above the bottom, so a height of 600 places it at Canvas.Top 450.
                SizeChanged += (s, e) =>
                {
                    if(moviePlayer.자막친구1 != null)
                    {
                        moviePlayer.자막친구1.Width = Width;
                        moviePlayer.자막친구1.SetValue(Canvas.TopProperty, Height - 150);
                    }
                    if (moviePlayer.자막친구2 != null)
                    {
                        moviePlayer.자막친구2.Width = Width;
                    }
                };

                Subtitle1.Click += new RoutedEventHandler(Button_Click);
                Subtitle2.Click += new RoutedEventHandler(Button2_Click);
                // A local movie closes its window when playback ends.
                video.MediaEnded += (s, e) => closeWin();
            }
        }

        /// <summary>
        /// Moves the favourites index with wrap-around and asks `control_SelectedEvent` to load
        /// that entry. With 5 infos, prev from 0 gives -1 and wraps to 4, and next from 4 gives 5
        /// and wraps to 0. Any exception closes the window and shows a message.
        /// </summary>
        private void ytPlayControl(PlayDirection p)
        {
            try
            {
                video.Stop();

                // Clearing this ignores keys and screen buttons until `video_MediaOpened` fires
                // for the new video.
                loadCompleted = false;
                로딩텍스트.Opacity = 1;
                로딩텍스트.Text = "Loading";

                if (p == PlayDirection.prev)
                {
                    AppState.유투브메인.즐겨찾기인덱스--;

                    if (!(AppState.유투브메인.즐겨찾기인덱스 > -1))
                        AppState.유투브메인.즐겨찾기인덱스 = (sbyte)(AppState.유투브메인.infos.Count - 1);
                }
                else if (p == PlayDirection.next)
                {
                    AppState.유투브메인.즐겨찾기인덱스++;

                    if (!(AppState.유투브메인.즐겨찾기인덱스 < AppState.유투브메인.infos.Count))
                        AppState.유투브메인.즐겨찾기인덱스 = 0;
                }

                AppState.유투브메인.control_SelectedEvent(AppState.유투브메인.즐겨찾기인덱스);
            }
            catch
            {
                closeWin();
                ModernDialog.ShowMessage("ytPlayControl error", "", MessageBoxButton.OK);
            }
        }

        private void resizeControl()
        {
            if (isResize)
            {
                resize.Content = "Resize Off";
                isResize = false;
            }
            else
            {
                resize.Content = "Resize On";
                isResize = true;
            }
        }

        /// <summary>
        /// The timer is stopped first so no tick reads `video` after the window is gone.
        /// </summary>
        private void closeWin()
        {
            timer.Stop();
            MyList.window.Remove(AppState.movieWin);
            AppState.movieWin = null;

            if (isTube)
                AppState.유투브메인.ytubeEnabled = false;

            Close();
        }

        private void mediaEnded()
        {
            if (repeat)
            {
                // Repeat seeks both the slider and the player back to zero before playing again.
                타임라인.Value = 0;
                video.Position = TimeSpan.FromSeconds(타임라인.Value);
                video.Play();
            }
            else
            {
                ytPlayControl(PlayDirection.next);
            }
        }

        /// <summary>
        /// On the top border the window is dragged unless maximized, and `currentLeft` is recorded
        /// first so mouse-up can tell whether it moved. A click on the video outside the timeline
        /// toggles pause.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (VisualTreeHelper.HitTest(상단보더, e.GetPosition(상단보더)) != null)
            {
                if (!isMaximized)
                {
                    currentLeft = Left;
                    DragMove();
                }
            }
            else if (VisualTreeHelper.HitTest(video, e.GetPosition(video)) != null && VisualTreeHelper.HitTest(타임라인, e.GetPosition(타임라인)) == null)
            {
                isPaused = !isPaused;
                pause(isPaused);
            }
        }

        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a real move of a loaded, non-maximized window, `Void.위젯리사이즈` runs and the new
            // spot becomes the restore position.
            if (Left != currentLeft && !isMaximized && loadCompleted)
            {
                Void.위젯리사이즈(this);
                currentLeft = Left;
                currentTop = Top;
            }
        }

        /// <summary>
        /// Keeps `isPaused` equal to the real state so Space and video clicks toggle correctly. The
        /// fade storyboards, timer and player always change together.
        /// </summary>
        private void pause(bool execute)
        {
            if (execute)
            {
                fadeOut.Begin(this);
                timer.Stop();
                video.Pause();
                isPaused = true;
            }
            else
            {
                fadeIn.Begin(this);
                timer.Start();
                video.Play();
                isPaused = false;
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the menu is showing, entering the window does not reopen the bars.
            if (!isMenuOn)
                타임라인.Height = 탑메뉴.Height = 30;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // With the border on, a 5 px strip of `탑메뉴` stays visible after the mouse leaves.
            if (무비보더)
                탑메뉴.Height = 5;
            else
                탑메뉴.Height = 0;
            타임라인.Height = 5;
        }

        private void 메뉴_MouseEnter(object sender, MouseEventArgs e)
        {
            // The bars collapse while the menu is shown, and `isMenuOn` stops `Window_MouseEnter`
            // from reopening them.
            isMenuOn = true;
            메뉴.Opacity = 1;
            탑메뉴.Height = 0;
            타임라인.Height = 0;
        }

        private void 메뉴_MouseLeave(object sender, MouseEventArgs e)
        {
            isMenuOn = false;
            메뉴.Opacity = 0;
            타임라인.Height = 탑메뉴.Height = 30;
        }

        /// <summary>
        /// 1 turns the border on, 2 turns it off, and any other value toggles by recursing with 1
        /// or 2 based on `Settings.Default.movieBorder`. The setting is changed in memory here.
        /// </summary>
        private void 보더on(sbyte sb)
        {
            Settings s = Settings.Default;

            if (sb == 1)
            {
                무비보더 = true;
                Pin.Content = "Line On";
                s.movieBorder = true;
                탑메뉴.Height = 5;
            }
            else if (sb == 2)
            {
                무비보더 = false;
                Pin.Content = "Line Off";
                s.movieBorder = false;
                탑메뉴.Height = 0;
            }
            else
            {
                if (s.movieBorder)
                    보더on(2);
                else
                    보더on(1);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (!loadCompleted)
                return;

            switch (e.Key)
            {
                case Key.Space:
                    pause(!isPaused);
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Escape cycles normal → fit → full → normal.
                    if (currentMode == ScreenSize.normal)
                        sizeControl(ScreenSize.fit);
                    else if (currentMode == ScreenSize.fit)
                        sizeControl(ScreenSize.full);
                    else
                        sizeControl(ScreenSize.normal);
                    break;
            }
        }

        /// <summary>
        /// The fit button sends true and the full button sends false. Pressing the button for the
        /// current mode returns to normal, and from any other mode it switches to the requested
        /// one.
        /// </summary>
        private void screenMode(bool isFit)
        {
            if (!loadCompleted)
                return;

            if (isFit)
            {
                if (currentMode == ScreenSize.fit)
                    sizeControl(ScreenSize.normal);
                else if (currentMode == ScreenSize.full || currentMode == ScreenSize.normal)
                    sizeControl(ScreenSize.fit);
            }
            else
            {
                if (currentMode == ScreenSize.full)
                    sizeControl(ScreenSize.normal);
                else if (currentMode == ScreenSize.fit || currentMode == ScreenSize.normal)
                    sizeControl(ScreenSize.full);
            }
        }

        /// <summary>
        /// True saves the current position as the restore point and sets subtitle text to 45. False
        /// restores the size from `Num.VideoW`/`Num.VideoH` and the saved position with text at 25.
        /// The argument is also stored in `isMaximized`.
        /// </summary>
        private void winPos(bool isSave)
        {
            isMaximized = isSave;
            if (isSave)
            {
                currentTop = Top;
                currentLeft = Left;
                textResize(45);
            }
            else
            {
                Width = Num.VideoW;
                Height = Num.VideoH;
                Top = currentTop;
                Left = currentLeft;
                textResize(25);
            }
        }

        /// <summary>
        /// Full mode only maximizes the window and does not call `winPos`. Fit mode saves the
        /// position, then fills the work area height and width from the top, with Left at
        /// `Void.mainWidth` when `Void.mainLeft` is 0 and at 0 otherwise.
        /// </summary>
        private void sizeControl(ScreenSize en)
        {
            currentMode = en;
            if (en == ScreenSize.full)
            {
                isMaximized = true;
                WindowState = WindowState.Maximized;
            }
            else
            {
                WindowState = WindowState.Normal;
                if (en == ScreenSize.fit)
                {
                    winPos(true);
                    Top = 0;
                    Height = SystemParameters.WorkArea.Height;
                    Width = SystemParameters.WorkArea.Width;
                    if (Void.mainLeft == 0)
                        Left = Void.mainWidth;
                    else
                        Left = 0;
                }
                else if (en == ScreenSize.normal)
                {
                    winPos(false);
                }
            }
        }

        private void textResize(double size)
        {
            // Does nothing when no subtitle control exists.
            if (자막친구들.subTitle == null)
                return;

            자막친구들.subTitle.FontSize = size;
        }

        public void 타임라인_진행(object sender, EventArgs e)
        {
            if (video.Source != null)
            {
                타임라인.Value = video.Position.TotalSeconds;
            }
        }

        /// <summary>
        /// Seeks to the clicked fraction of the border, because `1 - (W - x) / W` reduces to `x /
        /// W`. With W 400, x 100, Minimum 0 and Maximum 200, the fraction is 0.25 and the position
        /// is 50 s. Subtitles are resynced only when `moviePlayer.readComplete1` is set.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            video.Pause();
            timer.Stop();
            var b = sender as Border;
            double x = e.GetPosition(b).X;
            double curWidth = (1d - (b.ActualWidth - x) / b.ActualWidth);

            타임라인.Value = curWidth * (타임라인.Maximum - 타임라인.Minimum) + 타임라인.Minimum;
            video.Position = TimeSpan.FromSeconds(타임라인.Value);

            pause(false);   //멈춘 채 옮겨도 다시 재생되니 멈춤 표시도 푼다
            if (moviePlayer.readComplete1)
            {
                moviePlayer.싱크맞추기();
            }
        }

        /// <summary>
        /// While maximized, the first move shows the cursor and bars and schedules a check through
        /// `AfterDelay.invoke` with 5, and `block` ignores further moves until that check runs. The
        /// check hides the cursor and bars only if `Left` is unchanged and the window is still
        /// maximized.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isMaximized)
            {
                if (block)
                    return;

                block = true;
                templeft = Left;
                Cursor = movCursor;

                double watingType = 5;
                Action wait = () =>
                {
                    block = false;
                    if (Left == templeft)
                    {
                        if (isMaximized) // 마우스가 움직이고 있는데 최대화가 풀린 경우..
                        {
                            Cursor = Cursors.None;
                            타임라인.Height = 0;
                            탑메뉴.Height = 0;
                        }
                    }
                };
                AfterDelay.invoke(watingType, wait);

                if (탑메뉴.Height == 0)
                {
                    타임라인.Height = 탑메뉴.Height = 30;
                }
            }
            else
            {
                // Outside maximized modes, a hidden cursor is brought back on the first move.
                if (Cursor == Cursors.None)
                    Cursor = movCursor;
            }
        }

        /// <summary>
        /// Every value other than 1 is reported as 2, and nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnSelectedEvent(sbyte i)
        {
            if (ClickEvent != null)
            {
                if (i == 1)
                {
                    ClickEvent(1, null);
                }
                else
                {
                    ClickEvent(2, null);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OnSelectedEvent(1);
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            OnSelectedEvent(2);
        }

        /// <summary>
        /// Shared handler that sends buttons named "sup" and "sdw" to `moviePlayer.winSize` with 1
        /// and 2.
        /// </summary>
        private void Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            switch (button.Name)
            {
                case "sup":
                    moviePlayer.winSize(1, this);
                    break;
                case "sdw":
                    moviePlayer.winSize(2, this);
                    break;
            }
        }

        /// <summary>
        /// Sets the slider range to the media length in seconds and waits one second before reading
        /// `ActualWidth`/`ActualHeight` into `Num`, which `winPos` and `sizeInit` then use for
        /// sizing.
        /// </summary>
        private async void video_MediaOpened()
        {
            loadCompleted = true;
            타임라인.Maximum = video.NaturalDuration.TimeSpan.TotalSeconds;
            로딩텍스트.Opacity = 0;

            await Task.Delay(1000);
            Num.VideoW = video.ActualWidth;
            Num.VideoH = video.ActualHeight;

            if (isTube)
            {
                sizeInit();
            }
            else
            {
                //세로사이즈 유지
                currentTop = Num.waHeight - Num.VideoH;
                // The window goes just right of the main area when `Void.mainLeft` is 0, and
                // otherwise just left of it. For example, mainLeft 1500 with a 640 px video gives
                // 860.
                if (Void.mainLeft == 0)
                {
                    currentLeft = Void.mainWidth;
                }
                else
                {
                    currentLeft = Void.mainLeft - Num.VideoW;
                }
                // In fit or full mode the computed position is only stored, and it is applied when
                // the window returns to normal.
                if (!isMaximized) winPos(false);
            }
            timer.Start();
        }

        /// <summary>
        /// For YouTube, the window shows two messages two seconds apart and then advances to the
        /// next favourite. For a local file, the message stays and the window remains open.
        /// </summary>
        private async void video_MediaFailed()
        {
            timer.Stop();
            로딩텍스트.Opacity = 1;
            로딩텍스트.FontSize = 12;

            if (isTube)
            {
                로딩텍스트.Text = "제한된 영상입니다.";
                await Task.Delay(2000);
                로딩텍스트.Text = "다음 동영상으로 이동합니다.";
                await Task.Delay(2000);
                로딩텍스트.FontSize = 20;
                ytPlayControl(PlayDirection.next);
            }
            else
            {
                로딩텍스트.Text = "파일을 읽을 수 없습니다.";
            }
        }

        /// <summary>
        /// Has no effect while maximized. The first open uses the native size at the bottom of the
        /// work area. A window whose Left equals `Void.mainLeft` takes the main width and a height
        /// scaled to the video's aspect ratio, so 640×360 at width 400 gives 225. Any other window
        /// returns to native size beside the main area.
        /// </summary>
        private void sizeInit()
        {
            if (isMaximized)
                return;

            if (first)
            {
                first = false;
                Width = Num.VideoW;
                Height = Num.VideoH;
                Top = SystemParameters.WorkArea.Height - Height;
                reposLeft();
                currentTop = Top;
            }
            else if (Left == Void.mainLeft)
            {
                Width = Void.mainWidth;
                double newHeight = Width * Num.VideoH / Num.VideoW;
                reposTop(newHeight);
            }
            else
            {
                currentTop = Top;
                Width = Num.VideoW;
                reposLeft();
                reposTop(Num.VideoH);
            }
        }

        /// <summary>
        /// Keeps the bottom edge fixed by moving Top by the height change. For example, Height 300,
        /// newHeight 225 and currentTop 500 give Top 575, so the bottom stays at 800.
        /// </summary>
        private void reposTop(double newHeight)
        {
            //높이유지
            if (Height > newHeight)
            {
                currentTop = currentTop + (Height - newHeight);
            }
            else if (Height < newHeight)
            {
                currentTop = currentTop - (newHeight - Height);
            }

            Top = currentTop;
            Height = newHeight;
        }

        /// <summary>
        /// Uses the same side rule as fit mode and `video_MediaOpened`, placing the window right of
        /// the main area when `Void.mainLeft` is 0 and left of it otherwise.
        /// </summary>
        private void reposLeft()
        {
            if (Void.mainLeft == 0)
                Left = Void.mainWidth;
            else
                Left = Void.mainLeft - Width;
        }
    }
}
