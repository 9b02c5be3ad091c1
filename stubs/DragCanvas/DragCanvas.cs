// Stand-in for Josh Smith's DragCanvas (WPF.JoshSmith.Controls.DragCanvas): an outside WPF control that no
// package registry serves. A Canvas whose children the mouse drags with the left button; moviewindow.xaml puts
// the subtitle blocks (자막친구들) on it so that they can be moved over the video.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WPF.JoshSmith.Controls
{
    public class DragCanvas : Canvas
    {
        private UIElement dragged;
        private Point startPoint;
        private double startLeft, startTop;

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            dragged = FindChild(e.OriginalSource as DependencyObject);
            if (dragged == null)
                return;

            startPoint = e.GetPosition(this);
            startLeft = GetLeft(dragged);
            startTop = GetTop(dragged);
            if (double.IsNaN(startLeft)) startLeft = 0;
            if (double.IsNaN(startTop)) startTop = 0;

            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (dragged == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            Point now = e.GetPosition(this);
            SetLeft(dragged, startLeft + now.X - startPoint.X);
            SetTop(dragged, startTop + now.Y - startPoint.Y);
            e.Handled = true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if (dragged == null)
                return;

            dragged = null;
            ReleaseMouseCapture();
            e.Handled = true;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            dragged = null;
        }

        // 마우스 아래 요소에서 위로 올라가며 이 Canvas의 직접 자식을 찾는다.
        private UIElement FindChild(DependencyObject element)
        {
            while (element != null && element != this)
            {
                var child = element as UIElement;
                if (child != null && Children.Contains(child))
                    return child;

                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return null;
        }
    }
}
