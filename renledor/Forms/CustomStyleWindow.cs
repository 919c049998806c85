/*
 * A base Window that opens centered on its owner, cannot be resized and stays out of the taskbar.
 * It also gives subclasses user32 window functions and constants. A subclass can read and change
 * the extended style through GetWindowLong and SetWindowLong with GWL_EXSTYLE. It can then call
 * SetWindowPos with SWP_FRAMECHANGED and the no-move, no-size and no-z-order flags, so the frame
 * is recalculated without moving the window. WM_SETICON is the message to pass to SendMessage to
 * set a window's icon.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

namespace renledor.Forms
{
    public class CustomStyleWindow:Window
    {
        [DllImport("user32.dll")]
        protected static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        protected static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        protected static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        protected static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        protected const int GWL_EXSTYLE = -20;  //获取或设置窗口扩展样式的偏移量

        //以下常量为扩展样式对应的十六进制值
        protected const int WS_EX_DLGMODALFRAME = 0x00000001;   //双框边窗口，可通过SWP_FRAMECHANGED标志更改以添加或除去WS_DLGFRAME样式
        protected const int SWP_NOSIZE = 0x00000001;            //保持当前尺寸
        protected const int SWP_NOMOVE = 0x00000002;            //保持当前位置
        protected const int SWP_NOZORDER = 0x00000004;          //保持当前Z顺序
        protected const int SWP_FRAMECHANGED = 0x00000020;      //给窗口发送WM_NCCALCSIZE消息
        protected const uint WM_SETICON = 0x0080;

        public CustomStyleWindow()
        {
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.ShowInTaskbar = false;
        }
    }
}
