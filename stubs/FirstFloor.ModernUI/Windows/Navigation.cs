// Stand-in for FirstFloor ModernUI (see Properties.cs): navigation event arguments and the link navigator.
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public ModernFrame Frame { get; set; }
        public Uri Source { get; set; }
        public object Content { get; set; }
    }

    public class NavigatingCancelEventArgs : NavigationEventArgs
    {
    }

    public class FragmentNavigationEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Opens a link: a web address in the browser, a page in the ModernFrame that holds the source element.
    /// </summary>
    public class LinkNavigator
    {
        public void Navigate(Uri uri, FrameworkElement source, string parameter = null)
        {
            if (uri == null) return;
            if (uri.IsAbsoluteUri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(uri.AbsoluteUri);
                return;
            }
            var frame = FindFrame(source);
            if (frame != null) frame.Source = uri;
        }

        private static ModernFrame FindFrame(DependencyObject element)
        {
            while (element != null)
            {
                var frame = element as ModernFrame;
                if (frame != null) return frame;
                var parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }
            return null;
        }
    }
}
