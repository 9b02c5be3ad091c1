/*
 * User control that shows a subtitle text block, starts it at the saved font size, and publishes
 * it through the static subTitle so other code can restyle it; the last instance constructed
 * replaces the reference. Hovering tints the grid with the saved accent colour.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FirstFloor.ModernUI.App.Widget.movie
{
    public partial class 자막친구들 : System.Windows.Controls.UserControl
    {
        public static System.Windows.Controls.TextBlock subTitle;
        public 자막친구들()
        {
            InitializeComponent();
            자막친구들텍스트블럭.FontSize = Properties.Settings.Default.fontSize;
            subTitle = 자막친구들텍스트블럭;
        }
       

        private void 자막그리드_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The setting string is parsed by BrushConverter, so it must be a colour form that
            // converter accepts or this throws.
            자막그리드.Background = (SolidColorBrush)new BrushConverter().ConvertFrom(Properties.Settings.Default.악센트컬러);
            자막그리드.Opacity = 0.5;
        }
        private void 자막그리드_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            자막그리드.Background = Brushes.Transparent;
            자막그리드.Opacity = 1;
        }
    }
}
