/*
 * Keeps a three-level music tree of root nodes, folder sub-nodes and mp3 items, mirrors it line by
 * line in a caret-separated list file, and plays the items through the shared MediaElement in
 * AppState. Tree edits (add, delete, rename, bulk replace) update the TreeViewItems and the list
 * file, and renames also move the real folders and files. Selecting an item loads that folder's
 * myopinion.txt into MyOptPara, whose "^header" … "/^" blocks feed the memo box. Playback walks
 * selectedIndex inside selectedParent, crosses into neighbouring sub-trees at either end, reads
 * ID3v1 tags from the last 128 bytes, and fetches an artist image and description over HTTP.
 * musicSB and AppState.SB are shared scratch buffers that each user must leave empty.
 */
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Media.Animation;
using FirstFloor.ModernUI.App.Widget.Music;
using FirstFloor.ModernUI.App.Dialog;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using YoutubeExtractor;
using static FirstFloor.ModernUI.App.Str;

namespace FirstFloor.ModernUI.App.Widget
{
    /// <summary>
    /// Interaction logic for MediaPlayer.xaml
    /// It is highly recommended to make the content loader a user control 
    /// so that it gets hosted inside a ModernFrame control.
    /// </summary>
    public partial class MediaPlayer : UserControl, IContent
    {
        #region 파일주소와 기록저장 변수들
        /// <summary>
        /// The list file holds three line kinds split on '^': "[root]^uid^header",
        /// "[sub]^uid^folderName^folderPath" and "[list]^uid^folderName^fileName". The uid ties sub
        /// and list lines to their root. Readers tell the kinds apart by their first three
        /// characters ("[ro", "[su", "[li").
        /// </summary>
        string 주소 = System.IO.Directory.GetCurrentDirectory()+"/minichat_data/music_list.txt";
        /// <summary>
        /// Shared scratch builder: callers AppendFormat, take ToString, then set Length to 0. The
        /// next AppendFormat appends to whatever is left, so every user must leave it empty.
        /// </summary>
        StringBuilder musicSB = new StringBuilder();
        
        /// <summary>
        /// Root items in the order they were loaded or added, kept in step with mainTree.Items.
        /// getMaxCount reads the last entry's uid.
        /// </summary>
        List<TreeViewItem> ListmainTreeNode = new List<TreeViewItem>();
        /// <summary>
        /// Every folder sub-node under all roots, in load or add order. crossOverCategory walks
        /// this list, so its order is the order in which folders are played.
        /// </summary>
        List<TreeViewItem> ListSubTrees = new List<TreeViewItem>();
        /// <summary>
        /// The sub-node that received the last [list] line during Init, so consecutive lines for
        /// the same folder skip the search through ListSubTrees.
        /// </summary>
        TreeViewItem tempItem = null;

        /// <summary>
        /// selectedParent is the folder whose Items are played by selectedIndex; selectedChild is
        /// the current item. Both are also refreshed as a side effect of getCurrentNode.
        /// </summary>
        private TreeViewItem selectedParent;
        private TreeViewItem selectedChild;
        /// <summary>
        /// Starts as a fresh item that is never in the tree, so the first leaf selection always
        /// counts as a folder change and opens a notes file.
        /// </summary>
        private TreeViewItem tempParent=new TreeViewItem();
        
        private List<string> tempstr;
        private bool parentChanged = false;
        /// <summary>
        /// One flag reused by replaceList, replaceEntireNodeLine, myoptInit, MyOpt_read and
        /// MyOpt_update. Each of them resets it before using it.
        /// </summary>
        private bool isFound = false;
        /// <summary>
        /// Headers already present in a folder node while addItems merges new files into it. It is
        /// emptied afterwards.
        /// </summary>
        private List<string> temp = new List<string>();
        private List<string> myFiles = new List<string>();
        private List<string> directories = new List<string>();
        /// <summary>
        /// Lines of the open notes file. Each block starts with "^" plus an item header, ends with
        /// "/^", and holds memo lines in between. It is static so that the static
        /// MyOpt_writeFile_from_list can save it.
        /// </summary>
        public static List<string> MyOptPara = new List<string>();
        
        private ContextMenu cm;
        /// <summary>
        /// Used only by the "/write" export: its count tells whether a writeToMusicList call is the
        /// first, and its top is the last folder written.
        /// </summary>
        private Stack<TreeViewItem> temptvi;
        /// <summary>
        /// Indices of the old memo lines gathered by MyOpt_update. del removes them afterwards.
        /// </summary>
        private List<int> tempi = new List<int>();
        /// <summary>
        /// Set by the next and previous buttons so that 플레이어_MediaEnded skips single-track repeat
        /// once and really moves on.
        /// </summary>
        private bool through = false;

        /// <summary>
        /// Values as getCurrentNode returns them: 처음1 and 처음0 are top-level items with and without
        /// children; 중간1 is a nested item with children; 중간0 is a childless item directly under a
        /// root; 하위 is a childless item under a sub-node; Unknown means no selection.
        /// </summary>
        enum NodeKind{중간1,중간0,처음1,처음0,하위,Unknown}
        NodeKind 노드;
        private Style ParentNodeAccent;
        #endregion

        #region 기록파일
        /// <summary>
        /// Path of the open notes file. It is null until a leaf is first selected, and static
        /// because MyOpt_writeFile_from_list uses it.
        /// </summary>
        public static string opt주소;
        /// <summary>
        /// Set by the memo update button. MyOpt_change writes MyOptPara back to the old file only
        /// when this is true.
        /// </summary>
        private bool modified=false;
        #endregion

        /// <summary>
        /// Called once from the constructor. It wires the tree's mouse and key events before Init
        /// fills the tree from the list file.
        /// </summary>
        private void readData()
        {
            mainTree.MouseLeftButtonUp += (s, e) => selectedItems();
            mainTree.MouseDoubleClick += (s, e) => ItemClick();
            mainTree.MouseRightButtonDown  += (s, e) => openMenu(e);
            mainTree.KeyDown += (s, e) => keyEvent(e);
            Init();
            // The context menu that openMenu places on the right-clicked item.
            cm = FindResource("cmButton") as ContextMenu;  //마우스우클릭시 이벤트
        }

