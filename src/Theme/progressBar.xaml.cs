using System.Windows;

namespace FirstFloor.ModernUI.App.Theme
{
    /// <summary>
    /// 불러오는 동안 사이드바 가운데에 뜨는 진행창. 만들면 바로 뜨고, 끝나면 부른 쪽이 Close 한다.
    /// </summary>
    public partial class progressBar : Window
    {
        /// <param name="끝을앎">false면 끝을 모르는 막대(IsIndeterminate)</param>
        public progressBar(bool 끝을앎)
        {
            InitializeComponent();
            bar.IsIndeterminate = !끝을앎;

            if (AppState.pbar != null) AppState.pbar.Close();   //앞서 띄운 진행창은 하나만 남긴다

            Left = Void.mainLeft + (Void.mainWidth - Width) / 2;
            Top = AppState.mainWindow.Top + (AppState.mainWindow.Height - Height) / 2;
            Show();
        }
    }
}
