/*
 * Invisible window that runs one WebClient file download at a time and, when given a button,
 * reports progress and the result on it. Five units after completion, it clears AppState.파일다운 and
 * closes itself.
 */
using FirstFloor.ModernUI.App.Properties;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows;

namespace FirstFloor.ModernUI.App.Server
{
    public class Download : Window
    {
        WebClient wc;
        System.Windows.Controls.Button B;
        string 파일path;
        /// <summary>
        /// Guards against overlapping downloads: 다운받자 returns without action while this is false.
        /// </summary>
        public bool downCompleted = true;

        public Download()
        {
            Visibility = Visibility.Hidden;
        }

        
        public void 다운받자(string 주소, string 파일, System.Windows.Controls.Button sender)
        {
            if (downCompleted)
            {
                B = sender;
                파일path = 파일;
                downCompleted = false;
                wc = new WebClient();
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(completedDownload);
                if (B != null)wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(progressChanged);
                wc.DownloadFileAsync(new Uri(주소, UriKind.Absolute),파일, UriKind.Relative);
            }
        }
        private void progressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            
            // Progress arrives as a whole percentage, so the button shows numbers such as 42
            // during the download.
            B.Content = e.ProgressPercentage;
        }

        private void completedDownload(object sender, AsyncCompletedEventArgs e)
        {
            if (B != null)
            {
                if (B.Name == "다운로드")//다운로드/영상 버튼이름
                    B.Content = "동영상 다운로드";
                else
                    B.Content = "▼";

                if (e.Error != null)
                    ModernDialog.ShowMessage(e.Error.Message, "다운로드", MessageBoxButton.OK);
                else
                    System.Diagnostics.Process.Start(파일path.Substring(0, 파일path.LastIndexOf("/")));
            }

            wc.Dispose();
            AfterDelay.invoke(5, new Action(() =>
            {
                // Without a button, downCompleted stays false, so this instance accepts no second
                // download before it closes.
                if (B != null)
                {
                    downCompleted = true;
                    B.Content = "▽";
                }
                AppState.파일다운 = null;
                this.Close();
            }));


        }
    }
}
