// Stand-in for FirstFloor ModernUI (see Properties.cs): a frame that loads the XAML page named by Source,
// keeps each page it has loaded, and calls the IContent methods of the page it leaves and the page it enters.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernFrame : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(Uri), typeof(ModernFrame),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSourceChanged));

        private readonly Dictionary<string, object> pages = new Dictionary<string, object>();
        private bool reverting;

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var frame = (ModernFrame)o;
            if (frame.reverting) return;
            frame.Navigate((Uri)e.OldValue, (Uri)e.NewValue);
        }

        private void Navigate(Uri oldSource, Uri newSource)
        {
            var oldPage = PageOf(Content) as IContent;
            if (oldPage != null)
            {
                var navigating = new NavigatingCancelEventArgs { Frame = this, Source = newSource };
                oldPage.OnNavigatingFrom(navigating);
                if (navigating.Cancel)
                {
                    reverting = true;
                    Source = oldSource;
                    reverting = false;
                    return;
                }
            }

            object shown = null;
            string fragment = null;
            if (newSource != null)
            {
                string path = newSource.OriginalString;
                int hash = path.IndexOf('#');
                if (hash >= 0)
                {
                    fragment = path.Substring(hash + 1);
                    path = path.Substring(0, hash);
                }
                if (!pages.TryGetValue(path, out shown))
                {
                    shown = Application.LoadComponent(new Uri(path, UriKind.RelativeOrAbsolute));
                    // WPF lets only a Window or a Frame hold a Page
                    if (shown is Page) shown = new Frame { Content = shown, NavigationUIVisibility = NavigationUIVisibility.Hidden };
                    pages[path] = shown;
                }
            }

            var args = new NavigationEventArgs { Frame = this, Source = newSource, Content = PageOf(shown) };
            if (oldPage != null) oldPage.OnNavigatedFrom(args);
            Content = shown;

            var newPage = args.Content as IContent;
            if (newPage == null) return;
            newPage.OnNavigatedTo(args);
            if (fragment != null) newPage.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = fragment });
        }

        private static object PageOf(object shown)
        {
            var frame = shown as Frame;
            return frame != null ? frame.Content : shown;
        }
    }
}
