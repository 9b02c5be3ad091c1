/*
 * A user control that lists radio streams in a tree and plays the one double-clicked. It uses the
 * shared player AppState.미디어. Each playable item's Tag holds its stream address. Playback sets
 * MyBool.radioEnabled. Closing, from the button or Escape, stops the player, clears its source and
 * resets that flag. When MyBool.isWinMediaIndstalled is false, the constructor shows a warning and
 * registers neither the Escape handler nor the tree styling.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FirstFloor.ModernUI.App.Widget.radio
{
    /// <summary>
    /// radioPlayer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class radioPlayer : UserControl
    {
        #region ●────────────── radioPlayer 생성 ──────────────●
        public radioPlayer()
        {
            InitializeComponent();
            if (!MyBool.isWinMediaIndstalled)
            {
                ModernDialog.ShowMessage("윈도우미디어플레이어가 설치되어 있지 않습니다. 동영상은 윈도우미디어플레이어를 경유해서 파일을 재생합니다.", "윈도우미디어플레이어 설치요망", MessageBoxButton.OK);
            }
            else
            {
                KeyDown += stopListen;
                // Once the tree has loaded, top-level items that have children get the
                // ParentNodeAccent style. Each child shows its Tag, the stream address, as a
                // tooltip.
                treeView.Loaded += delegate
                {
                    var style = TryFindResource("ParentNodeAccent") as Style;
                    foreach (TreeViewItem item in treeView.Items)
                    {
                        if (item.HasItems)
                        {
                            item.Style = style;
                            foreach (TreeViewItem child in item.Items)
                            {
                                child.ToolTip = child.Tag;
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Static, so other code can stop the shared player and clear the radio flag without an
        /// instance.
        /// </summary>
        public static void close()
        {
            AppState.미디어.Stop();
            AppState.미디어.Source = null;
            MyBool.radioEnabled = false;
        }

        private void stopListen(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                close();
            }
        }
        #endregion ●──────────── radioPlayer 생성 끝 ────────────●

        #region ●────────────── treeView 이벤트 ──────────────●
        private void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = treeView.SelectedItem as TreeViewItem;
            if (item == null) return;
            var url = item.Tag;
            if (url == null) return;
            try
            {
                if (url != null)
                {
                    // A Tag that is not a valid absolute URI makes the Uri constructor throw. The
                    // empty catch swallows that, and the player keeps its current source.
                    AppState.미디어.Source = new Uri(url.ToString());
                    AppState.미디어.Volume = 1;
                    AppState.미디어.Play();
                    if (!MyBool.radioEnabled) MyBool.radioEnabled = true;
                    // Once radio playback starts, a running MediaPlayer.timer is stopped.
                    if (MediaPlayer.timer != null && MediaPlayer.timer.IsEnabled)
                    {
                        MediaPlayer.timer.Stop();
                    }
                }
            }
            catch { }
        }
        #endregion ●──────────── treeView 이벤트 끝 ────────────●

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            close();
        }
    }
}
