/*
 * Second wizard step. OK sets DialogResult true and closes, and Cancel closes without a result, so
 * ShowDialog returns true only after OK.
 */
using System.Windows;

namespace renledor.Forms
{
    /// <summary>
    /// RegisterStep2.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterStep2 : CustomStyleWindow
    {
        public RegisterStep2()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
