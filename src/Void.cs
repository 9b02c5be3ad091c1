/*
 * Static helpers for the app's windows. They open an Internet Explorer window centred on the
 * screen through COM, and silence script-error dialogs in a WPF WebBrowser by reflection. They
 * also switch and store the theme, wrap actions in a try/catch that shows a dialog, and clear text
 * boxes. The largest part places frameless widget windows, which are registered in MyList.window,
 * either beside the main window or snapped over its column. That placement uses the static fields
 * mainLeft, mainWidth and 반띵. These fields are read from AppState.mainWindow when the type's
 * static fields are initialized, and the shown code never updates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Shell;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App
{
    public static class Void
    {
        #region ●────────────── 윈도우 익스플로어 ──────────────●
        /// <summary>
        /// 설치되어있는 최신 인터넷 익스플로러 실행
        /// </summary>
        /// <param name="url">웹브라우저 열 주소</param>
        public static void miniWindow(string url, int width)
        {
            // Creates Internet Explorer from its COM ProgID and drives it through the SHDocVw
            // interop interface. The window stays hidden until size, position and bars are set and
            // navigation has started.
            var progid = Type.GetTypeFromProgID("InternetExplorer.Application");
            var iexplore = Activator.CreateInstance(progid) as SHDocVw.InternetExplorer;

            // IExplorer 미표시
            iexplore.Visible = false;

            // IExplorer 표시 보정
            // IE Menubar 표시 여부
            iexplore.MenuBar = false;
            // IE Toolbar 표시 여부
            iexplore.ToolBar = 0;
            // IE Bottom status bar 표시 여부
            iexplore.StatusBar = false;
            // IE Address bar 표시 여부
            iexplore.AddressBar = true;

            // IE 사이즈 지정
            if (width > 0)
                iexplore.Width = width;
            else
                iexplore.Width = (int)Num.pscreenWidth / 2;

            // Centres the window horizontally. With Num.pscreenWidth at 1920 and width 0, Width is
            // 960 and Left is (1920 - 960) / 2 = 480.
            iexplore.Left = ((int)Num.pscreenWidth - iexplore.Width) / 2;

            // Height is two thirds of Num.pscreenHeight in integer arithmetic, and the window is
            // centred vertically. With 1080 this gives Height 720 and Top (1080 - 720) / 2 = 180.
            iexplore.Height = (int)Num.pscreenHeight * 2 / 3;
            iexplore.Top = ((int)Num.pscreenHeight - iexplore.Height) / 2;

            // Window size 변경 여부
            iexplore.Resizable = true;

            // URL 지정
            iexplore.Navigate(url);

            // IE window 를 보여줌
            iexplore.Visible = true;
        }
        #endregion ●──────────── 윈도우 익스플로어 끝 ────────────●

        #region ●─────────── 웹브라우저 스크립트 오류 숨기기 ───────────●
        /// <summary>
        /// 웹브라우저 스크립트 오류 숨기기
        /// </summary>
        public static void HideScriptErrors(WebBrowser wb, bool hide)
        {
            // Reads the WPF WebBrowser's private field _axIWebBrowser2, which holds the underlying
            // ActiveX browser. If the field does not exist, the method returns and does nothing.
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;
            var objComWebBrowser = fiComWebBrowser.GetValue(wb);
            // The COM object exists only after the control has been created. While it is null, the
            // same call is queued on Loaded, and each early call adds another handler.
            if (objComWebBrowser == null)
            {
                wb.Loaded += (o, s) => Void.HideScriptErrors(wb, hide); //In case we are to early
                return;
            }
            // Sets the COM Silent property by late binding. Silent = true stops the browser from
            // showing script-error dialogs.
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
        }
        #endregion ●───────── 웹브라우저 스크립트 오류 숨기기 끝 ─────────●

        #region ●──────────────── 윈도우 컨트롤 ────────────────●
        /// <summary>
        /// 윈도우 닫기 키보드 ESC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void closeWindow(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Window win = sender as Window;
                win.Close();
            }
        }

        /// <summary>
        /// 윈도우 드래그 이동
        /// </summary>
        private static void dragWindow(Window win, Rectangle r, MouseEventArgs e, bool isMouseDown)
        {
            // On button release (isMouseDown false), a window left in NoResize is set to
            // CanResizeWithGrip. On press inside r with the left button down, it is set to
            // NoResize for the drag, and then DragMove moves the window until the button is
            // released.
            if (!isMouseDown)
            {
                if (win.ResizeMode == ResizeMode.NoResize)
                {
                    win.ResizeMode = ResizeMode.CanResizeWithGrip;
                    win.UpdateLayout();
                }
            }
            else
            if (e.LeftButton == MouseButtonState.Pressed && VisualTreeHelper.HitTest(r, e.GetPosition(r)) != null)
            {
                if (win.ResizeMode != ResizeMode.NoResize)
                {
                    win.ResizeMode = ResizeMode.NoResize;
                    win.UpdateLayout();
                }

                win.DragMove();
            }
        }

        /// <summary>
        /// 동영상뷰어랑 음악재생기의 초기 위치를 설정하고, 윈도우 닫기 버튼을 설정한다. 그리고 윈도우 드래그 이동 이벤트를 붙인다.
        /// </summary>
        /// <param name="win"></param>
        /// <param name="t"></param>
        /// <param name="r"></param>
        public static void winPosition(Window win, TextBlock t, Rectangle r)
        {
            // Registering the window here lets 위젯위치안으로 and 위젯위치밖으로 reposition it, and the close
            // text block removes it again.
            MyList.window.Add(win);

            // A zero caption height and no glass frame remove the standard title bar. Closing is
            // then done through t and dragging through r.
            WindowChrome.SetWindowChrome(win, new WindowChrome()
            {
                GlassFrameThickness = new Thickness(0),
                UseAeroCaptionButtons = false,
                CornerRadius = new CornerRadius(0),
                CaptionHeight = 0,
            });

            // If the main window is not at x = 0, the widget sits to its left, with its right edge
            // at mainLeft. Otherwise it starts at x = mainWidth, just right of the main window.
            if (mainLeft != 0)
                win.Left = mainLeft - win.Width;
            else
                win.Left = mainWidth;
            win.Topmost = true;
            // Centres the widget on half the main window's height. With a main height of 800 and a
            // widget height of 300, Top = 400 - 150 = 250.
            win.Top = 반띵 - win.Height / 2;

            // After each left-button release on the widget, 위젯리사이즈 snaps it against the main
            // window again.
            win.MouseLeftButtonUp += (s, e) => { 위젯리사이즈(win); };
            if (t != null)
            {
                t.MouseEnter += (s, e) => { t.Opacity = 1; };
                t.MouseLeave += (s, e) => { t.Opacity = 0.3; };
                // The text block acts as a close button. It takes the window out of the tracked
                // list before closing it.
                t.MouseLeftButtonUp += (s, e) => { if (MyList.window.Contains(win)) MyList.window.Remove(win); win.Close(); };
            }
            if (r != null)
            {
                // The rectangle is the drag handle. Its press starts DragMove and its release
                // resets ResizeMode.
                r.MouseLeftButtonDown += (s, e) => dragWindow(win, r, e, true);
                r.MouseLeftButtonUp += (s, e) => dragWindow(win, r, e, false);
            }
        }

        /// <summary>
        /// These are snapshots of the main window's geometry. The placement methods compare widget
        /// positions against them, not against the live main window.
        /// </summary>
        public static double mainLeft = AppState.mainWindow.Left;
        public static double mainWidth = AppState.mainWindow.Width;
        private static double 반띵 = AppState.mainWindow.Height / 2;

        /// <summary>
        /// 모든 윈도우 위치 다시 설정하기2
        /// </summary>
        public static void 위젯위치안으로()
        {
            // Every tracked window that is not already at mainLeft is moved over the main window's
            // column, and each tracked window is kept topmost.
            foreach (var win in MyList.window)
            {
                if (win.Left != mainLeft)
                {
                    resizeToMainWin(win, true);
                }
                win.Topmost = true;
            }
        }

        /// <summary>
        /// 모든 윈도우 위치 다시 설정하기1
        /// </summary>
        public static void 위젯위치밖으로()
        {
            // This is the reverse of 위젯위치안으로, and it only moves windows that sit at mainLeft in
            // the upper half, meaning Top is less than 반띵. Those go to the side of the main
            // window, and the others stay where they are.
            foreach (var win in MyList.window)
            {
                if (win.Left == mainLeft)
                {
                    if (win.Top < 반띵)
                    {
                        if (mainLeft != 0)
                            win.Left = mainLeft - win.Width;
                        else
                            win.Left = mainLeft + mainWidth;
                    }
                }
            }
        }

        /// <summary>
        /// 윈도우 로드 후 창 크기에 따른 윈도우 위치 다시 설정하기
        /// </summary>
        /// <param name="win"></param>
        public static void 위젯리사이즈(Window win)
        {
            // Main window at x = 0 means widgets live to its right. A widget whose Left is still
            // inside the main width overlaps it and is snapped into the column.
            if (mainLeft == 0)
            {
                if (win.Left < mainWidth)
                    resizeToMainWin(win, true);
                else if (win == AppState.movieWin)
                {
                    // A movie window outside the column is pinned to the right of the main window.
                    // If it still has the main window's width from an earlier snap, its video size
                    // Num.VideoW by Num.VideoH is restored.
                    win.Left = mainWidth;
                    if (win.Width == mainWidth)
                    {
                        win.Width = Num.VideoW;
                        win.Height = Num.VideoH;
                    }
                }
            }
            else
            {
                // Widgets live to the left here, so overlap means the widget's right edge passes
                // mainLeft.
                if (win.Left + win.Width > mainLeft)
                    resizeToMainWin(win, false);
                else if (win == AppState.movieWin)
                {
                    if (win.Width == mainWidth)
                    {
                        win.Width = Num.VideoW;
                        win.Height = Num.VideoH;
                    }
                    // This is set after the size is restored, because Left depends on the final
                    // Width to put the right edge exactly at mainLeft.
                    win.Left = mainLeft - win.Width;
                }
            }
            // Keeps the bottom edge within Num.waHeight. For example, with waHeight 1040, Height
            // 300 and Top 900, Top becomes 740.
            if (win.Top + win.Height > Num.waHeight)
                win.Top = Num.waHeight - win.Height;
        }

        private static void resizeToMainWin(Window win, bool isLeftPosition)
        {
            // Left is set first, and the branches below may override it.
            win.Left = mainLeft;
            if (win == AppState.movieWin)
            {
                if (AppState.movieWin.isResize)
                {
                    // A resizable movie window already at the column width is left unchanged.
                    // Otherwise it takes mainWidth and keeps the VideoW:VideoH ratio: mainWidth
                    // 400 with 640:360 gives Height 225, and Top moves down by half that height.
                    if (win.Width == mainWidth) return;
                    win.Width = mainWidth;
                    win.Height = mainWidth * Num.VideoH / Num.VideoW;
                    win.Top = win.Top + win.Height / 2;
                }
                else
                {
                    // A non-resizable movie window is not narrowed. With isLeftPosition false, it
                    // goes to the screen's right edge instead of mainLeft.
                    if (!isLeftPosition)
                        win.Left = Num.pscreenWidth - win.Width;
                }
            }
            else
            {
                // Other widgets only get their width matched to the main window, and their height
                // is unchanged.
                if (win.Width == mainWidth) return;
                win.Width = mainWidth;
            }
        }
        #endregion ●────────────── 윈도우 컨트롤 끝 ───────────────●

        #region ●──────────────── 테마 변경 ────────────────●
        /// <summary>
        /// 테마 변경
        /// </summary>
        /// <param name="index"></param>
        /// <param name="accent"></param>
        public static void theme_change(int index, bool accent)
        {
            // Indexes 0 to 6 choose a theme. Any other index leaves the current theme but is still
            // stored in theme_index.
            switch (index)
            {
                case 0:
                    AppearanceManager.Current.ThemeSource = AppearanceManager.DarkThemeSource;
                    break;
                case 1:
                    AppearanceManager.Current.ThemeSource = AppearanceManager.LightThemeSource;
                    break;
                case 2:
                    AppearanceManager.Current.ThemeSource = new Uri("/Theme/ModernUI.HelloKitty.xaml", UriKind.Relative);
                    break;
                case 3:
                    AppearanceManager.Current.ThemeSource = new Uri("/Theme/ModernUI.Love.xaml", UriKind.Relative);
                    break;
                case 4:
                    AppearanceManager.Current.ThemeSource = new Uri("/Theme/ModernUI.Snowflakes.xaml", UriKind.Relative);
                    break;
                case 5:
                    AppearanceManager.Current.ThemeSource = new Uri("/Theme/ModernUI.YoutubeDark.xaml", UriKind.Relative);
                    break;
                case 6:
                    AppearanceManager.Current.ThemeSource = new Uri("/Theme/ModernUI.BingImage.xaml", UriKind.Relative);
                    break;
            }
            var prop = Properties.Settings.Default;
            prop.theme_index = index;
            // With accent true, the stored accent string is applied. In both cases the current
            // accent is written back, so with accent false the setting follows whatever accent is
            // active.
            if (accent)
            {
                AppearanceManager.Current.AccentColor = (Color)ColorConverter.ConvertFromString(prop.악센트컬러);
            }
            prop.악센트컬러 = AppearanceManager.Current.AccentColor.ToString();
        }
        #endregion ●────────────── 테마 변경 끝 ──────────────●

        #region ●────────── trycatch로 자주 쓰이는 것 ──────────●
        /// <summary>
        /// Runs func and catches any exception, showing its Message in a "Warning" dialog. The
        /// exception is not rethrown, so the caller carries on.
        /// </summary>
        public static void tryCatch(Action func)
        {
            try
            {
                func();
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "Warning", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Same as the overload above, but the caller chooses the dialog title.
        /// </summary>
        public static void tryCatch(string title, Action func)
        {
            try
            {
                func();
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, title, MessageBoxButton.OK);
            }
        }
        #endregion ●───── trycatch로 자주 쓰이는 것 끝 ─────●

        #region ●──────────────── 그 외 ────────────────●
        /// <summary>
        /// Meant as a mouse-button handler on a TextBox; it empties the box's text.
        /// </summary>
        public static void clearText(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Text = null;
        }
        #endregion ●────────────── 그 외 끝 ───────────────●
    }
}
