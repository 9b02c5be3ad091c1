// Stand-in for FirstFloor ModernUI (see Properties.cs): its message box hands on to WPF's MessageBox.
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public static class ModernDialog
    {
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button)
        {
            return MessageBox.Show(text, title, button);
        }
    }
}
