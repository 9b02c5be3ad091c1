// Stand-in for FirstFloor ModernUI (see Properties.cs): the theme dictionary and the accent colour of the application.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace FirstFloor.ModernUI.Presentation
{
    public class AppearanceManager
    {
        public static readonly Uri DarkThemeSource = new Uri("/FirstFloor.ModernUI;component/Assets/ModernUI.Dark.xaml", UriKind.Relative);
        public static readonly Uri LightThemeSource = new Uri("/FirstFloor.ModernUI;component/Assets/ModernUI.Light.xaml", UriKind.Relative);
        private static readonly Color DefaultAccent = Color.FromRgb(0x1b, 0xa1, 0xe2);

        /// <summary>
        /// Unlike ModernUI's AppearanceManager, which raises PropertyChanged when ThemeSource or
        /// AccentColor changes, this stub sends no change notification.
        /// </summary>
        public static AppearanceManager Current { get; } = new AppearanceManager();

        private AppearanceManager() { }

        /// <summary>
        /// The theme dictionary merged into the application's resources; setting it swaps the old one for the new.
        /// </summary>
        public Uri ThemeSource
        {
            get
            {
                var theme = ThemeDictionary();
                return theme == null ? null : theme.Source;
            }
            set
            {
                var resources = Application.Current.Resources;
                var old = ThemeDictionary();
                if (old != null) resources.MergedDictionaries.Remove(old);
                resources.MergedDictionaries.Add(new ResourceDictionary { Source = value });
                if (!resources.Contains("Accent")) AccentColor = DefaultAccent;
            }
        }

        public Color AccentColor
        {
            get
            {
                var color = Application.Current.Resources["AccentColor"];
                return color is Color ? (Color)color : DefaultAccent;
            }
            set
            {
                var resources = Application.Current.Resources;
                resources["AccentColor"] = value;
                resources["Accent"] = new SolidColorBrush(value);
            }
        }

        private static ResourceDictionary ThemeDictionary()
        {
            return Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Contains("WindowBackground"));
        }
    }
}
