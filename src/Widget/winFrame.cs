/*
 * Builds and shows a window entirely in code: an accent-bordered Grid with a 25-pixel caption row
 * holding an accent rectangle and an "X" text, a star-sized second row, and optional extra rows.
 * With a url, a WebBrowser fills row 1 and navigates, and caption dragging is wired here; without
 * one, the caption rectangle goes to Void.winPosition. Fields are public so callers can add
 * content to the grid or reuse the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FirstFloor.ModernUI.App.Widget
{
    public class winFrame
    {
        public Grid grid;
        public Rectangle topmenu;
        public TextBlock closebutton;
        public WebBrowser Browser;
        public Window win;

        /// <summary>
        /// The window is shown at the end of the constructor, so creating an instance displays it.
        /// </summary>
        public winFrame(double width, double height, string url, int[] rowProperties)
        {
            win = new Window();
            win.Width = width;
            win.Height = height;
            win.ResizeMode = ResizeMode.CanResizeWithGrip;
            Border b = new Border();
            b.BorderThickness = new Thickness(1);
            b.SetResourceReference(Border.BorderBrushProperty, "Accent");
            win.Content = b;
            grid = new Grid();
            RowDefinition rowCaption = new RowDefinition();
            rowCaption.Height = new GridLength(25);
            RowDefinition rowBrowser = new RowDefinition();
            rowBrowser.Height = new GridLength(1, GridUnitType.Star);
            grid.RowDefinitions.Add(rowCaption);
            grid.RowDefinitions.Add(rowBrowser);
            topmenu = new Rectangle();
            topmenu.SetResourceReference(Shape.FillProperty, "Accent");
            topmenu.SetValue(Grid.RowProperty, 0);
            closebutton = new TextBlock();
            closebutton.HorizontalAlignment = HorizontalAlignment.Right;
            closebutton.FontSize = 17;
            closebutton.FontWeight = FontWeights.Bold;
            closebutton.Text = "X";
            closebutton.Margin = new Thickness(0, 0, 10, 4);
            closebutton.Foreground = Brushes.White;
            closebutton.Background = Brushes.Transparent;
            closebutton.Opacity = 0.3;
            closebutton.SetValue(Grid.RowProperty, 0);
            grid.Children.Add(topmenu);
            grid.Children.Add(closebutton);
            b.Child = grid;

            // Extra rows come after the two built-in ones; 1 means a star row and any other value
            // a fixed height, so {1, 30} adds a star row and a 30-pixel row, and a 1-pixel row
            // cannot be requested.
            if (rowProperties != null)
            {
                foreach (int i in rowProperties)
                {
                   RowDefinition row = new RowDefinition();
                    if (i == 1) row.Height = new GridLength(1, GridUnitType.Star);
                    else   row.Height = new GridLength(i);
                    grid.RowDefinitions.Add(row);
                }
            }

            if (url != null)
            {
                Browser = new WebBrowser();
                Browser.SetValue(Grid.RowProperty, 1);
                grid.Children.Add(Browser);
                Void.HideScriptErrors(Browser, true);
                navigate(url);
                // Here the rectangle is not passed on and the drag handler below is attached
                // instead.
                Void.winPosition(win, closebutton, null);
                topmenu.MouseLeftButtonDown += (s, e) => dragWindow(win, e);
            }
            else
                Void.winPosition(win, closebutton, topmenu);

            this.win.Show();
        }

        private void dragWindow(Window win, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down; the hit test also requires the
            // pointer to be over the caption rectangle.
            if (e.LeftButton == MouseButtonState.Pressed &&
                VisualTreeHelper.HitTest(topmenu, e.GetPosition(topmenu)) != null)
            {
                win.DragMove();
            }
        }

        /// <summary>
        /// Browser exists only when a url was given to the constructor; otherwise this throws.
        /// </summary>
        public void navigate(string url)
        {
            Browser.Navigate(url);
        }
    }
}
