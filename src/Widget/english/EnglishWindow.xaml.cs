/*
 * Shows one entry of a word-of-the-day RSS feed, chosen by the index k, with its title in 인사2 and
 * its summary in searchBox, and lets the user play or download the entry's audio. httpClient
 * fetches and parses the feed into xe, then runs a callback that picks the entry. accessComplte is
 * false while that request is in flight, and every button handler returns early until it
 * completes. Audio goes through the shared AppState.미디어 player. Selecting a short word in
 * searchBox opens or reuses a dictionary window, dic, which relocate keeps aligned beside this
 * window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using System.Text;
using System.Net;
using System.Xml.Linq;
using System.Linq;

namespace FirstFloor.ModernUI.App.Widget.english
{
    /// <summary>
    /// EnglishWindow.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class EnglishWindow : Window
    {
        /// <summary>
        /// Holds the fields read from one feed item; only postList[0] is ever read.
        /// </summary>
        private class RSSstring
        {
            public string Title { get; set; }
            public string Summary { get; set; }
            public string AudioUrl { get; set; }
        }

        private MediaElement media;
        private List<RSSstring> postList;
        private XElement xe;
        private StringBuilder sb;

        private WebClient webClient;
        private bool accessComplte;

        private bool isImage;
        /// <summary>
        /// Index of the feed item shown, passed to Skip. The navigation buttons keep it between 1
        /// and 10, and a failed request resets it to 0.
        /// </summary>
        private int k;
        private string temp;

        /// <summary>
        /// Dictionary window opened from searchBox selections; null when none is open, and reset by
        /// its Closed handler.
        /// </summary>
        private winFrame dic;
      

        public EnglishWindow()
        {
            isImage = false; k = 1;

            InitializeComponent();
            Void.winPosition(this, close, topmenu);
            Closing +=  (s, e) => { media.Stop(); };

            media = AppState.미디어;
            sb = new StringBuilder();
            postList = new List<RSSstring>();
            webClient = new WebClient();

            // Clears the "loading" text set by 플레이클릭 once the media opens.
            media.MediaOpened +=  (s, e) => { monitorButton.Content = ""; };

            // Lets clicks on topmenu bring the dictionary window back beside this one.
            this.MouseLeftButtonUp += (s, e) => relocate(e);
            // Closes the dictionary window together with this one.
            Closing +=  (s, e) =>
           {
               if (dic != null)
               {
                   dic.win.Close();
                   dic = null;
               }
           };

            오늘의단어(1);
        }

       
        private void 오늘의단어(int index)
        {
            // Namespace of the summary element inside feed items.
            XNamespace ns = "http://www.itunes.com/dtds/podcast-1.0.dtd";
            postList.Clear();
            httpClient("http://www.merriam-webster.com/word/index.xml", ns, 
                () =>
                {
                    // Runs after the download. Skip(index).Take(1) keeps only the item at position
                    // index, so index 1 shows the second item. A feed with too few items leaves
                    // postList empty and postList[0] throws, which the catch in httpClient
                    // reports.
                    postList = xe.Element("channel").Descendants("item").Select(item =>
                    new RSSstring
                    {
                        Title = item.Element("title").Value,
                        Summary = item.Element(ns + "summary").Value,
                        AudioUrl = item.Element("enclosure").FirstAttribute.Value

                    }).Skip(index).Take(1).ToList();


                    인사2.Text = postList[0].Title;
                    // sb is replaced with the summary, and quote marks get spaces on both sides.
                    // getStr then moves the text into searchBox and empties sb.
                    sb = null;  sb = new StringBuilder(postList[0].Summary);
                    sb.Replace("\"", " \" ");

                    searchBox.Text = getStr();
                });
        }


        /// <summary>
        /// Moves to an older item by raising k, stopping at 10.
        /// </summary>
        private void 이전(object sender, RoutedEventArgs e)
        {
            if (!accessComplte) return;
            if (k >= 10) return;
            k++;   오늘의단어(k);
        }



        /// <summary>
        /// Moves back toward the newest shown item by lowering k, stopping at 1.
        /// </summary>
        private void 다음(object sender, RoutedEventArgs e)
        {
            if (!accessComplte) return;
            if (k <= 1) return;
            k--;   오늘의단어(k);
        }



        private void 플레이클릭(object sender, RoutedEventArgs e)
        {
            if (!accessComplte) return;
            if (postList.Count == 0) return;

            if (!MyBool.isWinMediaIndstalled)
            {
                MessageBox.Show("윈도우 미디어 플레이어가 설치되어 있지 않아서, 재생할 수 없습니다.");
            }
            else
            {
                // Shows "loading" until the MediaOpened handler clears it.
                monitorButton.Content = "loading";
                AppState.미디어.Source = new Uri(postList[0].AudioUrl);
                AppState.미디어.Volume = 1.0;
                AppState.미디어.Play();
            }
        }



        private void 닫기클릭(object sender, RoutedEventArgs e)
        {
            if (!accessComplte) return;

            // Stops playback and clears Source; 플레이클릭 always sets Source again before playing.
            AppState.미디어.Stop(); AppState.미디어.Source = null;
        }


         
        /// <summary>
        /// Because this is async void, callers continue at once, and accessComplte stays false
        /// until the request, parse and callback finish or fail. A non-success status skips the
        /// callback silently and leaves postList empty as cleared. Any exception, including one
        /// thrown in func, shows a dialog and sets k to 0.
        /// </summary>
        private async void httpClient(string 웹주소, XNamespace ns, Action func)
        {
            accessComplte = false;
            try
            {   
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    using (var response = await httpClient.GetAsync(웹주소))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            using (Stream stream = await response.Content.ReadAsStreamAsync())
                            {
                                xe = XElement.Load(stream); 
                                func();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(ex.Message, "Error", MessageBoxButton.OK);
                k = 0;
            }
            // Reached on success, on failure and on a non-success status alike, which re-enables
            // the buttons.
            accessComplte = true;         
        }



        /// <summary>
        /// Returns sb's text and empties sb, so sb acts as a one-shot buffer for each built string.
        /// </summary>
        private string getStr()
        {
            temp = sb.ToString();
            sb.Length = 0;
            return temp;
        }



        private void 다운받자(object sender, RoutedEventArgs e)
        {
            if (!accessComplte) return;

            // A download starts only when AppState.파일다운 holds no Download object; the new one is
            // stored there before the download is requested.
            if (AppState.파일다운 == null)
            {
                Button bt = sender as Button;
                AppState.파일다운 = new Server.Download();

                string data_path = null;
                if (isImage)
                {
                    data_path = Str.String(Directory.GetCurrentDirectory(), "/Images/");
                }
                else
                {
                    data_path = Str.String(Directory.GetCurrentDirectory(), "/Voca/");
                    if (!Directory.Exists(data_path))
                    {
                        Directory.CreateDirectory(data_path);
                    }

                    try
                    {
                        // Builds the target path as the Voca folder plus the sanitized title plus
                        // ".mp3"; getStr hands it over and clears sb. Exceptions from this step
                        // are shown in a message box.
                        sb.AppendFormat("{0}{1}{2}", data_path, fileNameOf(postList[0].Title), ".mp3");
                        AppState.파일다운.다운받자(postList[0].AudioUrl, getStr(), bt);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }
        }



        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports as invalid with '_',
        /// keeping the length. Example: "a?b" becomes "a_b".
        /// </summary>
        private static string fileNameOf(string title)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            StringBuilder name = new StringBuilder(title.Length);
            foreach (char c in title)
            {
                name.Append(Array.IndexOf(invalid, c) >= 0 ? '_' : c);
            }
            return name.ToString();
        }



        private void tb_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(searchBox.SelectedText))
            {
                // Only selections shorter than 15 characters are looked up; the text is
                // URL-escaped into a dictionary search address.
                if (searchBox.SelectedText.Length < 15)
                {
                    sb.AppendFormat("http://m.engdic.daum.net/search.do?q={0}", Uri.EscapeDataString(searchBox.SelectedText));
                    // An open dictionary is moved back beside this window and navigated. Otherwise
                    // a 300 by 500 window is created first, and relocate runs after creation
                    // because it reads dic.
                    if (dic != null)
                    {
                        relocate(null);
                        dic.navigate(getStr());
                    }
                    else
                    {
                        dic = new winFrame(300, 500, getStr(), null); relocate(null);
                        dic.win.Closed += (s, ee) => dic = null;   //닫힌 사전창은 없는 것으로
                    }
                }
            }
        }


        /// <summary>
        /// With a mouse event, does nothing unless dic exists and the click hit topmenu; with null,
        /// the caller has already set dic. Aligns the dictionary's top with this window, then
        /// places it at the right edge when Void.mainLeft is 0 and to the left of this window
        /// otherwise. Example: Left 100 and Width 300 give dic a Left of 400.
        /// </summary>
        private void relocate(System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e != null)
            {
                if (dic == null) return;
                if (VisualTreeHelper.HitTest(topmenu, e.GetPosition(topmenu)) == null) return;
            }

            if (dic.win.Top != this.Top) dic.win.Top = this.Top;

            if (Void.mainLeft == 0) { dic.win.Left = this.Left + this.Width; }
            else { dic.win.Left = this.Left - dic.win.Width; }
        }
    }
}
