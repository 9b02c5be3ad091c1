/*
 * Manages a favorites window backed by one text file where each line is either "[category]^name"
 * or "[favor]^title^category^videoId". On construction the file is read into a tree of category
 * nodes holding their favorites, and the combo box is filled from those nodes. Adding a category
 * or favorite changes the tree and appends lines to the file. Deleting and renaming copy the file
 * to a temporary file, leaving out or changing lines, then move it back over the original. A
 * selected favorite can be played in the main YouTube view or downloaded as an mp4.
 */
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using YoutubeExtractor;

namespace FirstFloor.ModernUI.App.Youtube.즐겨찾기
{
    public partial class 카테고리 : Window
    {
        /// <summary>
        /// Tells AddFavorite whether to file the entry under the combo's category or under the name
        /// typed in the new-category box.
        /// </summary>
        enum CategoryChoice { 기존분류사용, 새분류생성 };

        /// <summary>
        /// Set when the combo had no categories the last time it was filled; isValidated then
        /// requires a new category name. It is only ever set to true here.
        /// </summary>
        bool CategoryCountZero;
        /// <summary>
        /// Accent colour from settings, used as the foreground of every category node.
        /// </summary>
        SolidColorBrush scb;

        /// <summary>
        /// Last non-empty text typed into the combo box; it is the new name on rename and, after a
        /// rename, the category used for new favorites.
        /// </summary>
        string changedTxt;
        /// <summary>
        /// Copy of the new name that is written back into the combo's text after the rename.
        /// </summary>
        protected string pendingText;
        /// <summary>
        /// Index of the last real combo selection, kept when the selection drops to -1 while
        /// typing; it is the item a rename replaces.
        /// </summary>
        int sel;
        /// <summary>
        /// Becomes true after a rename has rewritten the file; from then on AddFavorite uses
        /// changedTxt instead of the combo's selected value.
        /// </summary>
        bool changeCompleted;

        public 카테고리(string title, string video)
        {
            InitializeComponent();
            // Places the window over the main window's area.
            Left = Void.mainLeft; Width = Void.mainWidth;
            Top = AppState.mainWindow.Top; Height = AppState.mainWindow.Height;

            scb = (SolidColorBrush)new BrushConverter().ConvertFromString(Properties.Settings.Default.악센트컬러);

            제목.Text = title;
            주소.Text = video;

            // The tree must be loaded first, because the combo copies the tree's top-level
            // headers.
            getCategoryTree();
            getCategoryCombo();

            // Releasing the right mouse button over the tree deletes the selected node.
            treeView.MouseRightButtonUp += DeleteButton_Click;
            this.KeyDown += (s, e) => Void.closeWindow(this, e);
            close.Click += (s, e) => { Close(); };
        }

        /// <summary>
        /// Reads the file in two passes. The first adds a node for each "[c" line. The second
        /// attaches each "[f" line to every category node whose header equals the line's third
        /// field, so a favorite still finds its category when its line comes first. OpenOrCreate
        /// makes an empty file if none exists. Any read or split error is swallowed, keeping the
        /// nodes added so far.
        /// </summary>
        private void getCategoryTree()
        {
            try
            {
                using (FileStream fs = new FileStream(Str.카테고리파일, FileMode.OpenOrCreate))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        
                        string item;
                        while ((item = sr.ReadLine()) != null)
                        {
                            if (item.StartsWith("[c"))
                            {
                                // For example, "[category]^Music" gives "Music".
                                string category = item.Split('^')[1];
                                TreeViewItem child1 = new TreeViewItem() { Header = category };
                                child1.Foreground = scb;
                                treeView.Items.Add(child1);
                            }
                        }
                    }
                }

