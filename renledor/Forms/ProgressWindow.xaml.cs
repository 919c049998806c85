/*
 * Shows a short progress animation. Process steps the bar from 0 to 4 on the calling thread,
 * pausing 100 ms per step and pumping messages between steps, which takes about 0.4 s in all.
 * HideWindow sets endProgress, which ends the loop after its current step, and hides the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace renledor.Forms
{
    /// <summary>
    /// ProgressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            InitializeComponent();
        }


        #region 双线程-ProgressBar
        //需要一个代理
        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);
        //ProgressBar是否停止
        bool endProgress = false;

        /// <summary>
        /// ProgressBar动作
        /// </summary>
        public void Process()
        {
            // Reset on each call so the window can run Process again after an earlier HideWindow.
            endProgress = false;

            //设置进度条的最大及最小值
            this.ProgressBar1.Minimum = 0;
            this.ProgressBar1.Maximum = 4;
            this.ProgressBar1.Value = 0;

            //循环执行，到进度条到达最大值或者停止
            do
            {
                // The bar is incremented before the loop condition is checked, so at least one
                // step runs even if endProgress was set meanwhile.
                this.ProgressBar1.Value = this.ProgressBar1.Value + 1;

                //重绘
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            while (endProgress == false && this.ProgressBar1.Value != this.ProgressBar1.Maximum);
        }
        #endregion


        public void HideWindow()
        {
            this.endProgress = true;
            this.Hide();
        }
    }
}
