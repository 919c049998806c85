/*
 * A tab control that ignores all key presses, so arrow keys never switch tabs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace renledor.Controls
{
    public class CustomTabControl : System.Windows.Controls.TabControl
    {
        protected override void OnKeyDown(KeyEventArgs ke)
        {
            //禁止掉左右键切换Tab
        }
    }
}