                using (FileStream fs = new FileStream(Str.카테고리파일, FileMode.OpenOrCreate))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {                        

                        string item;
                        while ((item = sr.ReadLine()) != null)
                        {
                            if (item.StartsWith("[f"))
                            {
                                // For example, "[favor]^Song^Music^abc123" gives category "Music",
                                // title "Song" and tag "abc123".
                                string c = item.Split('^')[2];

                                foreach (TreeViewItem tv in treeView.Items)
                                {
                                    if (tv.Header.ToString() == c)
                                    {
                                        string 제목item = item.Split('^')[1];
                                        string 주소item = item.Split('^')[3];

                                        // The Tag holds the video id used to play, download and
                                        // rebuild this favorite's file line.
                                        tv.Items.Add(new TreeViewItem() { Header = 제목item, Tag = 주소item });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Adds each top-level header to the combo and selects the first. The combo is not cleared
        /// here, so callers clear it before refilling.
        /// </summary>
        private void getCategoryCombo()
        {
            try
            {
                foreach (TreeViewItem tv in treeView.Items)
                {
                    분류콤보박스.Items.Add(tv.Header.ToString());
                }
                분류콤보박스.SelectedIndex = 0;
                if (분류콤보박스.Items.Count == 0) CategoryCountZero = true;
            }
            catch { }
        }

        /// <summary>
        /// Plays only favorites. Category nodes have the TreeView as Parent, favorites have a
        /// TreeViewItem, and a favorite's Tag id goes to the main YouTube view.
        /// </summary>
        private void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TreeViewItem temp = treeView.SelectedItem as TreeViewItem;
                if (temp != null)
                {
                    if (temp.Parent.GetType() == typeof(TreeViewItem))
                    {
                        AppState.유투브메인.Run(temp.Tag.ToString());
                    }
                }
            }
            catch { }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (!treeView.HasItems) return;
            if (treeView.SelectedItem == null) return;

            TreeViewItem temp = treeView.SelectedItem as TreeViewItem;
            // A favorite is removed from its category, and its file line is rebuilt in the same
            // format writeEmbedUrl writes, so it matches exactly.
            if (temp.Parent.GetType() == typeof(TreeViewItem))  //하위항목이면
            {
                TreeViewItem parent = (TreeViewItem)temp.Parent;
                parent.Items.Remove(treeView.SelectedItem);
                // For example, node "Song" with Tag "abc123" under "Music" gives
                // "[favor]^Song^Music^abc123".
                updateTxt(string.Format("[favor]^{0}^{1}^{2}", temp.Header, parent.Header, temp.Tag), false);
            }
            else                          //상위항목이면
            {
                if (temp.Items.Count > 0)
                {
                    // A category that still has favorites needs confirmation; the window is hidden
                    // during the dialog and shown again whatever the answer.
                    this.Visibility = Visibility.Hidden;
                    MessageBoxResult rst = ModernDialog.ShowMessage("하위 항목까지 모두 지워집니다. 지울까요?", "상위분류 삭제", MessageBoxButton.OKCancel);
                    if (rst == MessageBoxResult.OK)
                    {
                        treeView.Items.Remove(treeView.SelectedItem);
                        // Removes the category line and every favorite line filed under it, then
                        // rebuilds the combo from the remaining nodes.
                        updateTxt(temp.Header.ToString(), true);
                        분류콤보박스.Items.Clear();
                        getCategoryCombo();
                    }
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    // An empty category is removed without asking.
                    treeView.Items.Remove(treeView.SelectedItem);
                    updateTxt(temp.Header.ToString(), true); 
                    분류콤보박스.Items.Clear();
                    getCategoryCombo();
                }
            }

            treeView.Focusable = false;
        }

        /// <summary>
        /// With DeleteCategory true, item is a category name, and its category line and all
        /// favorite lines naming it are dropped. With false, item is a full favorite line. Only the
        /// first identical line is dropped, because item is then set to null and no later line can
        /// equal it. The original is replaced only after both streams close.
        /// </summary>
        private void updateTxt(string item, bool DeleteCategory)
        {
            string tmp = System.IO.Path.GetTempFileName();
            using (StreamReader reader = new StreamReader(Str.카테고리파일))
            using (StreamWriter writer = new StreamWriter(tmp))
            {
                string line;
                if (DeleteCategory)
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.StartsWith("[c"))
                        {
                            if (line.Split('^')[1] == item) continue;   //카테고리                           
                        }
                        if (line.StartsWith("[f"))
                        {
                            if (line.Split('^')[2] == item) continue;   //항목
                        }

                        writer.WriteLine(line);
                    }
                }
                else  //그냥 삭제: 고른 항목의 줄 하나만
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.StartsWith("[favor]"))
                        {
                            if (line == item)
                            {
                                item = null;
                                continue;
                            }
                        }

                        writer.WriteLine(line);
                    }
                }
            }

            File.Delete(Str.카테고리파일);
            File.Move(tmp, Str.카테고리파일);
        } 

        //------------------------------------------------

        private void 추가하기클릭(object sender, RoutedEventArgs e)
        {
            // The || stops at the first invalid box, so later boxes are neither checked nor marked
            // red.
            if (!isValidated(제목) || !isValidated(주소) || !isValidated(새분류텍스트박스)) return;
            // shortenURL always returns true. An empty new-category box files under the existing
            // category. Otherwise writeCategory runs before AddFavorite, because writeCategory
            // skips names already in the combo and AddFavorite is what adds the new name there.
            if (shortenURL())
                if (새분류텍스트박스.Text == "")
                    AddFavorite(CategoryChoice.기존분류사용);
                else
                    if (writeCategory(새분류텍스트박스.Text)) AddFavorite(CategoryChoice.새분류생성);
        }

        /// <summary>
        /// Saves the selected favorite as an mp4 in a "Youtube" folder under the current directory.
        /// Nothing starts while AppState.파일다운 is non-null, so this window runs one download at a
        /// time.
        /// </summary>
        private async void 다운로드클릭(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewItem temp = treeView.SelectedItem as TreeViewItem;
                if (temp != null)
                {
                    if (temp.Parent.GetType() == typeof(TreeViewItem))
                    {
                        if (AppState.파일다운 == null)
                        {
                            AppState.파일다운 = new Server.Download();
                            // The URL is resolved before the path is built in the shared
                            // AppState.SB.
                            string 다운주소 = await getDownURL(temp.Tag.ToString());
                            AppState.SB.AppendFormat("{0}{1}", Directory.GetCurrentDirectory(), "/Youtube/");
                            if (!Directory.Exists(AppState.SB.ToString()))
                            {
                                Directory.CreateDirectory(AppState.SB.ToString());
                            }
                            string str = temp.Header.ToString();
                            // Characters not allowed in file names become '_'; for example,
                            // "a/b:c" becomes "a_b_c".
                            foreach (char c in System.IO.Path.GetInvalidFileNameChars()) str = str.Replace(c, '_');
                            // Names over 15 characters keep their first 15, so a 20-character
                            // title becomes those 15 plus ".mp4".
                            if (str.Length > 15)
                            {
                                AppState.SB.AppendFormat("{0}{1}", str.Substring(0, 15), ".mp4");
                            }
                            else
                            {
                                AppState.SB.AppendFormat("{0}{1}", str, ".mp4");
                            }
                            AppState.파일다운.다운받자(다운주소, AppState.SB.ToString(), 다운로드);
                            // AppState.SB is shared, so it is emptied once the path is handed
                            // over.
                            AppState.SB.Length = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, including no suitable stream, the shared builder and download
                // slot are cleared so another attempt can start.
                AppState.SB.Length = 0;
                AppState.파일다운 = null;
                ModernDialog.ShowMessage(ex.Message, "다운로드", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Resolves the streams for a video id and returns the highest-resolution Mp4 with known
        /// audio. First throws when none match, and the caller shows that message.
        /// </summary>
        private async Task<string> getDownURL(string 주소)
        {
            var videos = await DownloadUrlResolver.GetDownloadUrlsAsync("http://www.youtube.com/watch?v=" + 주소);
            return videos.Where(v => v.AudioType != AudioType.Unknown && v.VideoType == VideoType.Mp4)
                .OrderByDescending(v => v.Resolution).First().DownloadUrl;
        }

        /// <summary>
        /// Checks one of the three input boxes and marks it red when rejected.
        /// </summary>
        private bool isValidated(object sender)
        {
            TextBox tb = sender as TextBox;

            // '^' separates fields in the file, so text containing it is discarded.
            if (tb.Text.Contains("^"))
            {
                tb.Text = "";
            }

            if (tb == 새분류텍스트박스)
            {
                // The new-category box may stay empty unless no category exists yet.
                if (CategoryCountZero && tb.Text == "")
                {
                    tb.BorderBrush = Brushes.Red;
                    return false;
                }
            }
            else
            {
                if (tb.Text == "")
                {
                    tb.BorderBrush = Brushes.Red;
                    return false;
                }
            }

            // Text that parses as a number, such as "42" or "3.5", is cleared and rejected.
            double d;
            bool isDigit = double.TryParse(tb.Text, out d);
            if (isDigit)
            {
                tb.Text = "";
                tb.BorderBrush = Brushes.Red;
                return false;
            }
            else return true;            
        }

        private bool shortenURL()
        {
            string 긴주소 = 주소.Text;

            string[] tmp = 긴주소.Split(new char[] { '&' });
            foreach (string item in tmp)
            {
                if (item.Contains("v="))
                {
                    긴주소 = item.Substring(item.IndexOf("v=") + 2);
                    break;
                }
            }

            // Only has an effect when no piece contained "v=".
            if (긴주소.Contains("http://www.youtube.com/watch?"))
            {
                긴주소 = 긴주소.Replace("http://www.youtube.com/watch?", "").Replace("&feature=youtube_gdata", "");
            }

            주소.Text = 긴주소;
            return true;
        }

        /// <summary>
        /// Clears a box that isValidated marked red and restores a white border.
        /// </summary>
        private void reset(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.BorderBrush == Brushes.Red)
            {
                tb.BorderBrush = Brushes.White;
                tb.Text = "";
            }
        }

        /// <summary>
        /// Returns true when the name is not yet in the combo, meaning it is free, and false for a
        /// duplicate.
        /// </summary>
        private bool isValidCategory(string str)
        {
            foreach (var item in 분류콤보박스.Items)
            {
                if (item.ToString() == str)
                {
                    return false; //동일한것이 발견되면 false
                }
            }
            return true;
        }

        private void AddFavorite(CategoryChoice e)
        {
            try
            {
                string category = null;
                if (e == CategoryChoice.기존분류사용) //기존항목 선택
                {
                    // After a rename, the new name is in changedTxt rather than in the combo's
                    // selected value.
                    if (changeCompleted)
                    {
                        category = changedTxt;
                    }
                    else
                        category = 분류콤보박스.SelectedValue.ToString();
                }
                else                      //새항목추가
                {
                    category = 새분류텍스트박스.Text;
                    // A name already present adds no node; the favorite goes under the existing
                    // category.
                    if(isValidCategory(category))
                    {
                        TreeViewItem category1 = new TreeViewItem() { Header = category };
                        category1.Foreground = scb;
                        treeView.Items.Add(category1);
                        category1.ExpandSubtree();

                        분류콤보박스.Items.Add(category1.Header.ToString());
                        분류콤보박스.SelectedIndex = 분류콤보박스.Items.Count - 1;
                    }
                }

                // The favorite is added, and a file line appended, for each node whose header
                // matches.
                foreach (TreeViewItem tv in treeView.Items)
                {
                    if (tv.Header.ToString() == category)
                    {
                        tv.Items.Add(new TreeViewItem() { Header = 제목.Text, Tag = 주소.Text });
                        writeEmbedUrl(category, 제목.Text, 주소.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors such as having no combo selection are shown to the user.
                ModernDialog.ShowMessage(ex.Message, "즐겨찾기 추가", MessageBoxButton.OK);
            }
        }

        private bool writeCategory(string category)
        {
            // Returns true in both cases, so the caller always goes on to AddFavorite.
            if (!isValidCategory(category)) return true;   //이미 있는 분류는 다시 적지 않는다
            using (FileStream fs = new FileStream(Str.카테고리파일, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (StreamWriter writer = new StreamWriter(fs))
                writer.WriteLine("[category]" + "^" + category);
            return true;
        }

        private bool writeEmbedUrl(string category, string subject, string embedUrl)
        {
            // The shared builder is emptied right after the line is taken from it.
            string line = AppState.SB.AppendFormat("[favor]^{0}^{1}^{2}", subject, category, embedUrl).ToString();
            AppState.SB.Clear();
            using (FileStream fs = new FileStream(Str.카테고리파일, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.WriteLine(line);
            }
            return true;
        }

        private void 분류콤보박스_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is ignored, so changedTxt keeps the last name typed.
            if (분류콤보박스.Text != "") changedTxt = 분류콤보박스.Text;
        }

        private void 분류콤보박스_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter renames the category at sel. Empty names, names containing '^' and an
                // index past the combo's items are ignored.
                if (string.IsNullOrEmpty(changedTxt) || changedTxt.Contains("^") || sel >= 분류콤보박스.Items.Count) return;
                pendingText = changedTxt;
                // The file and tree change first; the combo item is replaced only if that
                // succeeds.
                if (!updateTxt(분류콤보박스.Items[sel].ToString(), changedTxt)) return;
                분류콤보박스.Items[sel] = changedTxt;
                // Writes the new name back into the combo's text through AfterDelay.invoke.
                AfterDelay.invoke(1, () => 분류콤보박스.Text = pendingText);
            }
        }

        private void 분류콤보박스_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the last real selection, since -1 appears while the combo's text is edited.
            if (분류콤보박스.SelectedIndex != -1) sel = 분류콤보박스.SelectedIndex;
        }

        /// <summary>
        /// Renames a category in the file through a temporary copy, changing its category line and
        /// the category field of its favorites. For example, renaming "Old" to "New" turns
        /// "[favor]^Song^Old^abc" into "[favor]^Song^New^abc". Returns false after showing the
        /// error when anything fails.
        /// </summary>
        private bool updateTxt(string oldItem, string newItem)
        {
            try
            {
                string tmp = System.IO.Path.GetTempFileName();
                using (StreamReader reader = new StreamReader(Str.카테고리파일))
                using (StreamWriter writer = new StreamWriter(tmp))
                {
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        if (line.StartsWith("[c"))
                        {
                            if (line.Split('^')[1] == oldItem)
                            {
                                line = AppState.SB.AppendFormat("[category]^{0}", newItem).ToString();
                                AppState.SB.Length = 0;
                            }
                        }
                        else if (line.StartsWith("[f"))
                        {
                            string[] sep = line.Split('^');
                            if (sep[2] == oldItem)
                            {
                                line = AppState.SB.AppendFormat("[favor]^{0}^{1}^{2}", sep[1], newItem, sep[3]).ToString();
                                AppState.SB.Length = 0;
                            }
                        }
                        writer.WriteLine(line);
                        line = reader.ReadLine();
                    }                    
                }

                File.Delete(Str.카테고리파일);
                File.Move(tmp, Str.카테고리파일);

                // The tree is rebuilt from the rewritten file, so expanded nodes collapse. The
                // combo is not refilled here; the caller replaces its item.
                treeView.Items.Clear();
                getCategoryTree();
                changeCompleted = true;
                return true;
            }
            catch (Exception ex)
            {
                ModernDialog.ShowMessage(ex.Message, "분류 이름 바꾸기", MessageBoxButton.OK);
                return false;
            }
        }




    }
}
