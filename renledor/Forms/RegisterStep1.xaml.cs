/*
 * First wizard step. OK closes with DialogResult true only when the register option is checked, so
 * the caller's ShowDialog returns true just for that choice. Every other path closes without a
 * result.
 */
using System.Windows;

namespace renledor.Forms
{
    /// <summary>
    /// RegisterStep1.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterStep1 : CustomStyleWindow
    {
        public RegisterStep1()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (rdoRegister.IsChecked == true)
            {
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                this.Close();
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
