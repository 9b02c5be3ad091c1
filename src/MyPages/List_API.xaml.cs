using FirstFloor.ModernUI.App;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Windows;

using System.Windows.Controls;

namespace FirstFloor.ModernUI.App
{
    /// <summary>
    /// List_API.xaml의 상호 작용 논리
    /// </summary>
    public partial class List_API : UserControl, IContent
    {
        public List_API()
        {
            InitializeComponent();
            // This button uses the main window's showhideDock handler. This means
            // AppState.mainWindow must exist before this page is built.
            밀어부러.Click += AppState.mainWindow.showhideDock;
        }

        #region IContent

        /// <summary>
        /// Called when the fragment for this content has been navigated to.
        /// </summary>
        /// <param name="e">The navigation event args.</param>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Called when this instance is no longer the active content in the frame.
        /// </summary>
        /// <param name="e">The navigation event args.</param>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Called before the active content in the frame gets changed.
        /// </summary>
        /// <param name="e">The navigating event args.</param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Called when this instance becomes the active content in the frame.
        /// </summary>
        /// <param name="e">The navigation event args.</param>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Opening this page moves docked widgets in the upper half of the main window's column
            // out beside it.
            Void.위젯위치밖으로();
        }

        #endregion
    }
}
