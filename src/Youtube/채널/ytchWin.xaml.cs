/*
 * Shows the channels saved in channelList.xml and opens a double-clicked channel or preset feed in
 * the main YouTube view. The user can add the main view's current favorite's author and user, or
 * remove a channel with a right-click. Each add or remove is saved to the file at once through ob,
 * which is set to null when the window closes.
 */
using FirstFloor.ModernUI.App.Widget;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstFloor.ModernUI.App.Youtube.채널
{
    public partial class ytchWin : Window
    {
        /// <summary>
        /// Holds listCollection and reads and writes the channel file.
        /// </summary>
        observable ob;

        public ytchWin(string str)
        {
            InitializeComponent();
            Left = Void.mainLeft; Width = Void.mainWidth;
            Top = AppState.mainWindow.Top; Height = AppState.mainWindow.Height;
            ob = new observable();
            // The main YouTube view is hidden while this window is open.
            AppState.유투브메인.hide();
            ReadData(); 
            this.KeyDown += Void.closeWindow;

            // The caption is built in the shared AppState.SB, which is then emptied.
            채널추가버튼.Content = AppState.SB.AppendFormat("채널추가 {0}", str).ToString();
            AppState.SB.Length = 0;
            
            this.Closing += (object s, CancelEventArgs e) =>
            {
                ob = null;
            };

            // Starts with no channel selected.
            _list.SelectedIndex = -1;
        }
                        
        public void ReadData()
        {            
            _list.ItemsSource = ob.ReadData(Str.directory("channelList.xml"));
        }

        public void writeData()
        {
            ob.writeData(Str.directory("channelList.xml"));
        }

        private void _list_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_list.SelectedIndex < 0) return;
            // Uses the list's selected index to index ob.listCollection, so both must keep the
            // same order.
            string channel = ob.listCollection[_list.SelectedIndex].FilePath;
            // Restarts results from the first item and searches by author.
            Num.스타트인덱스 = 1;
            AppState.유투브메인.search_based = youtubeinfo.author;
            AppState.유투브메인.썸네일등장해볼까(channel);            
        }

        private void _list_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Removes the selected channel and saves the list at once.
            ob.listCollection.Remove((listBoxItem)_list.SelectedItem);
            writeData();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;

            if (bt.Name == "채널추가버튼")
            {
                // Adds the author and user of the main view's entry at 즐겨찾기인덱스, then saves.
                ob.listCollection.Add(new listBoxItem() { FileName = AppState.유투브메인.infos[AppState.유투브메인.즐겨찾기인덱스].author, FilePath = AppState.유투브메인.infos[AppState.유투브메인.즐겨찾기인덱스].user });
                writeData();
            }
            else
            {
                // Clears the in-memory list without writing it, so the file keeps its contents.
                ob.listCollection.Clear();
                ob = null;
                Close();
            }
        }

        /// <summary>
        /// The sender is cast to TreeView. Popular and Entertain change the search mode and pass a
        /// null playlist id. Genre headers use fixed playlist identifiers. Any other header returns
        /// after 스타트인덱스 and search_based have already been changed.
        /// </summary>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Num.스타트인덱스 = 1;
            AppState.유투브메인.search_based = youtubeinfo.playlist;

            TreeView tv = sender as TreeView;
            string playlistId = null;
            TreeViewItem TVI = tv.SelectedItem as TreeViewItem;
            switch (TVI.Header.ToString())
            {
                case "Popular":
                    AppState.유투브메인.search_based = youtubeinfo.today;
                    break;
                case "Entertain":
                    AppState.유투브메인.search_based = youtubeinfo.entertain;
                    break;
                case "jazz":
                    playlistId = "PLMcThd22goGYvhyi1bwCTqXAAjTl-B5Ni";
                    break;
                case "soundtrack":
                    playlistId = "PLL2N0MAlpatiCDBjCwu62JbMt_WsC2T_N";
                    break;
                case "classic":
                    playlistId = "PLVXq77mXV53_3Wi57A6QCjLQzLgQLXXTG";
                    break;
                case "country":
                    playlistId = "PLvLX2y1VZ-tGEIwy9yX0CiZEaIWatHo7R";
                    break;
                case "easylistening":
                    playlistId = "PLcGaKOXQpappNQ7l5KyYb3slXkiDi8Qy1";
                    break;
                case "gospel":
                    playlistId = "PLLMA7Sh3JsOSW_T1AmtaVsOzPKzOI0C92";
                    break;
                default:
                    return;
            }

            AppState.유투브메인.ChannelName = playlistId;
            AppState.유투브메인.썸네일등장해볼까(playlistId);
        }




    }
}
