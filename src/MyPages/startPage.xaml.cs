/*
 * Page code-behind that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.MyPages
{
    public partial class startPage : Page
    {
        public startPage()
        {
            InitializeComponent();
        }
    }
}
