/*
 * A navigable page whose constructor hooks the 밀어부러 button to the main window's dock toggle, and
 * whose arrival by navigation calls Void.위젯위치밖으로. The other navigation hooks do nothing.
 */
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App
{
    /// <summary>
    /// list_widget.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class List_Widget : UserControl, IContent
    {
        public List_Widget()
        {
            InitializeComponent();
            // The lambda forwards the sender so showhideDock can relabel the clicked button. It
            // relies on AppState.mainWindow, which the main window sets in adjustSize.
            밀어부러.Click += (s, e) => AppState.mainWindow.showhideDock(s, e);
        }
        public void OnFragmentNavigation(FirstFloor.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e) { }
        public void OnNavigatedFrom(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e) { }
        public void OnNavigatingFrom(FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e) { }
        public void OnNavigatedTo(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            Void.위젯위치밖으로();
        }
    }
}
