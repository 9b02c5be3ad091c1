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

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var frame = (ModernFrame)o;
            frame.Navigate((Uri)e.NewValue);
        }

        private void Navigate(Uri newSource)
        {
            var oldPage = PageOf(Content) as IContent;
            if (oldPage != null) oldPage.OnNavigatingFrom(new NavigatingCancelEventArgs { Frame = this, Source = newSource });

            object shown = null;
            if (newSource != null)
            {
                string path = newSource.OriginalString;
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
        }

        private static object PageOf(object shown)
        {
            var frame = shown as Frame;
            return frame != null ? frame.Content : shown;
        }
    }
}