        #region 폴더이름변경 - 이벤트 핸들러, ReName()
        private void MenuItem_add_folder_Click(object sender, RoutedEventArgs e) { AddSubTree(); }
        private void MenuItem_delete_Click(object sender, RoutedEventArgs e) { Delete(); }
        /// <summary>
        /// Deletes from disk before removing the entry. A leaf's file path is selectedParent.Tag
        /// plus its header; a node with children deletes its Tag folder recursively. Top-level
        /// items, whose parent is the TreeView, skip the disk step.
        /// </summary>
        private void MenuItem_delete_real_Click(object sender, RoutedEventArgs e) //루트 아래의 서브노드와 파일에서만 동작- 파일의 실제삭제
        {
            //파일이 있는경우, 해당하는 파일, 없는 노드인 경우, tag에 지정된 디렉토리 삭제
            if (selectedChild.Parent is TreeViewItem)   //루트에는 파일도 폴더경로도 없다
            {
                string filepath;
                if (!selectedChild.HasItems) //파일이 있는경우
                {
                    // getFullPath builds the path from selectedParent, which selectedItems set
                    // when the menu was opened.
                    filepath = getFullPath(null, selectedChild);
                    if (System.IO.File.Exists(filepath)) System.IO.File.Delete(filepath);
                }
                else  //노드인경우
                {
                    filepath = selectedChild.Tag.ToString();   //폴더경로는 노드 자신의 tag에 있다
                    if(System.IO.Directory.Exists(filepath)) System.IO.Directory.Delete(filepath, true);   //안의 파일까지 지운다
                }
            }
            
            // Delete classifies the selection again, then removes the item from the tree and the
            // list file, matching what was removed on disk.
            Delete();
        }
        private void MenuItem_rename_Click(object sender, RoutedEventArgs e) { ReName(); }
        private void MenuItem_EditEntire_true_Click(object sender, RoutedEventArgs e) { EditEntire(true); }
        private void MenuItem_EditEntire_false_Click(object sender, RoutedEventArgs e) { EditEntire(false); }
        private void MenuItem_fileRenamer_Click(object sender, RoutedEventArgs e) { goToFileRenamer(); }
        //mainTree 이벤트처리
        private void selectedItems()
        {
            // Runs on left mouse up. Items with children return early, so clicking a folder header
            // leaves the playback position alone. Any exception, such as a null SelectedItem, is
            // swallowed.
            try
            {
                selectedChild = mainTree.SelectedItem as TreeViewItem;
                if (selectedChild.HasItems) return;
                selectedParent = selectedChild.Parent as TreeViewItem;
                if (selectedParent == null) return;
                // Next and previous step from this index inside selectedParent.Items.
                selectedIndex = selectedParent.Items.IndexOf(selectedChild);

                // A change of folder is only flagged here; MyOpt_read acts on parentChanged and
                // switches the notes file.
                if (tempParent != selectedParent)
                {
                    tempParent = selectedParent;
                    parentChanged = true;
                }
                MyOpt_read();
            }
            catch { }
        }
        /// <summary>
        /// Double click starts the clicked leaf at once. Nodes with children and top-level items
        /// return without playing.
        /// </summary>
        private void ItemClick()
        {
            try
            {
                selectedChild = mainTree.SelectedItem as TreeViewItem;
                if (selectedChild.HasItems) return;
                selectedParent = selectedChild.Parent as TreeViewItem;
                if (selectedParent == null) return;
                앨범아트준비(selectedParent.Items.IndexOf(selectedChild));
            }
            catch  { }
        }
        private void openMenu(MouseButtonEventArgs e)
        {
            // Hit-tests the click point, then climbs the logical parent, or the templated parent
            // when there is none, until a TreeViewItem, the TreeView or null is reached.
            // Right-clicking a header's text therefore finds its item.
            IInputElement element = mainTree.InputHitTest(e.GetPosition(mainTree));
            while (!(element is TreeView) && element != null)
            {
                if (element is TreeViewItem)
                {
                    break;
                }
                else if (element is FrameworkElement)
                {
                    var fe = (FrameworkElement)element;
                    element = (IInputElement)(fe.Parent ?? fe.TemplatedParent);
                }
                else { break; }
            }
            if (element is TreeViewItem)
            {
                // Focusing the item selects it, so selectedItems and the later menu commands see
                // it as mainTree.SelectedItem.
                element.Focus();
                selectedItems();
                cm.PlacementTarget = element as TreeViewItem;
                cm.IsOpen = true;
                // Marked handled so the right click does not also reach the tree itself.
                e.Handled = true;
            }
        }
        //서브트리에서 파일 하나을 삭제한다
        private void Delete()
        {
            // Each case removes the matching lines from the list file, then the item from its
            // parent; only the confirmed cases touch children.
            노드 = getCurrentNode(); //선택된 곳의 종류는 HasItems로 판단
            MessageBoxResult msgResult;
            switch(노드)
            {
                case NodeKind.하위://파일 한개만 삭제
                    // The line text is rebuilt exactly as addItems wrote it, with Tag holding the
                    // folder name. For uid 2, folder "Live" and file "a.mp3" it is
                    // "[list]^2^Live^a.mp3". deleteSingleline empties musicSB afterwards.
                    deleteSingleline(musicSB.AppendFormat("[list]^{0}^{1}^{2}", selectedChild.Uid, selectedChild.Tag, selectedChild.Header).ToString());
                    selectedParent.Items.Remove(selectedChild);    //선택된 곳을 삭제한다
                    break;
                case NodeKind.중간1://선택된 곳 하위에 있는 파일만 삭제
                    // Only the entries go. deleteSubNode drops the [sub] line and every [list]
                    // line whose third field is this header.
                    msgResult = ModernDialog.ShowMessage(selectedChild.Header + " 서브노드의 하위 항목인 mp3아이템이 모두 지워집니다. 지울까요? 실제 파일은 지워지지 않습니다.", "하위 아이템 제거", MessageBoxButton.OKCancel);
                    if (msgResult == MessageBoxResult.OK)
                    {
                        deleteSubNode(selectedChild.Header.ToString());//리스트 파일에서 줄 삭제...
                        ListSubTrees.Remove(selectedChild);
                        selectedChild.Items.Clear();
                        selectedParent.Items.Remove(selectedChild);    //선택된 곳을 삭제한다
                    }
                    break;
                case NodeKind.중간0://선택된 곳만 삭제 - ListSubTrees에서도 삭제
                    // A childless sub-node has only its own line, with fields in [sub] order: uid,
                    // header, folder path.
                    deleteSingleline(musicSB.AppendFormat("[sub]^{0}^{1}^{2}", selectedChild.Uid, selectedChild.Header, selectedChild.Tag).ToString());
                    ListSubTrees.Remove(selectedChild);
                    selectedChild.Items.Clear();
                    selectedParent.Items.Remove(selectedChild);    //선택된 곳을 삭제한다
                    break;
                case NodeKind.처음1://루트아래 하위몰두 삭제
                    msgResult = ModernDialog.ShowMessage(selectedChild.Header + " 루트노드의 하위 항목인 서브노드폴더와 mp3아이템, 모두 지워집니다. 지울까요? 실제 파일은 지워지지 않습니다.", "하위 아이템 제거", MessageBoxButton.OKCancel);
                    if (msgResult == MessageBoxResult.OK)
                    {
                        // deleteMainNode drops every line whose second field is this uid: the
                        // root, its subs and their lists.
                        deleteMainNode(selectedChild.Uid);
                        foreach (TreeViewItem tvi in selectedChild.Items)
                        {
                            ListSubTrees.Remove(tvi);
                        }
                        selectedChild.Items.Clear();
                        ListmainTreeNode.Remove(selectedChild);
                        mainTree.Items.Remove(selectedChild);    //선택된 곳을 삭제한다
                    }break;
                case NodeKind.처음0:
                    deleteSingleline(musicSB.AppendFormat("[root]^{0}^{1}", selectedChild.Uid, selectedChild.Header).ToString());
                    selectedChild.Items.Clear();
                    ListmainTreeNode.Remove(selectedChild);
                    mainTree.Items.Remove(selectedChild);    //선택된 곳을 삭제한다
                    break;
            }
        }
        /// <summary>
        /// A plain text replace over the whole file: every occurrence of target is removed and its
        /// line break stays behind. All readers skip the resulting empty lines.
        /// </summary>
        void deleteSingleline(string target)
        {
            if (System.IO.File.Exists(주소) == false) return;
            // Callers pass musicSB.AppendFormat(...).ToString() and do not reset the builder
            // themselves, so it is emptied here.
            musicSB.Length = 0;
            string text=System.IO.File.ReadAllText(주소);
            text = text.Replace(target, "");
            System.IO.File.WriteAllText(주소, text);
        }
        void deleteSubNode(string node)
        {
            if (System.IO.File.Exists(주소) == false) return;
            // The new content goes to a temp file. The list file is replaced only after both using
            // blocks have closed the reader and the writer.
            string tempFile = System.IO.Path.GetTempFileName();
            using (var sr = new System.IO.StreamReader(주소))
            using (var sw = new System.IO.StreamWriter(tempFile))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] array = line.Split('^');
                    if (line == "")
                        continue;
                    // Root lines are kept because their third field is a root header. Without this
                    // check, a root with the same name as the folder would be dropped too.
                    if (!line.StartsWith("[ro")) if (array[2] == node)//자식노드까지 같이 삭제될수있게 if문을 넣음.
                            continue;
                    sw.WriteLine(line);
                }
            }
            System.IO.File.Delete(주소);
            System.IO.File.Move(tempFile, 주소);
        }
        void deleteMainNode(string node)
        {
            if (System.IO.File.Exists(주소) == false) return;
            string tempFile = System.IO.Path.GetTempFileName();
            using (var sr = new System.IO.StreamReader(주소))
            using (var sw = new System.IO.StreamWriter(tempFile))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] array = line.Split('^');
                    if (line == "")
                        continue;
                    // The second field is the uid in all three line kinds, so this one test
                    // removes the whole root.
                    if (array[1] == node)//루트와 자식노드까지 같이 삭제
                        continue;
                    sw.WriteLine(line);
                }
            }
            System.IO.File.Delete(주소);
            System.IO.File.Move(tempFile, 주소);
        }
        /// <summary>
        /// F2 renames the selection, F3 bulk-renames folder names and F4 bulk-renames file names.
        /// The last two go through EditEntire.
        /// </summary>
        void keyEvent(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2: ReName(); break;
                case Key.F3: EditEntire(false); break;
                case Key.F4: EditEntire(true);
                    break;
            }
        }
        /// <summary>
        /// With nothing selected it falls back to the first root. The chosen root's header and the
        /// dialog's ResponseText are passed on as rootTag and uid to a second dialog.
        /// </summary>
        void EditEntire(bool entireSubNode)
        {
            if(selectedChild == null)
            {
                // selectedChild is only set here; getCurrentMainNodeString then classifies the
                // tree's own selection.
                if (mainTree.HasItems) selectedChild = ListmainTreeNode[0];
                else return;
            }
            Basic dialog = new Basic(dialogBox.selectNode, getCurrentMainNodeString(), ListmainTreeNode);
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                AfterDelay.invoke(1, () =>
                {
                    if (entireSubNode)
                        EditEntireExe(dialog.Header, dialog.ResponseText, dialogBox.editEntireList);
                    else
                        EditEntireExe(dialog.Header, dialog.ResponseText, dialogBox.editEntire);
                });
            }
        }
        /// <summary>
        /// The second dialog returns a command. "/write" exports the root's folders; "/rep/old
        /// /new" replaces text and "/del/old" removes it. Example: "/rep/live /studio" splits into
        /// "", "rep", "live ", "studio", so resText becomes "live" and repText "studio".
        /// </summary>
        void EditEntireExe(string rootTag,string uid, dialogBox db)
        {
            //모든 파일이름 변경기
            Basic dialog = new Basic(db, rootTag, null);
            bool? result = dialog.ShowDialog();
            if (result == false) return;

            // The source is released before any folder or file is moved, so the playing file is
            // not held open.
            if (AppState.미디어.Source != null) AppState.미디어.Source = null;
            if (dialog.ResponseText == "/write")
            {
                // The first matching sub-node is written with 0 (create the file and open the
                // function), later ones with 1 (append), then the last pushed one again with 2,
                // which only closes the brace.
                if (ListSubTrees.Count < 1) return;
                if (temptvi == null) temptvi = new Stack<TreeViewItem>();
                temptvi.Clear();
                //ListSubTrees를 디스크에 파일로 기록한다... tag의 실제경로와, header의 목록을 포함한다.
                foreach (TreeViewItem tvi in ListSubTrees)
                {
                    if (tvi.Uid == uid)
                    {
                        if (temptvi.Count == 0)
                            writeToMusicList(tvi, 0);
                        else
                            writeToMusicList(tvi, 1);
                        temptvi.Push(tvi);
                    }
                }
                if (temptvi.Count != 0)
                    writeToMusicList(temptvi.Peek(), 2);
            }
            else
            {
                //해당 폴더를 찾아서 이름을 변경한다.
                string[] s = dialog.ResponseText.Split('/'); if (s.Count() < 3) return;
                string resText = s[2];
                string repText = null;
                if (s[1].StartsWith("rep"))
                {
                    if (s.Count() != 4) return; repText = s[3];
                    if (resText.EndsWith(" ")) resText = resText.Substring(0, resText.Length - 1);   //명령 사이의 띄어쓰기 한 칸은 구분자
                }
                else if (s[1].StartsWith("del"))
                {
                    // For "/del/old" exactly three parts are needed, and the text is replaced by
                    // an empty string.
                    if (s.Count() != 3) return; repText = "";
                }
                if (db == dialogBox.editEntire)
                {
                    // The list file is rewritten first, then each sub-node of this uid whose
                    // header contains resText is renamed. Example: header "CD1 live" with Tag
                    // "music\CD1 live" becomes "CD1 studio" and "music\CD1 studio", and the real
                    // folder is moved.
                    replaceEntireNodeLine(uid, resText, repText);
                    foreach (TreeViewItem tvi in ListSubTrees)
                    {
                        string header = tvi.Header.ToString();
                        if (tvi.Uid == uid && header.Contains(resText))
                        {
                            tvi.Header = header.Replace(resText, repText);
                            string current = tvi.Tag.ToString();
                            string changed = Path.Combine(Path.GetDirectoryName(current), tvi.Header.ToString());   //폴더 자신의 이름만 바꾼다
                            tvi.Tag = changed;
                            System.IO.Directory.Move(current, changed);
                            // Child items carry the folder name in Tag, matching field 2 of their
                            // [list] lines.
                            foreach (TreeViewItem tv in tvi.Items) tv.Tag = tvi.Header;   //파일의 tag는 폴더이름
                            if (opt주소 == current + @"\myopinion.txt") opt주소 = changed + @"\myopinion.txt";   //열린 기록파일도 폴더를 따라간다
                        }
                    }
                }
                else
                {
                    // File names are replaced in the [list] lines of this uid, then renamed on
                    // disk and in the tree by replaceList.
                    replaceEntireListLine(uid, resText, repText);
                    foreach (TreeViewItem tvi in ListSubTrees)
                    {
                        if (tvi.Uid == uid) replaceList(tvi, resText, repText);
                    }
                }
            }
        }
        /// <summary>
        /// Renames every child whose header contains resText, on disk (Tag folder plus header) and
        /// in the tree. If any was renamed, the folder's notes file is deleted and myoptInit
        /// recreates the open notes file empty, because notes are keyed by the old headers.
        /// </summary>
        void replaceList(TreeViewItem tvi, string resText, string repText)
        {
            isFound = false;
            string dir = tvi.Tag.ToString();    //tag에 지니고 있는 파일경로지정
            foreach (TreeViewItem tv in tvi.Items)
            {
                string iText = tv.Header.ToString();
                if (iText.Contains(resText))
                {
                    string rep = iText.Replace(resText, repText);
                    string cur = dir + "\\" + iText;
                    string chg = dir + "\\" + rep;
                    System.IO.File.Move(cur, chg);
                    tv.Header = rep;
                    isFound = true;
                }
            }
            if (isFound)
            {
                System.IO.File.Delete(dir + "\\" + "myopinion.txt");          //일단 기존의 파일 제목목록을 지운다
                myoptInit();                                                //제목목록을 다시 채운다.
            }
        }
        /// <summary>
        /// Each overload formats into AppState.SB, takes the text and empties the buffer, so the
        /// shared builder is left holding nothing.
        /// </summary>
        string MySB(string format, string sb2, string sb3, string sb4)
        {
            AppState.SB.AppendFormat(format, sb2, sb3, sb4);
            string sr = AppState.SB.ToString();
            AppState.SB.Length = 0;
            return sr;
        }  string MySB(string format, string sb2, string sb3)
        {
            AppState.SB.AppendFormat(format, sb2, sb3);
            string sr = AppState.SB.ToString();
            AppState.SB.Length = 0;
            return sr;
        }  string MySB(string format, string sb1)
        {
            AppState.SB.AppendFormat(format, sb1);
            string sr = AppState.SB.ToString();
            AppState.SB.Length = 0;
            return sr;
        }
        /// <summary>
        /// Writes into fileRenamer.txt. With 0 the file is truncated and "function &lt;header
        /// without spaces&gt; (){" is written; 0 and 1 then write a block "var mName = [", one
        /// quoted name per item, "]", and a writeList call with the header and the Tag path using
        /// forward slashes. With 2 only "}" is appended.
        /// </summary>
        void writeToMusicList(TreeViewItem tvi, int i)
        {
            string path = directory("fileRenamer.txt");
            FileMode mode;
            if (i == 0) mode = FileMode.Create;
            else mode = FileMode.Append;
            using (FileStream fs = new FileStream(path, mode, FileAccess.Write, FileShare.Read))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                string header = tvi.Header.ToString();
                string tempHeader = header.Replace(" ","");
                if (i == 0)
                    sw.WriteLine("function "+tempHeader+" (){");
                if (i == 2)
                    sw.WriteLine("}");
                else
                {
                    // Spaces are stripped because the header becomes part of a variable name. "My
                    // Songs" gives "var mMySongs = [".
                    sw.WriteLine(MySB("var m{0} = [", tempHeader));
                    foreach (TreeViewItem tv in tvi.Items)
                        sw.WriteLine(MySB("\"{0}\",", tv.Header.ToString().Replace(".mp3", "")));
                    sw.WriteLine("]");
                    sw.WriteLine(MySB("writeList(\"{0}\", '<li><a href=\"{1}/', m{2});", header, tvi.Tag.ToString().Replace("\\", "/"), tempHeader));
                }
            }
            // After the closing brace, the finished file is opened with the program associated
            // with it.
            if (i == 2)
                if (System.IO.File.Exists(path) == true)
                    Process.Start(path);//fileRenamer.txt를 열어준다...
        }
        /// <summary>
        /// Renames the header of the first memo block whose "^" line contains ori. The match is by
        /// substring, and only MyOptPara in memory changes.
        /// </summary>
        void replaceParatxt(string ori, string rep)
        {
            for (int i = 0; i < MyOptPara.Count; i++)
            {
                if (MyOptPara[i].StartsWith("^"))
                {
                    if (MyOptPara[i].Contains(ori))
                    {
                        MyOptPara[i] = MyOptPara[i].Replace(ori, rep);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Asks for a new name, releases the player's file, then acts on the kind of selection. Any
        /// exception is shown in a message box and ends the method.
        /// </summary>
        void ReName()
        {
            if (selectedChild == null) return;
            string current = selectedChild.Header.ToString();
            Basic dialog = new Basic(dialogBox.renameFile,current,null);
            bool? result = dialog.ShowDialog();
            if (result == false) return;
            if (AppState.미디어.Source != null)
                AppState.미디어.Source = null;
            try
            {
                노드 = getCurrentNode();
                if (노드 == NodeKind.중간0 || 노드 == NodeKind.중간1)
                {
                    //리스트 textfile 갱신하기
                    string oriDir = selectedChild.Tag.ToString();
                    // Only the last segment of Tag changes: "music\Old" becomes "music\New".
                    string repDir = Path.Combine(Path.GetDirectoryName(oriDir), dialog.ResponseText);   //폴더 자신의 이름만 바꾼다
                    // The folder is moved before the list file and the tree change, so a failed
                    // move ends in the catch with nothing else changed.
                    System.IO.Directory.Move(oriDir, repDir);
                    // replaceSubNodeLine renames field 2 in the folder's [sub] and [list] lines,
                    // and the folder path in its [sub] line.
                    replaceSubNodeLine(current, dialog.ResponseText);
                    selectedChild.Tag = repDir;
                    selectedChild.Header = dialog.ResponseText;
                    foreach (TreeViewItem tv in selectedChild.Items) tv.Tag = dialog.ResponseText;   //파일의 tag는 폴더이름
                    if (opt주소 == oriDir + @"\myopinion.txt") opt주소 = repDir + @"\myopinion.txt";   //열린 기록파일도 폴더를 따라간다
                }
                else if(노드==NodeKind.처음0 || 노드==NodeKind.처음1)
                {
                    // The old and new root lines are rebuilt exactly. replaceSingleline empties
                    // musicSB afterwards.
                    string target = musicSB.AppendFormat("[root]^{0}^{1}", selectedChild.Uid, current).ToString();
                    musicSB.Length = 0;
                    string replace= musicSB.AppendFormat("[root]^{0}^{1}", selectedChild.Uid, dialog.ResponseText).ToString();
                    replaceSingleline(target,replace);
                    selectedChild.Header = dialog.ResponseText;
                }
                else if (노드 == NodeKind.하위)
                {
                    //리스트 textfile 갱신하기
                    string target = musicSB.AppendFormat("[list]^{0}^{1}^{2}", selectedChild.Uid, selectedChild.Tag, current).ToString();
                    musicSB.Length = 0;
                    string replace = musicSB.AppendFormat("[list]^{0}^{1}^{2}", selectedChild.Uid, selectedChild.Tag, dialog.ResponseText).ToString();

                    // The file lives in the parent folder's Tag path. It is moved before the list
                    // file changes, for the same reason as the folder case.
                    string ori = selectedParent.Tag + @"\" + current;
                    string rep = selectedParent.Tag + @"\" + dialog.ResponseText;
                    System.IO.File.Move(ori, rep);//리스트명을 메모 목록에서도 변경하기
                    replaceSingleline(target, replace);
                    selectedChild.Header = dialog.ResponseText;
                    // Keeps the memo block attached to the renamed item.
                    replaceParatxt(current, dialog.ResponseText);
                }
            }catch(Exception err)
            {
                MessageBox.Show(err.Message);
                return;
            }
        }
        /// <summary>
        /// A whole-text replace of one exact line. musicSB is emptied here because the calling code
        /// leaves the replacement text in it.
        /// </summary>
        void replaceSingleline(string target, string replace)
        {
            musicSB.Length = 0;
            string text = System.IO.File.ReadAllText(주소);
            text = text.Replace(target, replace);
            System.IO.File.WriteAllText(주소, text);
        }
        /// <summary>
        /// Example: "[sub]^3^Old^music\Old" becomes "[sub]^3^New^music\New", and
        /// "[list]^3^Old^a.mp3" becomes "[list]^3^New^a.mp3". Root lines are left untouched.
        /// </summary>
        void replaceSubNodeLine(string node, string replace)
        {
            string tempFile = System.IO.Path.GetTempFileName();
            using (var sr = new System.IO.StreamReader(주소))
            using (var sw = new System.IO.StreamWriter(tempFile))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] array = line.Split('^');
                    if (line == "")
                        continue;
                    if (!line.StartsWith("[ro"))
                        if (array[2] == node)
                        {
                            array[2] = replace;
                            if (line.StartsWith("[su")) array[3] = Path.Combine(Path.GetDirectoryName(array[3]), replace);    //[sub]는 폴더경로의 마지막 이름도 바꾼다
                            line = string.Join("^", array);
                        }
                    sw.WriteLine(line);
                }
            }
            System.IO.File.Delete(주소);
            System.IO.File.Move(tempFile, 주소);
        }
        /// <summary>
        /// Like replaceSubNodeLine, but limited to lines of one root uid and replacing a substring
        /// of the folder name. If anything changed and a notes file is open, that file is deleted
        /// and recreated empty.
        /// </summary>
        void replaceEntireNodeLine(string root, string node, string replace)
        {
            isFound = false;
            string tempFile = System.IO.Path.GetTempFileName();
            using (var sr = new System.IO.StreamReader(주소))
            using (var sw = new System.IO.StreamWriter(tempFile))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] array = line.Split('^');
                    if (line == "")
                        continue;
                    if (!line.StartsWith("[ro"))
                        if (array[1] == root && array[2].Contains(node))
                        {
                            array[2] = array[2].Replace(node, replace);
                            if (line.StartsWith("[su")) array[3] = Path.Combine(Path.GetDirectoryName(array[3]), array[2]);    //[sub]는 폴더경로의 마지막 이름도 바꾼다
                            line = string.Join("^", array);
                            isFound = true;
                        }
                    sw.WriteLine(line);
                }
            }
            System.IO.File.Delete(주소);
            System.IO.File.Move(tempFile, 주소);
            if (isFound && opt주소 != null)
            {
                System.IO.File.Delete(opt주소);			//일단 기존의 파일 제목목록을 지운다
                myoptInit();													//제목목록을 다시 채운다.
            }
        }
        /// <summary>
        /// Recreates the open notes file, if there is one, and clears the memo lines in memory.
        /// </summary>
        void myoptInit()
        {
            isFound = false;
            if (opt주소 != null) createFile(opt주소);    //열린 기록파일이 없으면 만들 것도 없다
            MyOptPara.Clear();
        }
        /// <summary>
        /// Only [list] lines of the given uid are touched, and the replacement runs inside the
        /// file-name field.
        /// </summary>
        void replaceEntireListLine(string root, string node, string replace)
        {
            string tempFile = System.IO.Path.GetTempFileName();
            using (var sr = new System.IO.StreamReader(주소))
            using (var sw = new System.IO.StreamWriter(tempFile))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    string[] array = line.Split('^');
                    if (line == "")
                        continue;
                    if (line.StartsWith("[li"))
                        if (array[1] == root && array[3].Contains(node))
                        {
                            array[3] = array[3].Replace(node, replace);
                            line = string.Join("^", array);
                        }
                    sw.WriteLine(line);
                }
            }
            System.IO.File.Delete(주소);
            System.IO.File.Move(tempFile, 주소);
        }
        /// <summary>
        /// Preselects the current folder. It opens fileRenamer for the first sub-node whose header
        /// matches the choice, and on success rebuilds that node's items from the list file.
        /// </summary>
        void goToFileRenamer()
        {
            Basic dialog = new Basic(dialogBox.selectNodeRN, getCurrentSubNodeString(), ListSubTrees);
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                foreach (TreeViewItem tvi in ListSubTrees)
                {
                    if (tvi.Header.ToString() == dialog.Header)
                    {
                        fileRenamer fr = new fileRenamer(tvi);
                        result = fr.ShowDialog();
                        if (result == true)
                        {
                            tvi.Items.Clear();
                            updateTreeNode(tvi);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Adds one item for every [list] line whose folder field equals this node's header.
        /// OpenOrCreate creates an empty list file if it is missing.
        /// </summary>
        void updateTreeNode(TreeViewItem node)
        {
            using (FileStream a = new FileStream(주소, FileMode.OpenOrCreate))
            {
                using (StreamReader b = new StreamReader(a))
                {
                    string line = b.ReadLine();
                    string header = node.Header.ToString();
                    while (line != null)
                    {//서브노드 목록만 채워지는 방식
                        if (line.StartsWith("[li"))
                        {
                            char[] c = { '^' };
                            string[] sp = line.Split(c);
                            if (sp[2] == header)
                            {
                                TreeViewItem item = new TreeViewItem() { Uid = sp[1], Tag = sp[2], Header = sp[3] };
                                node.Items.Add(item);
                            }
                        }
                        line = b.ReadLine();
                    }
                }
            }
        }
        /// <summary>
        /// The str argument is ignored. The path is selectedParent.Tag plus the item's header, for
        /// example "music\Live" and "a.mp3" give "music\Live\a.mp3", so tv must be a child of
        /// selectedParent.
        /// </summary>
        private string getFullPath(string str, TreeViewItem tv)
        {
            musicSB.AppendFormat(@"{0}\{1}", selectedParent.Tag,tv.Header);
            str = musicSB.ToString();
            musicSB.Length = 0;
            return str;
        }
        /// <summary>
        /// Besides classifying the selection, this refreshes selectedChild, and selectedParent for
        /// items inside a root.
        /// </summary>
        NodeKind getCurrentNode()
        {
            if (mainTree.SelectedItem == null) return NodeKind.Unknown; if (!mainTree.HasItems) return NodeKind.Unknown;
            selectedChild = mainTree.SelectedItem as TreeViewItem;
            // Top-level items have the TreeView as their Parent, so a TreeViewItem parent means
            // the item sits inside a root.
            if (selectedChild.Parent.GetType() == typeof(TreeViewItem)) //서브폴더에 있는 개체
            {
                selectedParent = selectedChild.Parent as TreeViewItem;
                if (selectedChild.HasItems)
                {
                    return NodeKind.중간1;
                }   //서브트리다...
                else
                {
                    if (ListmainTreeNode.Contains(selectedParent))
                        return NodeKind.중간0;//서브트리 폴더
                    else
                        return NodeKind.하위;//일반 뮤직 개체
                }
            }
            else//루트트리에 있는 개체
            {
                if (selectedChild.HasItems) return NodeKind.처음1;
                else return NodeKind.처음0;
            }
        }
        /// <summary>
        /// Used to preselect a folder in the fileRenamer chooser. Roots give null, and a music item
        /// gives its folder.
        /// </summary>
        string getCurrentSubNodeString()//fileRenamer을 실행시키기 위해 서브노드 자리를 적합하게 계산한 값 넘기기
        {
            노드 = getCurrentNode();
            switch(노드)
            {
                case NodeKind.중간1:      //목록을 담은 트리
                case NodeKind.중간0:      //서브폴더 텍스트
                    return selectedChild.Header.ToString();
                case NodeKind.처음1:      //루트이며, 아래에 하위 트리가 있는것
                case NodeKind.처음0:      //단일 루트(선택은 허용되지 않음)
                    return null;
                case NodeKind.하위:      //서브폴더에 있는 목록 텍스트
                    return selectedParent.Header.ToString();
            }
            return null;
        }
        /// <summary>
        /// Returns the root above the selection. A music item climbs two levels, from folder to
        /// root.
        /// </summary>
        string getCurrentMainNodeString()
        {
            노드 = getCurrentNode();
            switch (노드)
            {
                case NodeKind.중간0:
                case NodeKind.중간1:
                    return selectedParent.Header.ToString();
                case NodeKind.처음0:
                case NodeKind.처음1:
                    return selectedChild.Header.ToString();
                case NodeKind.하위:
                    var mTV = selectedParent.Parent as TreeViewItem;
                    return mTV.Header.ToString();
            }
            return null;
        }
        /// <summary>
        /// Returns the uid of the last root in ListmainTreeNode, or "0" when there are none. Roots
        /// 1, 2, 5 give "5", so the next root gets 6; the result is the last entry, not a numeric
        /// maximum.
        /// </summary>
        string getMaxCount()
        {
            if(tempstr==null) tempstr = new List<string>();
            tempstr.Clear();
            foreach (TreeViewItem tvi in ListmainTreeNode)
            {
                tempstr.Add(tvi.Uid);
            }
            tempstr.Reverse();
            if (tempstr.Count > 0)
                return tempstr[0];
            return "0";
        }
        /// <summary>
        /// Ensures the list file exists, asks for a name, then adds the root to the tree and the
        /// list and appends "[root]^uid^name" to the file.
        /// </summary>
        void AddmainNode()
        {
            createFile(주소);
            Basic dialog = new Basic(dialogBox.addRootNode, null, null);
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                // int.Parse needs the last root's uid to be numeric.
                string uid = (int.Parse(getMaxCount()) + 1).ToString();
                TreeViewItem tviroot = new TreeViewItem { Uid = uid, Header = dialog.ResponseText };
                mainTree.Items.Add(tviroot);
                ListmainTreeNode.Add(tviroot);
                using (FileStream fs = new FileStream(주소, FileMode.Append, FileAccess.Write, FileShare.Read))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    musicSB.AppendFormat("[root]^{0}^{1}", uid, dialog.ResponseText);
                    sw.WriteLine(musicSB);
                    musicSB.Length = 0;
                }
            }
        }
        /// <summary>
        /// Asks for a root and then a folder. If the folder has no subfolders, its own mp3 files
        /// are added. Otherwise every subfolder, at any depth and sorted by path, that directly
        /// holds mp3 files becomes a sub-node named after its last path segment.
        /// </summary>
        void AddSubTree()
        {
            createFile(주소);
            if(mainTree.Items.Count==0)
            {
                MessageBox.Show("우측 하단 + 버튼으로 먼저 트리노드를 추가해주세요.");
                return;
            }
            Basic dialog = new Basic(dialogBox.selectNode, getCurrentMainNodeString(), ListmainTreeNode);
            System.Windows.Forms.FolderBrowserDialog fld;
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                if (dialog.Header != null)
                {
                    fld = new System.Windows.Forms.FolderBrowserDialog();
                    if (fld.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    if (fld.SelectedPath != null)
                    {
                        // Adding a folder turns the playback buttons on again after RemoveAll
                        // turned them off.
                        if (지우기버튼.IsEnabled == false)
                            buttonEnable(true);
                        directories.Clear();
                        directories = Directory.GetDirectories(fld.SelectedPath, "*", SearchOption.AllDirectories).ToList();
                        directories.Sort(); //정렬
                        string header = dialog.Header;
                        if (directories.Count == 0)
                            getFiles(fld.SelectedPath,header);
                        else
                        {
                            foreach (string str in directories)
                            {
                                myFiles.Clear();
                                myFiles = Directory.GetFiles(str, "*.mp3").ToList();
                                if (myFiles.Count != 0)
                                {
                                    myFiles.Sort();
                                    string lastFolderName = Path.GetFileName(str);
                                    addItems(lastFolderName, header, str);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the chosen folder itself, with its mp3 files sorted by path.
        /// </summary>
        void getFiles(string directory, string header)
        {
            myFiles.Clear();
            string lastFolderName = Path.GetFileName(directory);
            myFiles = Directory.GetFiles(directory, "*.mp3").ToList();
            myFiles.Sort();
            addItems(lastFolderName, header, directory);
        }
        /// <summary>
        /// Sub-nodes are matched by folder name across all roots. A new name gets a node under the
        /// root with the given header plus a [sub] line and one [list] line per file. An existing
        /// name gets only files not already listed: with a.mp3 present and a.mp3 and b.mp3 on disk,
        /// only b.mp3 is added.
        /// </summary>
        void addItems(string lastFolderName, string header, string directory)
        {
            using (FileStream fs = new FileStream(주소, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                bool isFind = false;
                TreeViewItem fromTVI = null;
                foreach (TreeViewItem tempTVI in ListSubTrees)
                {
                    if (tempTVI.Header.ToString() == lastFolderName)
                    {
                        fromTVI = tempTVI;
                        isFind = true;
                        break;
                    }
                }

                string Uid = null;
                string fileName = null;
                if (!isFind)
                {
                    foreach (TreeViewItem tvi in ListmainTreeNode)
                    {
                        if (tvi.Header.ToString() == header)
                        {
                            Uid = tvi.Uid;
                            fromTVI = new TreeViewItem { Uid = Uid, Header = lastFolderName, Tag = directory, Style = ParentNodeAccent };
                            tvi.Items.Add(fromTVI);
                            musicSB.AppendFormat("[sub]^{0}^{1}^{2}", Uid, lastFolderName, directory);
                            sw.WriteLine(musicSB);
                            musicSB.Length = 0;
                            break;
                        }
                    }
                    foreach (string str in myFiles)
                    {
                        FileInfo a = new FileInfo(str);
                        fileName = a.Name;
                        fromTVI.Items.Add(new TreeViewItem { Uid = Uid, Tag = lastFolderName, Header = fileName });
                        musicSB.AppendFormat("[list]^{0}^{1}^{2}", Uid, lastFolderName, fileName);
                        sw.WriteLine(musicSB);
                        musicSB.Length = 0;
                    }
                }
                else
                {
                    // A merged folder keeps the uid of the root it already belongs to.
                    Uid = fromTVI.Uid;
                    foreach (TreeViewItem tv in fromTVI.Items)
                        temp.Add(tv.Header.ToString());
                    foreach (string str in myFiles)
                    {
                        FileInfo a = new FileInfo(str);
                        fileName = a.Name;
                        if (!temp.Contains(fileName))
                        {
                            fromTVI.Items.Add(new TreeViewItem { Uid = Uid, Tag = lastFolderName, Header = fileName });
                            musicSB.AppendFormat("[list]^{0}^{1}^{2}", Uid, lastFolderName, fileName);
                            sw.WriteLine(musicSB);
                            musicSB.Length = 0;
                        }
                    }
                    if (temp.Count > 0) temp.Clear();
                }
                // Only newly created nodes are registered, so ListSubTrees holds no duplicates
                // from merges.
                if (!isFind && fromTVI != null)
                {
                    ListSubTrees.Add(fromTVI);
                }
            }
        }
        /// <summary>
        /// Expands only the root that holds subTree and subTree itself, and collapses every other
        /// root and sub-node, so the playing folder is the one open.
        /// </summary>
        void expandCurrent(TreeViewItem subTree)
        {
            if (subTree == null) return;
            foreach (TreeViewItem tvi in ListmainTreeNode)
            {
                if (tvi == subTree.Parent) { if (!tvi.IsExpanded) tvi.IsExpanded = true; }
                else { if (tvi.IsExpanded) tvi.IsExpanded = false; }
            }
            foreach (TreeViewItem tvi in ListSubTrees)
            {
                if (tvi == subTree) { tvi.IsExpanded = true; }
                else { if (tvi.IsExpanded) tvi.IsExpanded = false; }
            }
        }
        /// <summary>
        /// Builds the tree in one pass over the list file. A [sub] line is attached to the first
        /// root already read with the same uid. A [list] line goes to tempItem when the folder name
        /// matches, otherwise to the first sub-node with that name. All roots are expanded at the
        /// end.
        /// </summary>
        void Init()
        {
            // Style applied to every folder sub-node.
            ParentNodeAccent = (Style)(TryFindResource("ParentNodeAccent"));
            // OpenOrCreate makes an empty list file on first run, so a missing file gives an empty
            // tree.
            using (FileStream a = new FileStream(주소, FileMode.OpenOrCreate)) //위 경로로 만든 것임.
            {
                using (StreamReader b = new StreamReader(a))
                {
                    string line = b.ReadLine();
                    while (line != null)
                    {
                        if (line.StartsWith("[ro"))
                        {
                            char[] c = { '^' };
                            string[] sp = line.Split(c);
                            TreeViewItem tvi = new TreeViewItem { Uid = sp[1], Header = sp[2] };
                            mainTree.Items.Add(tvi);
                            ListmainTreeNode.Add(tvi);
                        }
                        else if (line.StartsWith("[su"))
                        {
                            char[] c = { '^' };
                            string[] sp = line.Split(c);
                            TreeViewItem item = new TreeViewItem { Uid = sp[1], Header = sp[2], Tag = sp[3], Style = ParentNodeAccent };      
                            foreach (TreeViewItem i in ListmainTreeNode)
                            {
                                if (i.Uid == sp[1])
                                {
                                    i.Items.Add(item);
                                    break;
                                }
                            }
                            tempItem = item;
                            ListSubTrees.Add(item);
                        }
                        else if (line.StartsWith("[li"))
                        {
                            char[] c = { '^' };
                            string[] sp = line.Split(c);
                            TreeViewItem fi = new TreeViewItem { Uid = sp[1], Tag = sp[2], Header = sp[3] };
                            if (tempItem != null && tempItem.Header.ToString() == sp[2])
                            {
                                tempItem.Items.Add(fi);
                            }
                            else
                            {
                                foreach (TreeViewItem i in ListSubTrees)
                                {
                                    if (i.Header.ToString() == sp[2])
                                    {
                                        i.Items.Add(fi);
                                        tempItem = i;
                                        break;
                                    }
                                }
                            }
                        }
                        line = b.ReadLine();
                    }
                }
            }
            foreach (TreeViewItem tvi in mainTree.Items)
            {
                tvi.IsExpanded = true;
            }
        }
        #endregion

        #region 이전 Init있던 메서드들......//////////////////////////////////
        /// <summary>
        /// On a folder change the notes file is first saved or opened. Then the "^header" block is
        /// searched and its lines up to "/^" fill the memo box. Example: ["^a.mp3", "nice", "/^"]
        /// shows "nice" for a.mp3. If no block exists, the box is cleared and an empty block is
        /// appended.
        /// </summary>
        void MyOpt_read()
        {
            if (parentChanged)
            {//기록파일 변경
                parentChanged = false;
                if (opt주소 != null) MyOpt_change();
                else MyOpt_open();
            }
            if (isFound) isFound = false;
            string str = selectedChild.Header.ToString();
            foreach (string item in MyOptPara)
            {
                if (isFound)
                {
                    if (item == "/^")
                    {
                        기록박스.Text = musicSB.ToString();
                        musicSB.Length = 0;
                        break;
                    }
                    if (item != "")
                        musicSB.AppendLine(item);
                }
                else
                {
                    if (item.StartsWith("^"))
                    {
                        // "^a.mp3" splits into "" and "a.mp3", so the second part is the item
                        // header.
                        if (item.Split('^')[1] == str) isFound = true;
                    }
                }
            }
            if (!isFound)
            {
                기록박스.Text = "";
                MyOptPara.Add(musicSB.AppendFormat("^{0}", selectedChild.Header).ToString());
                musicSB.Length = 0;
                MyOptPara.Add("/^");
            }
        }

        /// <summary>
        /// Collects the indices of the old memo lines in tempi, inserts the box text just before
        /// "/^", then removes the old lines. Example: ["^a", "x", "y", "/^"] gives tempi [1, 2],
        /// then ["^a", "x", "y", "new", "/^"], then ["^a", "new", "/^"]. Nothing changes if the
        /// item has no block.
        /// </summary>
        void MyOpt_update()
        {
            if (selectedChild == null) return;
            string str = selectedChild.Header.ToString();
            if (isFound) isFound = false;
            for (int i = 0; i < MyOptPara.Count; i++)
            {
                if (isFound)
                {
                    if (MyOptPara[i] == "/^")
                    {
                        MyOptPara.Insert(i, 기록박스.Text);
                        // Removal runs from the highest index down, and the inserted line sits
                        // after all of them, so none of the collected indices shift.
                        del();
                        return;
                    }
                    else
                    {
                        tempi.Add(i);
                    }
                }
                else
                {
                    if (MyOptPara[i].StartsWith("^"))
                    {
                        if (MyOptPara[i].Split('^')[1] == str)
                        {
                            tempi.Clear();
                            isFound = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First selection only: no file was open, so nothing is saved before reading.
        /// </summary>
        void MyOpt_open()
        {
            opt주소 = getOptPath();
            createFile(opt주소);
            MyOpt_read_from_txtFile();
        }

        /// <summary>
        /// Saves the old folder's notes only if they were changed, then opens the new folder's file
        /// into a cleared MyOptPara.
        /// </summary>
        void MyOpt_change()
        {
            if (modified)
            {
                MyOpt_writeFile_from_list();
                modified = false;
            }
            opt주소 = getOptPath();
            createFile(opt주소);
            MyOptPara.Clear();
            MyOpt_read_from_txtFile();
        }
        /// <summary>
        /// Marks the notes as changed so that the next folder switch writes them back.
        /// </summary>
        void memo_Update_Click(object sender, RoutedEventArgs e)
        {
            if (!modified) modified = true;
            MyOpt_update();
        }

        /// <summary>
        /// Creates an empty UTF-8 file only when none exists; an existing file is left as it is.
        /// </summary>
        void createFile(string addr)
        {
            if (!(System.IO.File.Exists(addr)))
            {
                using (StreamWriter sw = new StreamWriter(System.IO.File.Open(addr, System.IO.FileMode.Create), Encoding.UTF8)) { }
            }
        }

        /// <summary>
        /// Each folder has its own notes file, placed in the folder path held by
        /// selectedParent.Tag.
        /// </summary>
        string getOptPath()
        {
            musicSB.AppendFormat(@"{0}\myopinion.txt", selectedParent.Tag);
            string str = musicSB.ToString();
            musicSB.Length = 0;
            return str;
        }

        void del()
        {
            for (int i = tempi.Count - 1; i >= 0; i--)
            {
                MyOptPara.RemoveAt(tempi[i]);
            }
        }


        /// <summary>
        /// Appends every line of the notes file to MyOptPara. Callers clear the list first when
        /// switching files.
        /// </summary>
        void MyOpt_read_from_txtFile()
        {
            using (FileStream a = new FileStream(opt주소, FileMode.OpenOrCreate))
            {//myopinion.txt의 모든 텍스트 라인을 라인별로 읽는 과정이다.
                using (StreamReader b = new StreamReader(a))
                {
                    string line = b.ReadLine();
                    while (line != null)
                    {
                        MyOptPara.Add(line);
                        line = b.ReadLine();
                    }
                }
            }
        }
        
        #endregion ///////////////////////////////////////////////////
        /// <summary>
        /// Overwrites the notes file at opt주소 with every line in MyOptPara, one per line.
        /// </summary>
        public static void MyOpt_writeFile_from_list()
        {
            using (FileStream fs = new FileStream(opt주소, FileMode.Create, FileAccess.Write, FileShare.Read))
            using (StreamWriter sw = new StreamWriter(fs))
            {
                foreach (string str in MyOptPara)
                {
                    sw.WriteLine(str);
                }
            }
        }

        
        
        /// <summary>
        /// Index of the current item in selectedParent.Items. artist holds the artist of the last
        /// lookup, so the same artist is not fetched twice in a row. isPlaying lets a seek resume
        /// playback; pause makes play resume instead of reloading.
        /// </summary>
        int selectedIndex;
        string artist;
        bool isPlaying;
        bool pause;
        
        public MediaPlayer()//생성자
        {
            InitializeComponent();
            // Without the media player the constructor returns here, before the player, the timers
            // or the tree are set up.
            if (!MyBool.isWinMediaIndstalled)
            {
                ModernDialog.ShowMessage("윈도우미디어플레이어가 설치되어 있지 않습니다. 음악은 윈도우미디어플레이어를 경유해서 파일을 재생합니다.", "미디어플레이어 설치요망", MessageBoxButton.OK);
                return;
            }
            // Uses the one MediaElement kept in AppState. A natural end of a track advances to the
            // next item.
            플레이어 = AppState.미디어;
            플레이어.Stop();
            플레이어.MediaEnded += (s, a) => 플레이어_MediaEnded(false);
            // Fades the volume in or out by 0.1 per one-second tick.
            volumTimer = new DispatcherTimer();
            volumTimer.Interval = TimeSpan.FromSeconds(1);
            volumTimer.Tick += volumTimer_Tick;
            if (타임라인.Value != 0)
            {
                플레이어.Position = TimeSpan.FromSeconds(타임라인.Value);
            }
            
          
            readData();
            
            // Moves the timeline slider once per second while a track plays.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += 타임라인_진행;
            // Polls once a second until the track length is known; durationNum counts the polls so
            // getDuration can stop after ten.
            durationTimer = new DispatcherTimer();
            durationTimer.Interval = TimeSpan.FromSeconds(1);
            durationTimer.Tick += (_, __) =>
            {
                ++durationNum;
                getDuration();
            };
            
            // One-second fade-in for a newly loaded artist image.
            da = new DoubleAnimation
            {
                From = 0.0,
                To = 1.0,
                Duration = TimeSpan.FromSeconds(1)
            };
        }
        
        /// <summary>
        /// 재생목록 소제목의 끝일때, 다음 소제목의 처음으로 넘어가는 메서드
        /// </summary>
        void crossOverCategory(bool isNext)
        {
            // With folder repeat, playback returns to item 0 of the same folder. Otherwise it
            // moves to the next or previous sub-node in ListSubTrees, wrapping around: with three
            // sub-nodes, next from index 2 goes to 0 and previous from 0 goes to 2.
            if (mm == musicRepeat.폴더)
            {
                selectedIndex = 0;
                앨범아트준비(0);
            }
            else
            {
                // Set so that MyOpt_read opens the notes file of the new folder.
                parentChanged = true;
                int count = ListSubTrees.Count - 1;
                // With a single sub-node, the folder is taken again from the tree selection's
                // parent and playback restarts at 0.
                if (count == 0)
                {
                    selectedIndex = 0;
                    selectedChild = mainTree.SelectedItem as TreeViewItem;
                    selectedParent = selectedChild.Parent as TreeViewItem;
                }
                else
                {
                    byte temp = 0x00;
                    if (isNext)
                    {
                        foreach (TreeViewItem tvi in ListSubTrees)
                        {
                            if (tvi == selectedParent)
                            {
                                if (temp + 1 <= count) selectedParent = ListSubTrees[temp + 1];
                                else selectedParent = ListSubTrees[0];
                                selectedIndex = 0;
                                break;
                            }
                            ++temp;
                        }
                    }
                    else
                    {
                        foreach (TreeViewItem tvi in ListSubTrees)
                        {
                            if (tvi == selectedParent)
                            {
                                if (temp - 1 >= 0) selectedParent = ListSubTrees[temp - 1];
                                else selectedParent = selectedParent = ListSubTrees[count];
                                selectedIndex = 0;
                                break;
                            }
                            ++temp;
                        }
                    }
                }
                // Opens the new folder in the tree before its first item is selected and played.
                expandCurrent(selectedParent);
                앨범아트준비(0);
            }
        }
        
        /// <summary>
        /// The repeat button cycles 전체, 한곡, 폴더 and back to 전체.
        /// </summary>
        enum musicRepeat { 전체, 한곡, 폴더 };
        /// <summary>
        /// block and clickCount decide whether the repeat popup can be hidden after its delay.
        /// </summary>
        musicRepeat mm = musicRepeat.전체; int block = 0; int clickCount = 0;
        /// <summary>
        /// Handles both a natural track end and the next and previous buttons. In single-track mode
        /// a natural end rewinds to 0 and returns without choosing another item.
        /// </summary>
        void 플레이어_MediaEnded(bool isPrev)
        {
            if (selectedParent == null) return;
            if (!through && mm == musicRepeat.한곡) //한곡을 반복하도록 만들었다.
            {
                if (플레이어.Source != null)
                {
                    타임라인.Value = 0;
                    플레이어.Position = TimeSpan.FromSeconds(타임라인.Value);
                    return;
                }
            }
            else if (through) through = false;

            timer.Stop();
            플레이어.Stop();

            // Previous lowers the index and crosses folders when it goes below 0. Next raises it
            // and crosses when it reaches the count: with 5 items, next from index 4 gives 5 and
            // moves on to the next folder.
            if (isPrev)
            {
                selectedIndex--;
                if (selectedIndex < 0)
                {
                    crossOverCategory(false);
                    return;
                }
            }
            else
            {
                int count = selectedParent.Items.Count;
                selectedIndex++;
                if (!(selectedIndex < count))
                {
                    crossOverCategory(true);
                    return;
                }
            }
            앨범아트준비(selectedIndex);
        }

        /// <summary>
        /// Returns if there is no folder or the current selection has children. Otherwise it
        /// selects item i, shows its memo, starts the source and timers, reads the tags and fades
        /// the volume in. A missing file is reported and removed through Delete, which acts on this
        /// item because setting IsSelected made it the tree's selection.
        /// </summary>
        void 앨범아트준비(int i)
        {
            try
            {
                if (selectedParent == null) return;
                if (selectedChild.HasItems) return;
                selectedChild = selectedParent.Items[i] as TreeViewItem;
                selectedChild.IsSelected = true;
                MyOpt_read();
                string path = getFullPath(null, selectedChild);
                if (System.IO.File.Exists(path) == true)
                {
                    플레이어.Source = new Uri(path, UriKind.Absolute);
                    timer.Start();
                    // durationNum is reset so getDuration starts a new round of polling for this
                    // track.
                    durationNum = 0;
                    getDuration();
                    getInfo(path);
                    플레이어.Play();
                    volumeUp();
                    isPlaying = true;
                }
                else
                {
                    sendMessage(path + selectedChild.Header + " 파일을 읽을 수 없습니다. 아이템 경로를 리스트에서 제거했습니다.", "void 앨범아트준비");
                    Delete();

                }
            }
            catch (Exception err)
            {
                sendMessage(err.Message + "\n void 앨범아트준비(int i)", "exception");
            }
        }
        /// <summary>
        /// Reads the 128-byte ID3v1 block at the end of the file. After "TAG" come title (bytes
        /// 3–32), artist (33–62), album (63–92) and year (93–96); byte 127 is the genre. Text is
        /// decoded with Encoding.Default and NUL padding is removed. A file shorter than 128 bytes
        /// makes Seek throw, which the calling catch reports.
        /// </summary>
        void getInfo(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] byteRead = new byte[128]; // 128바이트 메모리 확보
            fs.Seek(-128, SeekOrigin.End);
            fs.Read(byteRead, 0, 128);
            bool checkTAG = false;  // 태그가 있는지 TAG 확인
            // Only the first three bytes are compared; without "TAG" the fields and the artist
            // lookup are skipped.
            string s = System.Text.Encoding.Default.GetString(byteRead, 0, 3); // 읽은 바이트 배열을 string으로 변경
            if (s.CompareTo("TAG") == 0)
            {
                checkTAG = true;
            }
            // 태그 정보 읽기
            if (checkTAG)
            {
                string tagArtist = System.Text.Encoding.Default.GetString(byteRead, 33, 30).Replace("\0", "");
                타이틀.Text = System.Text.Encoding.Default.GetString(byteRead, 3, 30).Replace("\0", "");
                앨범.Text = System.Text.Encoding.Default.GetString(byteRead, 63, 30).Replace("\0", "");
                년도.Text = System.Text.Encoding.Default.GetString(byteRead, 93, 4).Replace("\0", "");
                장르.Text = System.Text.Encoding.Default.GetString(byteRead, 127, 1).Replace("\0", "");
                // Same artist as the last track: the request is skipped and the current image and
                // description stay.
                if (tagArtist==artist)
                {
                    fs.Flush();
                    fs.Close();
                    return;
                }

                artist = tagArtist;
                가수명.Text = tagArtist;
                // The request URL is left in AppState.SB for httpClient, which reads and empties
                // it. Uri.EscapeDataString keeps spaces and symbols in the name from breaking the
                // query.
                AppState.SB.AppendFormat(@"http://ws.audioscrobbler.com/2.0/?method=artist.getinfo&artist={0}&api_key=YOUR_LASTFM_API_KEY", Uri.EscapeDataString(artist));
            }
            fs.Flush();
            fs.Close();
            if (checkTAG) getAlbumArt();
        }
        /// <summary>
        /// httpClient sends the URL in AppState.SB and calls back with the response stream. The
        /// first image whose size is "large" has its URL put in the buffer and is fetched as a
        /// bitmap, and the first "content" element is turned into the description.
        /// </summary>
        void getAlbumArt()
        { 
            httpClient(false, () =>
            {
                var x = XElement.Load(stream);
                foreach (var f in x.Descendants("image"))
                {
                    if (f.Attribute("size").Value == "large")
                    {
                        AppState.SB.Append(f.Value);
                        httpClient(true, null);
                        break;
                    }
                }
                foreach (var f in x.Descendants("content"))
                {
                    getDescription(f.Value);
                    break;
                }
            });
        }
        /// <summary>
        /// The URL is taken from the shared buffer before any await, so the caller can queue the
        /// next URL at once. The response goes into the stream field, which the callback or
        /// makeImgSource must finish reading inside the using block. Failures and exceptions are
        /// shown in a dialog.
        /// </summary>
        async void httpClient(bool isBitmap,Action func)
        {
            string url = AppState.SB.ToString();
            AppState.SB.Length = 0;   //요청이 실패해도 공유 주소 버퍼는 비워 둔다
            try
            {
                using (var client = new HttpClient())
                using (HttpResponseMessage response =
                    await client.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (stream = await response.Content.ReadAsStreamAsync())
                        {
                            if (isBitmap)
                                makeImgSource();
                            else
                                func();
                        }
                    }
                    else
                    {
                        ModernDialog.ShowMessage("가수 정보를 받지 못했습니다. (" + (int)response.StatusCode + ")", "가수 정보", MessageBoxButton.OK);
                    }
                }
            }
            catch (Exception e)
            {
                ModernDialog.ShowMessage(e.Message, "가수 정보", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// OnLoad makes EndInit read the whole stream at once. If no image results, the image area
        /// collapses to height 0; otherwise it is shown at 100 by 100 and faded in.
        /// </summary>
        void makeImgSource()
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;    //스트림이 닫히기 전에 읽어 둔다
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            myImage.Source = bitmap;
            if (myImage.Source == null)
            {
                myImage.Height = 0;
            }
            else
            {
                myImage.Width = myImage.Height = 100;
                myImage.BeginAnimation(Image.OpacityProperty, da);
            }
        }
        int durationNum;
        /// <summary>
        /// Puts a line break before every "&lt;a" so each link starts its own line. Link lines
        /// become "[url=href]text[/url]" with tags stripped, lines starting "User-cont" are
        /// dropped, and the rest is kept. Example: 'Intro &lt;a href="h"&gt;More&lt;/a&gt;' gives
        /// "Intro " and "[url=h]More[/url]" on the next line.
        /// </summary>
        private async void getDescription(string str)
        {
            StringBuilder Msb = new StringBuilder();   //호출마다 따로 쓴다
            Msb.Append(str);
            Msb.Replace("<a", "\n<a").Replace("&quot;", " ' ");
            var tempString = Msb.ToString();
            Msb.Length = 0;
            string range = null;
            string href = null;
            Action 링크변환 = null;
            using (StringReader strReader = new StringReader(tempString))
            {
                링크변환 = () =>
                {
                    while ((tempString = strReader.ReadLine()) != null)
                    {
                        if (tempString.StartsWith("<a"))
                        {
                            var m1 = Regex.Match(tempString, @"(<a.*?>.*?</a>)", RegexOptions.Singleline);
                            range = m1.Groups[1].Value;

                            var m2 = Regex.Match(range, @"href=\""(.*?)\""", RegexOptions.Singleline);
                            href = null;
                            if (m2.Success)
                                href = m2.Groups[1].Value;
                            // Strips every tag together with the spaces around it, leaving only
                            // the link text.
                            string tempstr = Regex.Replace(range, @"\s*<.*?>\s*", "", RegexOptions.Singleline);
                            if (tempstr.Contains("")) tempstr = tempstr.Replace("on Last.fm", "\n");
                            Msb.AppendFormat("\n[url={0}]{1}[/url]", href, tempstr);

                        }
                        else if (tempString.StartsWith("User-cont")) continue;
                        else Msb.Append(tempString);
                    }
                };
                // The parsing runs on a worker thread. After the await, BBCode is set back on the
                // UI thread.
                await Task.Run(링크변환);
                description.BBCode = Msb.ToString();
                Msb.Length = 0;
            }
        }

        public static DispatcherTimer timer;
        DispatcherTimer volumTimer;
        DispatcherTimer durationTimer;
        Stream stream;
        MediaElement 플레이어;
        DoubleAnimation da;

        /// <summary>
        /// Sets the slider maximum once the length is known and stops polling. If the length is
        /// unknown, the first call starts durationTimer, and the tenth tick stops it.
        /// </summary>
        void getDuration()
        {//duration=영상길이
            if (플레이어.NaturalDuration.HasTimeSpan)
            {
                타임라인.Maximum = 플레이어.NaturalDuration.TimeSpan.TotalSeconds;
                if (durationTimer.IsEnabled)
                    durationTimer.Stop();
            }
            else if (durationNum == 0) durationTimer.Start();
            else if (durationNum == 10) durationTimer.Stop();
        }
        /// <summary>
        /// Continues a paused track from where it stopped, without reloading it.
        /// </summary>
        void resumePlay()
        {
            pause = false;
            timer.Start();
            volumeUp();
            플레이어.Play();//시작
        }
        /// <summary>
        /// Resumes after a pause; otherwise loads the item at selectedIndex from the start.
        /// </summary>
        void 플레이(object sender, RoutedEventArgs e)
        {
            if (selectedParent == null) return;
            if (pause) resumePlay();
            else 앨범아트준비(selectedIndex);
        }
        void 일시정지(object sender, RoutedEventArgs e)
        {
            if (selectedParent == null) return;
            if (!시작버튼.IsEnabled) 시작버튼.IsEnabled = true;
                timer.Stop();
                volumeDown();
            플레이어.Pause();
            pause = true;
            isPlaying = false;
        }
        /// <summary>
        /// Dispatches on the clicked button's Name.
        /// </summary>
        void 버튼클릭(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            switch (button.Name)
            {
                case "시작버튼":
                    플레이(sender, e);
                    return;
                case "일시정지버튼":
                    일시정지(sender, e);
                    return;
                case "다음버튼":
                    // Next and previous set through so single-track repeat does not hold them on
                    // the same track.
                    through = true;
                    플레이어_MediaEnded(false);
                    return;
                case "이전버튼":
                    through = true;
                    플레이어_MediaEnded(true);
                    return;
                case "카트추가버튼":
                    AddmainNode();
                    return;
                case "열기":
                    AddSubTree();
                    return;
                // Cycles the repeat mode and shows its name. One click: block 1 and clickCount 1
                // match after the delay, so the popup hides. Two quick clicks: the first callback
                // sees 1 against 2, resets both to 0 and keeps it shown; the second sees 0 against
                // 0 and hides it.
                case "반복버튼":
                    block = 0;
                    block++;
                    clickCount++;
                    if (mm == musicRepeat.전체)
                    {
                        button.ToolTip = 팝.Text = "한 곡만 반복";
                        mm = musicRepeat.한곡;
                    }
                    else if(mm == musicRepeat.한곡)
                    {
                        button.ToolTip = 팝.Text = "한 폴더만 반복";
                        mm = musicRepeat.폴더;
                    }
                    else
                    {
                        button.ToolTip = 팝.Text = "전체 반복";
                        mm = musicRepeat.전체;
                    }
                    팝.Visibility = Visibility.Visible;
                    AfterDelay.invoke(1, () =>
                    {
                        if (block == clickCount)
                        {
                            clickCount = 0;
                            팝.Visibility = Visibility.Hidden;
                        }
                        else clickCount = block = 0;
                    });
                    return;
                case "지우기버튼"://모든 목록 지우기
                    // After Yes, RemoveAll clears the tree and deletes the list file; the music
                    // files stay.
                    MessageBoxResult result = ModernDialog.ShowMessage("모든 리스트 지울까요?? 파일은 보존됩니다", "목록 지우기", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                        RemoveAll();
                    return;
                case "물음표버튼":
                    // Yes opens a codec download page in the default browser.
                    result = ModernDialog.ShowMessage("마우스 오른쪽 클릭시 선택한 노드와 폴더, 파일을 지울 수 있습니다\n실제파일은 제거되지 않습니다.\n\n이름변경을 원할 경우, 단축키는 F2입니다.\n이름변경은 실제파일도 변경됩니다.\n\n그 밖에, flac파일 실행하려면, 코덱을 설치해야 합니다. 코덱 다운받으러 갈까요?", "도움말", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes) Process.Start("http://software.naver.com/software/summary.nhn?softwareId=MFS_100875&categoryId=C0500000");
                    return;
            }
        }
        /// <summary>
        /// Turning the buttons off also clears the artist image and rewinds the slider.
        /// </summary>
        void buttonEnable(bool isEnable)
        {
            지우기버튼.IsEnabled = 시작버튼.IsEnabled = 이전버튼.IsEnabled = 다음버튼.IsEnabled = 일시정지버튼.IsEnabled = isEnable;
            if (!isEnable)
            {
                myImage.Source = null;
                myImage.Height = 0;
                타임라인.Value = 0;
            }
        }
        /// <summary>
        /// Stops playback, clears the tree and both lists, and deletes the list file; notes files
        /// in the folders are not touched. The next Init starts with an empty list file.
        /// </summary>
        void RemoveAll() //이 메서드는 음악 파일을 지우지 않는다. 목록 파일만 지운다.
        {
            volumeDown();
            플레이어.Stop();
            buttonEnable(false);
            timer.Stop();
            isPlaying = false;
            ListSubTrees.Clear();
            ListmainTreeNode.Clear();
            mainTree.Items.Clear();
            System.IO.File.Delete(주소);
            selectedIndex = 0;
            selectedParent = null;
        }
        /// <summary>
        /// Depth-first search of the visual tree that returns the first ScrollViewer, or null if
        /// there is none.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)//스크롤바 받는거
        {
            // Return the DependencyObject if it is a ScrollViewer
            if (o is ScrollViewer)
            {
                return o;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                var result = GetScrollViewer(child);
                if (result == null)
                {
                    continue;
                }
                else
                {
                    return result;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Tick handler for timer. It moves the slider only once the track length is known.
        /// </summary>
        public void 타임라인_진행(object sender, EventArgs e)
        {
            if (플레이어.NaturalDuration.HasTimeSpan)
                    타임라인.Value = 플레이어.Position.TotalSeconds;
        }
        /// <summary>
        /// Seeks to the clicked fraction of the border's width: 1 − (W − x)/W equals x/W. With W
        /// 200 and x 50 that is 0.25, so a 240-second track jumps to 60 seconds. Playback resumes
        /// only if a track was playing.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();
            Border border = sender as Border;
            double x = e.GetPosition(border).X;
            double rm = (1 - ((border.ActualWidth - x) / border.ActualWidth));
            타임라인.Value = (타임라인.Maximum - 타임라인.Minimum) * rm + 타임라인.Minimum;
            플레이어.Position = TimeSpan.FromSeconds(타임라인.Value);
            if (isPlaying)
            {
                timer.Start();
                플레이어.Play();
            }
        }
        public void OnFragmentNavigation(FirstFloor.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e) { }
        public void OnNavigatedFrom(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e) { }
        public void OnNavigatingFrom(FirstFloor.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e) { }
        /// <summary>
        /// Rewinds the shared player when the radio flag is on as this page is shown.
        /// </summary>
        public void OnNavigatedTo(FirstFloor.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            if (MyBool.radioEnabled)
            {
                타임라인.Value = 0;
                플레이어.Position = TimeSpan.FromSeconds(타임라인.Value);
            }
        }
        bool isVolumeUp;

        /// <summary>
        /// Direction comes from isVolumeUp. The volume steps up while it is at most 0.9 and down
        /// while it is at least 0.1; then the timer stops.
        /// </summary>
        void volumTimer_Tick(object sender, EventArgs e)
        {
            if (isVolumeUp)
            {
                if (플레이어.Volume <= 0.9)
                    플레이어.Volume = 플레이어.Volume + 0.1;
                else volumTimer.Stop();
            }
            else
            {
                if (플레이어.Volume >= 0.1)
                    플레이어.Volume = 플레이어.Volume - 0.1;
                else volumTimer.Stop();
            }
        }
        /// <summary>
        /// volumeUp and volumeDown share one timer, so the latest call sets the direction of the
        /// fade.
        /// </summary>
        void volumeUp()
        {
            isVolumeUp = true;
            volumTimer.Start();
        }
        void volumeDown()
        {
            isVolumeUp = false;
            volumTimer.Start();
        }
        void sendMessage(string ms, string sj)
        {
            ModernDialog.ShowMessage(ms, sj, MessageBoxButton.OK);
            return;
        }
        /// <summary>
        /// Writes the tag boxes into the ID3v1 block. Playback stops and Source is cleared, then a
        /// one-second wait lets the file be released before it is opened for writing. Fields go at
        /// −125 (title), −95 (artist), −65 (album), −35 (year) and −1 (genre), each encoded and
        /// resized to its fixed width. The track then reloads and hasTimeSpan restores the old
        /// position.
        /// </summary>
        private async void info_Update_Click(object sender, RoutedEventArgs e)
        {
            //tag 정보를 디스크에 직접 쓴다. 재생을 멈추고 파일을 놓은 뒤 쓰기를 실행한다.
            if (selectedChild == null) return;
            timer.Stop();
            double tl = 타임라인.Value;
            플레이어.Stop();
            플레이어.Source = null;
            await Task.Delay(1000);
            string path = getFullPath(null, selectedChild);
            if (path != null)
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                byte[] tag = new byte[3];
                file.Seek(-128, SeekOrigin.End);
                file.Read(tag, 0, 3);
                if (System.Text.Encoding.Default.GetString(tag) != "TAG")   //ID3v1 태그가 없으면 음악 뒤에 128바이트 태그를 새로 붙인다
                {
                    // With no tag, the file grows by 128 bytes at its end and "TAG" is written at
                    // the start of the new block.
                    file.SetLength(file.Length + 128);
                    file.Seek(-128, SeekOrigin.End);
                    file.Write(System.Text.Encoding.Default.GetBytes("TAG"), 0, 3);
                }
                file.Seek(-125, SeekOrigin.End);
                byte[] title = System.Text.Encoding.Default.GetBytes(타이틀.Text);
                // Longer text is cut to the field width, and shorter text is padded with zero
                // bytes.
                Array.Resize(ref title, 30);   //고정 길이, 남는 자리는 0
                file.Write(title, 0, title.Length);
                file.Seek(-95, SeekOrigin.End);
                byte[] artist = System.Text.Encoding.Default.GetBytes(가수명.Text);
                Array.Resize(ref artist, 30);   //고정 길이, 남는 자리는 0
                file.Write(artist, 0, artist.Length);
                file.Seek(-65, SeekOrigin.End);
                byte[] album = System.Text.Encoding.Default.GetBytes(앨범.Text);
                Array.Resize(ref album, 30);   //고정 길이, 남는 자리는 0
                file.Write(album, 0, album.Length);
                file.Seek(-35, SeekOrigin.End);
                byte[] year = System.Text.Encoding.Default.GetBytes(년도.Text);
                Array.Resize(ref year, 4);   //고정 길이, 남는 자리는 0
                file.Write(year, 0, year.Length);
                byte[] genre = System.Text.Encoding.Default.GetBytes(장르.Text);
                // The genre field is a single byte, so only the first encoded byte of the box is
                // kept; getInfo shows that byte back as text.
                Array.Resize(ref genre, 1);   //고정 길이, 남는 자리는 0
                file.Seek(-1, SeekOrigin.End);
                file.Write(genre, 0, genre.Length);
                file.Flush();
                file.Close();
                플레이어.Source = new Uri(path, UriKind.Absolute);
                await Task.Delay(1000);
                // Restores the position saved in tl once the reloaded track reports its length.
                hasTimeSpan(tl);
            }

        }
        /// <summary>
        /// Polls once a second until the reloaded track has a length. It then plays and pauses,
        /// sets the slider maximum, seeks to tl, restarts the timer and plays.
        /// </summary>
        async void hasTimeSpan(double tl)
        {
            if (플레이어.NaturalDuration.HasTimeSpan)
            {
                플레이어.Play(); //오염된 formatPacket 방지를 위해
                플레이어.Pause();
                타임라인.Maximum = 플레이어.NaturalDuration.TimeSpan.TotalSeconds;
                타임라인.Value = tl;
                플레이어.Position = TimeSpan.FromSeconds(tl);
                timer.Start();
                플레이어.Play();
            }
            else { await Task.Delay(1000); hasTimeSpan(tl); }
        }
        /// <summary>
        /// Enter in the artist box runs the same lookup as the button when the box is not empty.
        /// </summary>
        private void 정보가수_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return && 정보가수.Text != "") 정보얻기_Click(null, null);
        }
        /// <summary>
        /// Queues the artist-info URL for the typed name in AppState.SB, then fetches the image and
        /// description as for a tag. The artist field is not updated.
        /// </summary>
        private void 정보얻기_Click(object sender, RoutedEventArgs e)
        {
            if (정보가수.Text == "") return;
            AppState.SB.AppendFormat(@"http://ws.audioscrobbler.com/2.0/?method=artist.getinfo&artist={0}&api_key=YOUR_LASTFM_API_KEY", Uri.EscapeDataString(정보가수.Text));
            getAlbumArt();
        }
        /// <summary>
        /// Clicking the artist box empties it so a new name can be typed.
        /// </summary>
        private void 정보가수_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            정보가수.Text = "";
        }
    }
}
