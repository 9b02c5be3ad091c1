/*
 * Media tab page: building it wires the 밀어부러 button to the main window's showhideDock, and every
 * navigation onto the page calls Void.위젯위치밖으로.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App
{
    /// <summary>
    /// List_Media.xaml의 상호 작용 논리: 음악, 동영상, 유투브, 라디오 탭
    /// </summary>
    public partial class List_Media : UserControl, IContent
    {
        public List_Media()
        {
            InitializeComponent();
            // AppState.mainWindow is read here, so it must be set before this page is built.
            밀어부러.Click += AppState.mainWindow.showhideDock;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e) { }
        public void OnNavigatedFrom(NavigationEventArgs e) { }
        public void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            Void.위젯위치밖으로();
        }
    }
}
