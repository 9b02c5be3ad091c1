/*
 * Preferences panel that shows the saved start page and slideshow speed and writes each change
 * back: a new start page goes to Settings.Default.startPage, and a new speed goes to the shared
 * static slideSpeed and, when AppState.pic and its timer exist, straight to that timer's Interval.
 */
using FirstFloor.ModernUI.App.Properties;
using System;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.App.MyPages
{
    /// <summary>
    /// preference.xaml의 상호 작용 논리: 시작 페이지와 플리커 슬라이드쇼 속도
    /// </summary>
    public partial class preference : UserControl
    {
        /// <summary>
        /// 플리커 슬라이드쇼가 사진마다 기다리는 초
        /// </summary>
        public static double slideSpeed = 5;

        public preference()
        {
            InitializeComponent();

            foreach (ComboBoxItem item in 시작페이지.Items)
            {
                if ((string)item.Content == Settings.Default.startPage) 시작페이지.SelectedItem = item;
            }
            // If no item's text matches, the first item is selected; the handler is attached only
            // after this, so that fallback is not written to the settings.
            if (시작페이지.SelectedItem == null) 시작페이지.SelectedIndex = 0;
            시작페이지.SelectionChanged += (s, e) => Settings.Default.startPage = (string)((ComboBoxItem)시작페이지.SelectedItem).Content;

            슬라이드속도.Value = slideSpeed;
            속도텍스트.Text = "슬라이드쇼 속도: " + slideSpeed + "초";
            슬라이드속도.ValueChanged += (s, e) =>
            {
                slideSpeed = 슬라이드속도.Value;
                속도텍스트.Text = "슬라이드쇼 속도: " + slideSpeed + "초";
                if (AppState.pic != null && AppState.pic.timer != null)
                    AppState.pic.timer.Interval = TimeSpan.FromSeconds(slideSpeed);
            };
        }
    }
}
