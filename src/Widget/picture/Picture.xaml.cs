/*
 * Runs a slideshow of Flickr interestingness photos in a window, fetching up to 500 entries with
 * the stored API key and showing one per timer tick. When the key setting is "none" it only shows
 * an Alert; goConfirm later tests a key by fetching the list and, on success, opens a fresh
 * Picture and closes this one. Otherwise init starts a DispatcherTimer whose ticks advance num and
 * call showPicture, which refetches the list whenever num is 0, downloads the photo at index num
 * and fades it in. The fields sb, Links and num are shared by all these methods.
 */
using FirstFloor.ModernUI.App.Properties;

using FirstFloor.ModernUI.App.Dialog;
using FirstFloor.ModernUI.App.MyPages;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace FirstFloor.ModernUI.App.Widget.picture
{
    public partial class Picture : Window
    {
        StringBuilder sb;
        LinkCollection Links;
        public System.Windows.Threading.DispatcherTimer timer;
        DoubleAnimation da;
        BitmapImage bitmap;
        Alert alert = null;
        int num;
        string url = null;
        public bool confirmed = false;
        public Picture()
        {
            InitializeComponent();
            // In this branch init never runs, so there is no timer and sb stays null until
            // goConfirm creates it.
            if (Settings.Default.picKey == "none")
            {
                alert = new Alert(null, true, null);
                alert.Show();
            }
            else
            {
                Void.winPosition(this, close, topmenu);
                init();
            }
        }

        public async void goConfirm()
        {
            // GetInterestingnessList clears and reuses sb, so it must exist before confirm runs.
            sb = new StringBuilder();
            if (await confirm())
            {
                alert.메세지.Text = "확인되었습니다.";
                confirmed = true;
                // On success a new Picture is built and stored in AppState.pic. Its constructor
                // reads the key setting again. The new window is shown before this one closes.
                AfterDelay.invoke(2, () => {
                    alert.Close();
                    AppState.pic = new Picture();
                    AppState.pic.Show();
                    Close();
                });
            }
            else
            {
                alert.메세지.Text = "API 키를 다시 확인해주세요.";
                confirmed = false;
            }
        }
        private async Task<bool> confirm()
        {
            Links = new LinkCollection();
            try
            {
                Links = await GetInterestingnessList();
                return Links.Count > 0;     //틀린 키에는 사진 없는 오류 응답이 온다
            }
            catch { return false; }
        }
        void init()
        {
            // Fade used on each new image: opacity rises from 0.5 to 1 over half a second.
            da = new DoubleAnimation();
            da.From = 0.5;
            da.To = 1;
            da.Duration = TimeSpan.FromSeconds(0.5);
            sb = new StringBuilder();
            Links = new LinkCollection();
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(preference.slideSpeed);
            timer.Tick += (sender, e) =>
            {
                num++;
                // Wraps the index: with 3 links num goes 1, 2, then 3 becomes 0; with a full list
                // of 500 it wraps at 490. Reaching 0 makes showPicture refetch the list.
                if (num >= 490 || num >= Links.Count) num = 0;
                // Clearing the source hides the previous photo while the next one downloads.
                myImage.Source = null;
                showPicture();
            };
            timer.Start();
            myImage.Source = null;
            showPicture();
        }
        async void showPicture()
        {
            try
            {
                if (num == 0)
                {
                        Links = await GetInterestingnessList();     //실패하면 앞 목록이 남는다
                }
                // With an empty list First throws, and the catch below shows the exception message
                // in place of the title; a failed download yields null and leaves the image blank.
                myImage.Source = await LoadContentAsync(Links.Select(l => l.Source).Skip(num).First());
                myImage.BeginAnimation(Image.OpacityProperty, da);
                picture_name.Text = Links.Select(l => l.DisplayName).Skip(num).First().ToUpper().ToString();
            }
            catch (Exception e)
            {
                picture_name.Text = e.Message;
            }
        }
        async private Task<LinkCollection> GetInterestingnessList()
        {
            // Resetting the length drops the URL built by the previous call before the new one is
            // appended.
            sb.Length = 0;
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "https://api.flickr.com/services/rest/?method=flickr.interestingness.getList&api_key={0}&per_page=500", Settings.Default.picKey);
            using (HttpClient client = new HttpClient())
            using (var response = await client.GetAsync(sb.ToString()))
            using (var stream = await response.Content.ReadAsStreamAsync())
            {
                var doc = XDocument.Load(stream);
                // Photos are sorted by title, and a missing or whitespace title becomes an empty
                // display name; each link's address is assembled from the photo's farm, server, id
                // and secret attributes.
                var items = doc.Descendants("photo")
                .Select(p => new { p, title = (string)p.Attribute("title") })
                .OrderBy(a => a.title)
                .Select(a => new Link
                {
                    DisplayName = string.IsNullOrWhiteSpace(a.title) ? "" : a.title,
                    Source = new Uri(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "http://farm{0}.static.flickr.com/{1}/{2}_{3}.jpg",
                    (string)a.p.Attribute("farm"),
                    (string)a.p.Attribute("server"),
                    (string)a.p.Attribute("id"),
                    (string)a.p.Attribute("secret")), UriKind.Absolute)
                });

                return new LinkCollection(items);
            }
        }
        async private Task<BitmapImage> LoadContentAsync(Uri uri)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (var response = await client.GetAsync(uri))
                {
                    // A non-success status returns null instead of throwing, so the caller shows
                    // no image.
                    if (!response.IsSuccessStatusCode) return null;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        bitmap = null;
                        bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;    //스트림이 닫히기 전에 읽어 둔다
                        bitmap.StreamSource = stream;
                        bitmap.EndInit();
                        return bitmap;
                    }
                }
            }
            catch {
                return null;
            }
        }
        private void picture_name_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // FirstOrDefault returns null when num is past the end of the list, so nothing is
            // opened; otherwise the image address string is passed to Process.Start.
            url = Links.Select(l => l.Source).Skip(num).FirstOrDefault()?.ToString();
            if (url != null) System.Diagnostics.Process.Start(url);
        }

    }
}
