using System.Windows;
using System.Windows.Input;

namespace CustomWindow
{
    /// <summary>
    /// Window base of renledor's main and exam windows. A window routes its caption element's mouse
    /// events here: dragging the caption moves the window, a double click maximises or restores it.
    /// </summary>
    public class StandardWindow : Window
    {
        protected void OnCaptionBarClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
        }

        protected void OnWindowDragMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
