/*
 * Code-behind for a page of launcher buttons. A single click handler reads the clicked button's
 * Content text and opens the matching widget window. A label with no matching case falls through
 * to a "준비중" message dialog.
 */
using FirstFloor.ModernUI.App.Widget;
using FirstFloor.ModernUI.App.Widget.cpu;
using FirstFloor.ModernUI.App.Widget.DoList;
using FirstFloor.ModernUI.App.Widget.english;
using FirstFloor.ModernUI.App.Widget.Music;
using FirstFloor.ModernUI.App.Widget.picture;
using FirstFloor.ModernUI.App.Widget.string_replacer;
using FirstFloor.ModernUI.App.Widget.weather;
using FirstFloor.ModernUI.App.Widget.텍스트에디터;
using FirstFloor.ModernUI.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.MyPages
{
    public partial class WidgetPage : UserControl
    {
        public WidgetPage()
        {
            InitializeComponent();
        }

        private void 버튼클릭(object sender, RoutedEventArgs e)
        {
            // The button label is the dispatch key, so changing a label in XAML without changing
            // its case sends that button to the default branch.
            Button button = sender as Button;
            switch (button.Content.ToString())
            {
                case "채팅":
                    Void.miniWindow("http://chat.example", 600);
                    break;
                case "사전":
                    winFrame dictionary = new winFrame(300, 500, "http://m.engdic.daum.net/", null);
                    break;
                case "파일매니저":
                    fileRenamer renamer = new fileRenamer(null);
                    renamer.Show();
                    break;
                case "성경텍스트":
                    성경 bible = new 성경();
                    bible.Show();
                    break;
                case "영단어":
                    EnglishWindow english = new EnglishWindow();
                    english.Show();
                    break;
                case "뉴스":
                    Widget.News.News news = new Widget.News.News();
                    news.Show();
                    break;
                case "날씨":
                    weatherFeed weather = new weatherFeed();
                    weather.Show();
                    break;
                case "메모":
                    MemoWindow memo = new MemoWindow();
                    memo.Show();
                    break;
                case "플리커":
                    // Keeps a single picture window: if the current AppState.pic is still listed
                    // in MyList.window, no new one is created.
                    if (MyList.window.Contains(AppState.pic)) return;
                    // AppState.pic is shared, and Alert calls goConfirm on it and reads its
                    // confirmed flag, so replacing it sends those calls to the new window.
                    AppState.pic = new Picture();
                    AppState.pic.Show();
                    break;
                case "텍스트변환기":
                    StringReplacer replacer = new StringReplacer();
                    replacer.Show();
                    break;
                case "CPU모니터":
                    cpu_main cpuMonitor = new cpu_main();
                    cpuMonitor.Show();
                    break;
                default:
                    ModernDialog.ShowMessage("\n준비중", "준비중", MessageBoxButton.OK);
                    break;
            }
        }
    }
}
