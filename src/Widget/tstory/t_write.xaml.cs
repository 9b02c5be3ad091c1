/*
 * Lets the user write a new blog post or edit an existing one, upload it through the blog's HTTP
 * API, and then return to the post list page. TistoryApiPanel.emode, set before navigating here,
 * picks the mode. OnNavigatedTo either fills the form from the static t_list fields for editing or
 * blanks it for a new post. 업로드Click then sends the matching write or modify request. Both
 * requests build the form body with getRBtext and getCategoryIdx, and a successful upload returns
 * to the list through showlist.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows.Documents;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.App.Widget.tstory
{
    /// <summary>
    /// Interaction logic for t_write.xaml
    /// </summary>
    public partial class t_write : UserControl, IContent
    {
        #region 변수
        /// <summary>
        /// Id of the post being edited; it is set from t_list.id in OnNavigatedTo and sent only by
        /// the modify request.
        /// </summary>
        string postId;
        /// <summary>
        /// Page that both showlist and 취소Click navigate to.
        /// </summary>
        Uri uri = new Uri("/Widget/tstory/t_list.xaml", UriKind.Relative);
        #endregion
        #region UI
        public t_write()
        {
            InitializeComponent();
            // Adds every PostVisibility value in declaration order, so an item's index is the
            // number sent as visibility and the number 설정 parses back into SelectedIndex.
            foreach (PostVisibility v in Enum.GetValues(typeof(PostVisibility))) cb공개설정.Items.Add(v);
            업로드.Click += (s, e) => 업로드Click();
            취소.Click += (s, e) => 취소Click();
        }

        string getRBtext()
        {
            // Takes the plain text of the whole rich text box and escapes ampersands, because the
            // body joins its fields with &; a raw & in the content would end the content field
            // early.
            return new TextRange(RB.Document.ContentStart, RB.Document.ContentEnd).Text.Replace("&", "%26");
        }

        void 새포스트업로드()
        {
            // The body is a form-style string, and a true result from requestByPost is the only
            // way this method leaves the page.
            if (t_list.requestByPost("https://www.tistory.com/apis/post/write", null,
                TistoryApiPanel.getStr("access_token={0}&targetUrl={1}&title={2}&visibility={3}&category={4}&content={5}", TistoryApiPanel.토큰, TistoryApiPanel.블로그, 타이틀.Text, cb공개설정.SelectedIndex, getCategoryIdx(), getRBtext()))) {
                showlist();
            }
        }

        void 포스트수정업로드()
        {
            if (t_list.requestByPost("https://www.tistory.com/apis/post/modify", null,
                TistoryApiPanel.getStr("access_token={0}&targetUrl={1}&title={2}&visibility={3}&postId={4}&category={5}&content={6}", TistoryApiPanel.토큰, TistoryApiPanel.블로그, 타이틀.Text, cb공개설정.SelectedIndex, postId,getCategoryIdx(), getRBtext()))) showlist();
        }

        /// <summary>
        /// Returns the map id whose key equals the selected category text; the leading "미분류" item
        /// and any name not in the map give "0".
        /// </summary>
        string getCategoryIdx()
        {
            foreach (KeyValuePair<string, string> item in t_list.categoryMap) {
                if (item.Key == cb카테고리.SelectedItem.ToString()) {
                    return item.Value;
                }
            }
            return "0";
        }

        /// <summary>
        /// With 카테고리, v is parsed as the visibility index and the category combo is rebuilt with
        /// the post's category selected; with visibility, the combo item whose text equals
        /// t_list.visibility is selected.
        /// </summary>
        void 설정(string v, PostOptions e)
        {
            if (e == PostOptions.카테고리) {
                cb공개설정.SelectedIndex = int.Parse(v);
                bool 선택됨 = false;
                cb카테고리.Items.Clear();
                cb카테고리.Items.Add("미분류");
                int i = 0;
                // i is raised before Add so it equals the item's index after the leading "미분류";
                // e.g. with entries A→"5" and B→"7" and categoryId "7", B lands at index 2 and i
                // is 2 when it matches.
                foreach (KeyValuePair<string, string> item in t_list.categoryMap) {
                    i++;
                    cb카테고리.Items.Add(item.Key);
                    // Only the first map entry with a matching id is selected; if none matches,
                    // the fallback below picks "미분류".
                    if (선택됨 == false) {
                        if (item.Value == t_list.categoryId) {
                            cb카테고리.SelectedIndex = i;
                            선택됨 = true;
                        }
                    }
                }
                if (선택됨 == false) cb카테고리.SelectedIndex = 0;
            }
            else if (e == PostOptions.visibility) {
                foreach (object item in cb공개설정.Items) {
                    if (item.ToString() == t_list.visibility) {
                        cb공개설정.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        void showlist()
        {
            TistoryApiPanel.loggedOn = true;
            AppState.link.LinkNavigator.Navigate(uri, this, null);
        }

        /// <summary>
        /// Puts placeholder text in the title and content. With categoryInit, it also rebuilds the
        /// category combo without selecting any post's category and sets both combos to index 0.
        /// </summary>
        void txtToNew(bool categoryInit)
        {
            메뉴.Text = "새포스트 모드";
            타이틀.Text = "타이틀을 입력하세요";
            RB.Document.Blocks.Clear();
            RB.Document.Blocks.Add(new Paragraph(new Run("컨텐츠를 입력하세요")));
            if (categoryInit) {
                cb카테고리.Items.Clear();
                cb카테고리.Items.Add("미분류");
                foreach (KeyValuePair<string, string> item in t_list.categoryMap) {
                    cb카테고리.Items.Add(item.Key);
                }
                cb공개설정.SelectedIndex = 0;
                cb카테고리.SelectedIndex = 0;
            }
        }
        #endregion

        #region UserControl
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Edit mode reuses the post last loaded into t_list's static fields.
            if (TistoryApiPanel.emode == editMode.modPost) {
                RB.Document.Blocks.Clear();
                // t_list 모델 포스트 재활용

                메뉴.Text = "포스트수정 모드";
                타이틀.Text = t_list.title;
                RB.Document.Blocks.Add(new Paragraph(new Run(t_list.content)));
                postId = t_list.id;
                설정(t_list.visibility, PostOptions.visibility);
                // Both calls pass t_list.visibility: the first selects by text, then the second
                // parses the same value as an index, overriding that selection, and also rebuilds
                // the category list.
                설정(t_list.visibility, PostOptions.카테고리);

            }
            else if (TistoryApiPanel.emode == editMode.newPost) {
                txtToNew(true);
            }
            else {
                // 잘못된 접근.. 토큰이 없이
                if (TistoryApiPanel.토큰 == null) { // 잘못 들어옴
                    try {
                        메뉴.Text = "토큰을 받아야 합니다";
                        AfterDelay.invoke(1, () => AppState.link.LinkNavigator.Navigate(new Uri("/Widget/tstory/TistoryApiPanel.xaml", UriKind.Relative), this, null));
                        TistoryApiPanel.emode = editMode.none;
                    }
                    catch {
						
                    }
                }
                else {
                    // A token exists now but the notice from an earlier visit is still showing, so
                    // the form is reset to new-post mode.
                    if (메뉴.Text == "토큰을 받아야 합니다") {
                        txtToNew(true);
                    }
                }
            }
        }
        #endregion

        #region 업로드 취소 핸들러
        /// <summary>
        /// In none mode, e.g. after arriving without a token, the click does nothing.
        /// </summary>
        void 업로드Click()
        {
            switch (TistoryApiPanel.emode) {
                case editMode.modPost:
                    포스트수정업로드();
                    break;
                case editMode.newPost:
                    새포스트업로드();
                    break;
                case editMode.none:
                    break;
            }
        }

        void 취소Click()
        {
            // The category combo is empty until txtToNew or 설정 fills it, so cancel does nothing
            // before the form has been set up.
            if (!cb카테고리.HasItems) return;
            // Blanks the form but keeps the current category items, then resets both selections
            // and returns to the list.
            txtToNew(false);
            cb공개설정.SelectedIndex = 0;
            cb카테고리.SelectedIndex = 0;
            AppState.link.LinkNavigator.Navigate(uri, this, null);

        }
        #endregion

    }
}
