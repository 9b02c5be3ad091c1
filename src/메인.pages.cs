/*
 * Part of the main window class; this part only holds one shared widget page.
 */
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using FirstFloor.ModernUI.App.Widget;
using FirstFloor.ModernUI.App.Dialog;
using FirstFloor.ModernUI.App.Server;
using FirstFloor.ModernUI.Presentation;
using System.Windows.Threading;
using System.Windows.Resources;
using FirstFloor.ModernUI.App.Properties;
using HtmlAgilityPack;
using System.Windows.Media.Animation;
using FirstFloor.ModernUI.App.MyPages;
using System.Media;
using FirstFloor.ModernUI.App.Widget.텍스트에디터;
using FirstFloor.ModernUI.App.Widget.DoList;
using FirstFloor.ModernUI.App.Widget.string_replacer;
using FirstFloor.ModernUI.App.Widget.picture;

namespace FirstFloor.ModernUI.App
{
    /// <summary>
    /// 메인.xaml의 페이지
    /// </summary>
    public partial class 메인 : ModernWindow
    {
        /// <summary>
        /// Static, so one WidgetPage is created when the class is first used and is reused by every
        /// reference; a WPF element can have only one parent at a time.
        /// </summary>
        public static WidgetPage 위젯 = new WidgetPage();

    }
}
