/*
 * Appearance panel: choosing a theme passes its index to Void.theme_change, and choosing one of
 * twenty fixed accent colors applies it through AppearanceManager.Current.AccentColor and stores
 * it in Settings.Default.악센트컬러.
 */
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.Presentation;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace FirstFloor.ModernUI.App.Theme
{
    /// <summary>
    /// SettingsAppearance.xaml의 상호 작용 논리: Void.theme_change가 아는 일곱 테마와 악센트 컬러
    /// </summary>
    public partial class SettingsAppearance : UserControl
    {
        private static readonly string[] 컬러 =
        {
            "#FFA4C400", "#FF60A917", "#FF008A00", "#FF00ABA9", "#FF1BA1E2", "#FF0050EF", "#FF6A00FF", "#FFAA00FF",
            "#FFF472D0", "#FFD80073", "#FFA20025", "#FFE51400", "#FFFA6800", "#FFF0A30A", "#FFE3C800", "#FF825A2C",
            "#FF6D8764", "#FF647687", "#FF76608A", "#FF87794E"
        };

        public SettingsAppearance()
        {
            InitializeComponent();

            // The saved index is set before the handler is attached, so restoring it does not call
            // theme_change.
            테마목록.SelectedIndex = Settings.Default.theme_index;
            테마목록.SelectionChanged += (s, e) => Void.theme_change(테마목록.SelectedIndex, false);

            // Each #AARRGGBB string becomes a SolidColorBrush, so the list's items are brushes,
            // which the selection handler casts back.
            악센트목록.ItemsSource = 컬러.Select(c => new SolidColorBrush((Color)ColorConverter.ConvertFromString(c))).ToList();
            악센트목록.SelectionChanged += (s, e) =>
            {
                var brush = 악센트목록.SelectedItem as SolidColorBrush;
                if (brush == null) return;
                AppearanceManager.Current.AccentColor = brush.Color;
                Settings.Default.악센트컬러 = brush.Color.ToString();
            };
        }
    }
}
