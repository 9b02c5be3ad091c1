/*
 * Shows a blog's posts in a paged DataGrid, with a category filter, a right-click menu and buttons
 * that open blog pages through TistoryApiPanel.네비게이트. Each request goes through httpClient, which
 * loads the XML reply into the shared field xe and then runs a callback that reads xe. showList
 * fills the grid and pageInit lays out up to ten page buttons, 30 posts per page;
 * replacePageButtonNum moves that window by ten when "<" or ">" is clicked. Selection and
 * context-menu clicks set the static currentPost_id, which every post URL uses. Loading starts in
 * OnNavigatedTo, but only once per TistoryApiPanel.loggedOn flag.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace FirstFloor.ModernUI.App.Widget.tstory
{
    /// <summary>
    /// Interaction logic for t_list.xaml
    /// </summary>
    public partial class t_list : UserControl, IContent
    {
        //contextmenu
        ContextMenu cm;

        /// <summary>
        /// Parsed root of the latest HTTP reply; httpClient sets it just before the callback runs,
        /// so a callback must read it straight away.
        /// </summary>
        XElement xe; 

        DataGridRow currentRow;

        /// <summary>
        /// Static, so it can be read without an instance; it stays null until a row is selected.
        /// </summary>
        public static string currentPost_id;

        public static string currentCate_id;

        public static Dictionary<string, string> categoryMap = new Dictionary<string, string>();

        /// <summary>
        /// Each showList call swaps in a new list, and a reply checks this reference to see whether
        /// it is still the newest.
        /// </summary>
        List<TistoryAPI> t_api = new List<TistoryAPI>();

        /// <summary>
        /// Slot i holds the button for the (i+1)th page in the current window, so the Add order
        /// below must match the on-screen order.
        /// </summary>
        List<Button> LB = new List<Button>();

        public t_list()
        {
            InitializeComponent();
            cm = this.FindResource("cmButton") as ContextMenu;
            postGrid.MouseRightButtonDown += (s, e) => openMenu(s, e);
            // Double-click relies on currentPost_id, which dg_SelectionChanged sets when the row
            // under the pointer becomes selected.
            postGrid.MouseDoubleClick += (s, e) => TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/{1}", TistoryApiPanel.블로그url, currentPost_id));
            새포스트.Click += (s, e) => TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/admin/entry/post", TistoryApiPanel.블로그url));
            포스트수정.Click += (s, e) => TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/admin/entry/edit/{1}?returnURL=/{1}", TistoryApiPanel.블로그url, currentPost_id));
            포스트보기.Click += (s, e) => TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/{1}", TistoryApiPanel.블로그url, currentPost_id));
            
            LB.Add(pageButton1);
            LB.Add(pageButton2);
            LB.Add(pageButton3);
            LB.Add(pageButton4);
            LB.Add(pageButton5);
            LB.Add(pageButton6);
            LB.Add(pageButton7);
            LB.Add(pageButton8);
            LB.Add(pageButton9);
            LB.Add(pageButton10);
        }
        /// <summary>
        /// Clears the grid, fetches the list at url, then fills and sorts rows and sets paging;
        /// init tells pageInit to rebuild the page buttons instead of keeping them.
        /// </summary>
        void showList(string url,bool init)
        {
            // 목록 keeps this call's list for the callback to compare against t_api when the reply
            // arrives.
            var 목록 = t_api = new List<TistoryAPI>();
            postGrid.ItemsSource = null;
            httpClient(url, () =>
            {
                if (목록 != t_api) return; // 뒤에 보낸 요청이 있으면 이 응답은 버린다
                // Sorts by the date text, so newest-first holds only while the dates compare
                // correctly as strings.
                var myItems = from item in xe.Descendants("post") orderby item.Element("date").Value descending select item;
                foreach (var item in myItems)
                {
                    t_api.Add(new TistoryAPI()
                    {
                        제목 = item.Element("title").Value,
                        댓글 = TistoryApiPanel.getStr("({0})", item.Element("comments").Value),
                        날짜 = item.Element("date").Value,
                        번호 = item.Element("id").Value,
                    });
                }
                // If totalCount is missing or cannot be parsed, the message is shown but the rows
                // are still bound below.
                try
                {
                    totalCount = double.Parse(xe.Descendants("totalCount").First().Value);
                    pageInit(init);
                }
                catch (Exception e)
                {
                    ModernDialog.ShowMessage(e.Message, "티스토리", MessageBoxButton.OK);
                }
                postGrid.ItemsSource = t_api;
            });

        }
        /// <summary>
        /// With init false nothing changes, so clicking a page number keeps the current button
        /// window.
        /// </summary>
        void pageInit(bool init)
        {
            if(totalCount> 30)
            {
                // Page count at 30 per page, e.g. 345 posts gives ceil(11.5) = 12 pages.
                result = Math.Ceiling(totalCount / 30);
                if (init)
                {
                    hidePageNum();
                    int loopLimit = (int)result;
                    // Only ten buttons exist; e.g. 12 pages shows 1–10 and the ">" button.
                    if (result > 10)
                    {
                        loopLimit = 10;
                        nextPageButton.Visibility = Visibility.Visible;
                    }
                    for(int i = 0;i < loopLimit;i++)
                    {
                        LB[i].Content = i + 1;
                        LB[i].Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                // 30 posts or fewer fit on one page, so no page buttons are shown.
                if(init)
                    hidePageNum();
            }
        }

        /// <summary>
        /// result is the page count worked out by pageInit and later read by replacePageButtonNum.
        /// </summary>
        double totalCount;double result;
        string currentPageButton;
        int FirstNumAtNextPage;
        int LastNumCountAtNextPage;

        void hidePageNum()
        {
            if (nextPageButton.Visibility==Visibility.Visible)
                nextPageButton.Visibility = Visibility.Hidden;
            if (prevPageButton.Visibility == Visibility.Visible)
                prevPageButton.Visibility = Visibility.Hidden;
            // The numbered buttons are checked only when the first is visible, since any shown
            // window always starts with LB[0].
            if (LB[0].Visibility == Visibility.Visible)
            {
                foreach (var item in LB)
                {
                    if (item.Visibility == Visibility.Visible)
                        item.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Rebuilds the category list: two fixed entries come first at indices 0 and 1, which
        /// cb_SelectionChanged depends on, and then the categories sorted by label.
        /// </summary>
        void categoryInit()
        {
            // The map is emptied before the items; if clearing the items resets the selection to
            // -1, cb_SelectionChanged's loop has nothing to match.
            categoryMap.Clear();
            categoryBox.Items.Clear();
            httpClient(TistoryApiPanel.getStr("https://www.tistory.com/apis/category/list?access_token={0}&targetUrl={1}", TistoryApiPanel.토큰, TistoryApiPanel.블로그), () =>
            {
                var myItems = from item in xe.Descendants("category") orderby item.Element("label").Value select item;
                categoryBox.Items.Add("최근글");
                categoryBox.Items.Add("미분류");
                foreach (var item in myItems)
                {
                    // A duplicate label makes Add throw, which httpClient's catch turns into a
                    // message box, and the remaining categories are not added.
                    categoryMap.Add(item.Element("label").Value, item.Element("id").Value);
                    categoryBox.Items.Add(item.Element("label").Value);
                }
                currentCate_id = "0";
            });
        }
      
        /// <summary>
        /// Loads one post into the static fields id, title, content, categoryId and visibility,
        /// then opens the write page.
        /// </summary>
        void writePost()
        {
            httpClient(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/read?access_token={0}&targetUrl={1}&postId={2}", TistoryApiPanel.토큰, TistoryApiPanel.블로그,currentPost_id), () =>
            {
                var myItems = from item in xe.Descendants("item") select item;
                // If the reply holds several item elements, the last one's values remain.
                foreach (var item in myItems)
                {
                    id = item.Element("id").Value;
                    title = item.Element("title").Value;
                    content  = item.Element("content").Value;
                    categoryId  = item.Element("categoryId").Value;
                    visibility = item.Element("visibility").Value;
                }
                AppState.link.LinkNavigator.Navigate(new Uri("/Widget/tstory/t_write.xaml", UriKind.Relative), this);
                
            });
        }

        /// <summary>
        /// Filled by writePost and static, so they can be read without an instance of this control.
        /// </summary>
        public static string id, title, content, categoryId,visibility;

        #region
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The post id comes from the fourth selected cell (index 3), so moving that grid
            // column changes what every post URL uses.
            if (postGrid.SelectedItem != null)
                currentPost_id = ((postGrid.SelectedCells[3].Column.GetCellContent(postGrid.SelectedItem)) as TextBlock).Text;
        }

        private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 lists all posts; index 1 asks for category 0; any other entry is looked up
            // by label in categoryMap.
            if (categoryBox.SelectedIndex == 0)
            {
                currentCate_id = "0";
                showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&count=30&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그), true);
            }
            else if (categoryBox.SelectedIndex == 1)
            {
                currentCate_id = "0";
                showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&categoryId={2}&count=30&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그, currentCate_id), true);
            }
            else
            {
                // Every real category went into categoryMap under its label in categoryInit, so
                // this scan finds its id.
                foreach (KeyValuePair<string, string> item in categoryMap)
                {
                    if (item.Key == categoryBox.SelectedValue.ToString())
                    {
                        currentCate_id = item.Value;
                        showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&categoryId={2}&count=30&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그, currentCate_id), true);

                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Non-success status codes skip the callback without any message; exceptions from the
        /// request, the XML parsing or the callback all end in the dialog below.
        /// </summary>
        async void httpClient(string url, Action func)
        {   //비동기 형태로 url에 있는 xml코드를 불러온다. xml코드는 xe에 담기게 됨.
            try
            {
                var httpClient = new HttpClient();
                // The await resumes on the UI context it was started from, so the callback can
                // update controls directly.
                using (HttpResponseMessage response = await httpClient.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream content = await response.Content.ReadAsStreamAsync())
                        {
                            xe = XElement.Load(content);
                            func();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "티스토리", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Sends api_data as a UTF-8 form body and blocks until the response arrives; func runs and
        /// true is returned only for status 200, and any other status or any exception gives false.
        /// </summary>
        public static bool requestByPost(string apiURL, Action func, string api_data)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiURL);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                byte[] byteDataParams = Encoding.UTF8.GetBytes(api_data);
                using (Stream st = request.GetRequestStream())
                {
                    st.Write(byteDataParams, 0, byteDataParams.Length);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        if (func != null) func();
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        #region 네비게이트때 처리
        public void OnFragmentNavigation(FirstFloor.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            
        }

        public void OnNavigatingFrom(FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// loggedOn is reset to false here, so later visits reuse the loaded list until another
        /// login sets the flag again.
        /// </summary>
        public void OnNavigatedTo(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            if (TistoryApiPanel.loggedOn)
            {
                TistoryApiPanel.loggedOn = false;
                init();
            }
        }
        /// <summary>
        /// Both requests start without waiting for each other; the first list request has no sort
        /// parameter, unlike the ones made from the category box.
        /// </summary>
        void init()
        {
            categoryInit();
            showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&count=30", TistoryApiPanel.토큰, TistoryApiPanel.블로그), true);
        }

        #endregion

        #region mini에 맞도록해줌
        //contextMenu
        private void MenuItem_수정Click(object sender, RoutedEventArgs e)
        {
            TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/admin/entry/edit/{1}?returnURL=/{1}", TistoryApiPanel.블로그url, currentPost_id));
        }

        private void MenuItem_보기Click(object sender, RoutedEventArgs e)
        {

            TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/{1}", TistoryApiPanel.블로그url, currentPost_id));
        }

        private void MenuItem_관리자Click(object sender, RoutedEventArgs e)
        {
            TistoryApiPanel.네비게이트(TistoryApiPanel.getStr("http://{0}/admin/entry/", TistoryApiPanel.블로그url));
        }

        //하단 메뉴

        private void MenuItem_수정miniClick(object sender, RoutedEventArgs e)
        {
            // Outside MyBool.TESTMODE the action stops after the notice.
            if (!MyBool.TESTMODE)
            {
                ModernDialog.ShowMessage("\n 준비중입니다. 테스트모드에서 실행가능합니다. api로 글을 업로드 시, 글자체는 올려지지만, 티스토리의 수정모드에서 확인버튼을 클릭해야만 글이 나타납니다. 이유는 모름.", "준비중", MessageBoxButton.OK);
                return;
            }
            // Nothing happens until a row has been selected.
            if (currentPost_id == null)
                return;

            TistoryApiPanel.emode = editMode.modPost;
            writePost();
        }

        private void MenuItem_작성miniClick(object sender, RoutedEventArgs e)
        {
            if (!MyBool.TESTMODE)
            {
                ModernDialog.ShowMessage("\n 준비중입니다. 테스트모드에서 실행가능합니다. api로 글을 업로드 시, 글자체는 올려지지만, 티스토리의 수정모드에서 확인버튼을 클릭해야만 글이 나타납니다. 이유는 모름.", "준비중", MessageBoxButton.OK);
                return;
            }
            TistoryApiPanel.emode = editMode.newPost;
            // Unlike editing, no post is loaded first; only emode tells the write page a new post
            // is wanted.
            AppState.link.LinkNavigator.Navigate(new Uri("/Widget/tstory/t_write.xaml", UriKind.Relative), this);
        }
        #endregion

        private void openMenu(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the click point and walks up the visual tree until a DataGridRow is
            // found; clicks on the header or empty space find none and leave the menu closed.
            HitTestResult hitTestResults = VisualTreeHelper.HitTest(sender as Visual, e.GetPosition(sender as IInputElement));
            DependencyObject hit = VisualTreeHelper.GetParent(hitTestResults.VisualHit);

            while (hit != null && !(hit is DataGridRow))
                hit = VisualTreeHelper.GetParent(hit);

            currentRow = hit as DataGridRow;
            if (currentRow == null)
                return;
            // Selecting the row runs dg_SelectionChanged, so currentPost_id matches the row before
            // a menu item uses it.
            currentRow.IsSelected = true;
            cm.PlacementTarget = currentRow;
            cm.IsOpen = true;

            // Marks the click handled so the grid does not handle it as well.
            e.Handled = true;
        }

        private void pageClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Numbered buttons hold an int from pageInit or replacePageButtonNum, so its text
                // is the page number sent to the API.
                currentPageButton = ((Button)sender).Content.ToString();
                if (currentPageButton == ">")
                {
                    replacePageButtonNum(true);
                }
                else if(currentPageButton=="<")
                {
                    replacePageButtonNum(false);
                }
                else
                {
                    // Index 0, or no selection (-1), fetches without a category; otherwise the
                    // last chosen currentCate_id is used.
                    if (categoryBox.SelectedIndex <= 0)
                    {
                        showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&count=30&page={2}&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그, currentPageButton), false);
                    }
                    else
                    {
                        showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&categoryId={2}&count=30&page={3}&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그, currentCate_id, currentPageButton), false);
                    }
                }
            }
            catch
            {
                // Any failure here reloads page 1 without a category and rebuilds the buttons.
                ModernDialog.ShowMessage("\n아직 테스트 중입니다.\n에러가 발생해서 처음페이지로 로딩합니다", "error", MessageBoxButton.OK);
                showList(TistoryApiPanel.getStr("https://www.tistory.com/apis/post/list?access_token={0}&targetUrl={1}&count=30&page=1&sort=date", TistoryApiPanel.토큰, TistoryApiPanel.블로그), true);
            }
        }
        /// <summary>
        /// Moves the ten-button window; e.g. with 12 pages, "&gt;" from 1 gives First 11 and 12 −
        /// 11 + 1 = 2 buttons (11, 12) with only "&lt;"; "&lt;" from 11 gives First 1, restoring
        /// 1–10 with "&gt;".
        /// </summary>
        void replacePageButtonNum(bool isNext)
        {
            hidePageNum();
            if(isNext)
            {
                // Works from LB[0], which always holds the lowest page number in the current
                // window.
                FirstNumAtNextPage = int.Parse(LB[0].Content.ToString()) + 10;
                LastNumCountAtNextPage = (int)result - FirstNumAtNextPage+1;
            }
            else
            {
                FirstNumAtNextPage = int.Parse(LB[0].Content.ToString()) - 10;
                LastNumCountAtNextPage = (int)result - FirstNumAtNextPage+1;
            }
            // Going back to the first window hides "<", since hidePageNum already hid it and this
            // branch does not show it again.
            if (!isNext && FirstNumAtNextPage == 1)
            {
                LastNumCountAtNextPage = 10;
                nextPageButton.Visibility = Visibility.Visible;
            }
            else
            {
                // With 25 pages, ">" from 1 gives 15 remaining; this caps them at 10 (11–20) and
                // shows both arrows.
                if (LastNumCountAtNextPage > 10)
                {
                    LastNumCountAtNextPage = 10;
                    prevPageButton.Visibility = Visibility.Visible;
                    nextPageButton.Visibility = Visibility.Visible;
                }
                else
                    prevPageButton.Visibility = Visibility.Visible;
            }
            for (int i = 0; i < LastNumCountAtNextPage; i++)
            {
                LB[i].Content = i + FirstNumAtNextPage;
                LB[i].Visibility = Visibility.Visible;
            }
        }
    }
}
