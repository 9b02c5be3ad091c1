/*
 * Multi-purpose input dialog laid over the main window. The dialogBox value picks which setup
 * method relabels the controls; the node modes also fill 익스팬더선택 with one radio button per tree
 * item. The caller reads Header and ResponseText after closing. Enter in txtBox or the button sets
 * DialogResult true, while Escape clears ResponseText and Str.expNode and closes without a result.
 */
using FirstFloor.ModernUI.App.Dialog;
using FirstFloor.ModernUI.App.Widget;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace FirstFloor.ModernUI.App.Dialog
{
    public partial class Basic
    {
        #region Constructor
        public Basic(dialogBox di, string ExpTag, List<TreeViewItem> treeNode)
        {
            InitializeComponent();
            this.Left = Void.mainLeft;
            this.Top = AppState.mainWindow.Top;
            this.Width = Void.mainWidth;
            this.Height = AppState.mainWindow.Height;
            // Attached to the whole window, so Escape cancels whichever control has focus.
            this.KeyUp += (s, e) => GoBack(e);
            switch (di)
            {
                case dialogBox.renameFile:
                    RenameFile(ExpTag);
                    break;
                case dialogBox.addRootNode:
                    AddRootNode();
                    break;
                case dialogBox.addSubNode:
                    AddSubNode(treeNode);
                    break;
                case dialogBox.selectNode:
                    SelectNode(treeNode, ExpTag,false);
                    break;
                case dialogBox.selectNodeRN:
                    SelectNode(treeNode, ExpTag,true);
                    break;
                case dialogBox.editEntire:
                    EditEntireFile(ExpTag);
                    break;
                case dialogBox.editEntireList:
                    EditEntireFileList(ExpTag);
                    break;
            }
            txtBox.Focus();
        }
        private void RenameFile(string str)
        {
            익스팬더선택.Visibility = Visibility.Hidden;
            레이블.Content = "Rename";
            버튼.Content = "파일 이름 바꾸기";
            this.txtBox.Text = str;
        }
        private void AddRootNode()
        {
            익스팬더선택.Visibility = Visibility.Hidden;
            레이블.Content = "Main Node";
            버튼.Content = "새 폴더노드 추가";
        }
        private void AddSubNode(List<TreeViewItem> mainNode)
        {
            익스팬더추가.Visibility = Visibility.Hidden;
            레이블.Content = "Add to node";
            버튼.Content = "새 음악 추가";

            foreach (var item in mainNode)
            {
                RadioButton rd = new RadioButton();
                rd.GroupName = "exp";
                rd.Content = item.Header;
                rd.Margin = new Thickness(5);
                this.익스팬더선택.Children.Add(rd);
                rd.Foreground = (Brush)this.FindResource("Accent");

                // The handler is attached before IsChecked is set below, so checking the first
                // radio already fills Header with the first item's header. With an empty list no
                // radio exists and Header stays null.
                rd.Checked += (s, e) =>
                {
                    this.Header = item.Header.ToString();
                };

                // The shared group name "exp" keeps only one radio checked; later checks overwrite
                // Header with the newly chosen header.
                if (item == mainNode[0]) rd.IsChecked = true;
            }
        }
        private void SelectNode(List<TreeViewItem> mainNode, string uid, bool isRename)
        {
            익스팬더추가.Visibility = Visibility.Hidden;
            레이블.Content = "Select node";
            if (isRename)
            {
                버튼.Content = "일괄파일변경 폴더선택";
            }
            else
            {
                버튼.Content = "노드 선택";
            }

            bool 선택됨 = false;
            foreach (var sub in mainNode)
            {
                RadioButton rd = new RadioButton();
                rd.GroupName = "exp";
                rd.Content = sub.Header;
                rd.Margin = new Thickness(5);
                this.익스팬더선택.Children.Add(rd);
                rd.Foreground = (Brush)this.FindResource("Accent");

                // Header receives the visible node name and txtBox, and so ResponseText, receives
                // the node's Uid, letting the caller get both.
                rd.Checked += (s, e) =>
                {
                    this.Header = sub.Header.ToString();
                    this.txtBox.Text = sub.Uid;
                };

                // uid is compared with each header, not with Uid. A null uid checks the first
                // radio; otherwise the first item whose header equals uid is checked. If nothing
                // matches, no radio is checked and txtBox is not filled from any node.
                if (선택됨 == false)
                {
                    if (uid == null)
                    {
                        rd.IsChecked = true;
                        선택됨 = true;
                    }
                    else if (sub.Header.ToString() == uid)
                    {
                        rd.IsChecked = true;
                        선택됨 = true;
                    }
                }
            }
        }
        private void EditEntireFile(string str)
        {
            익스팬더선택.Visibility = Visibility.Hidden;
            일괄변경.Visibility = Visibility.Visible;
            // Only the command syntax is shown here; whatever is typed comes back as ResponseText
            // for the caller to interpret.
            일괄변경.Text = "루트노드 : "+str+"\n서브노드 폴더이름에서 수정할 문자를 입력해 주세요. 일괄변경됩니다." +
                "\n\n명령어 : \n/rep /기존문자 /교체할문자" +
                "\n/del /지울문자" +
                "\n/write";
            레이블.Content = "Entire rename";
            버튼.Content = "서브노드폴더 일괄이름변경";
            txtBox.Focus();
        }
        private void EditEntireFileList(string str)
        {
            익스팬더선택.Visibility = Visibility.Hidden;
            일괄변경.Visibility = Visibility.Visible;
            일괄변경.Text = "루트노드 : " + str + "\nmp3파일에서 수정할 문자를 입력해 주세요" +
                "\n\n명령어 : \n/rep /기존문자 /교체할문자" +
                "\n/del /지울문자" +
                "\n/write";
            레이블.Content = "Entire mp3 rename";
            버튼.Content = "서브노드 전체 mp3 이름바꾸기";
            txtBox.Focus();
        }
        #endregion
        String _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; }
        }

        /// <summary>
        /// Reads and writes txtBox directly, so the value is whatever the box holds when the caller
        /// reads it after closing.
        /// </summary>
        public string ResponseText
        {
            get { return txtBox.Text; }
            set { txtBox.Text = value; }
        }
        private void GoBack(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Escape) return;
            // Clearing the shared Str.expNode and ResponseText marks a cancel; DialogResult stays
            // unset, so ShowDialog returns false.
            Str.expNode = null;
            ResponseText = null;
            this.Close();
        }
        private void txtBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            // Enter accepts the current text the same way the button does.
            this.DialogResult = true;
            this.Close();
        }

        private void 버튼_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it, so no Close call
            // is needed here.
            this.DialogResult = true;
        }
    }
}
