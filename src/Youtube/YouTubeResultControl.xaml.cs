/*
 * Shows one search result as a thumbnail and title, and raises SelectedEvent with the owner's num
 * when the left button is released over the grid.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace FirstFloor.ModernUI.App.Youtube
{
    /// <summary>
    /// YouViewer 캔바스 위의 검색결과 한 칸: 썸네일과 제목, 클릭하면 SelectedEvent(num)
    /// </summary>
    public partial class YouTubeResultControl : UserControl
    {
        public event SelectedEventHandler SelectedEvent;
        /// <summary>
        /// An sbyte, so only values from -128 to 127 fit.
        /// </summary>
        public sbyte num;
        YTube info;

        public YouTubeResultControl()
        {
            InitializeComponent();
        }

        public YTube Info
        {
            get { return info; }
            set
            {
                // A null value throws on info.title. A thumb that is not an absolute URI makes Uri
                // throw. An empty thumb leaves the earlier image in place.
                info = value;
                제목.Text = info.title;
                ToolTip = info.title;
                if (!string.IsNullOrEmpty(info.thumb))
                    썸네일.Source = new BitmapImage(new Uri(info.thumb, UriKind.Absolute));
            }
        }

        private void 그리드_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedEvent != null) SelectedEvent(num);
        }
    }
}
