// Stand-in for FirstFloor ModernUI (see Properties.cs): the page interface that ModernFrame calls.
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows
{
    /// <summary>
    /// Content of a ModernFrame that is told when it is left and entered.
    /// </summary>
    public interface IContent
    {
        void OnFragmentNavigation(FragmentNavigationEventArgs e);
        void OnNavigatedFrom(NavigationEventArgs e);
        void OnNavigatingFrom(NavigatingCancelEventArgs e);
        void OnNavigatedTo(NavigationEventArgs e);
    }
}
