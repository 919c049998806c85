/*
 * Shows the codes of a registration record and, when the online option is chosen, hands the record
 * to RegisterHelper to request a serial number. The form subscribes to the static
 * RegisterHelper.CodeGot event when constructed and unsubscribes when closed. The reply arrives
 * through that event and is moved onto the window's UI thread. A reply that looks like a serial is
 * stored on the record and closes the form. Any other reply is shown as a message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using renledor.Helper;

namespace renledor.Forms
{
    /// <summary>
    /// RegisterForm.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterForm : CustomStyleWindow
    {
        private RegisterInfo _registerInfo;
        public RegisterInfo RegisterInfo
        {
            set
            {
                _registerInfo = value;

                // A null record is stored, but the labels keep their earlier text.
                if (value != null)
                {
                    lblCustomerCode.Content = value.CustomerCode;
                    lblVerCode.Content = value.VerificationCode;
                    lblMacCode.Content = value.MachineCode;
                }
            }
            get
            {
                return _registerInfo;
            }
        }

        public RegisterForm()
        {
            InitializeComponent();

            RegisterHelper.CodeGot += new RegisterCodeGot(RegisterHelper_CodeGot);
        }

        protected override void OnClosed(EventArgs e)
        {
            // A closed form no longer answers the next registration's CodeGot.
            RegisterHelper.CodeGot -= RegisterHelper_CodeGot;
            base.OnClosed(e);
        }

        void RegisterHelper_CodeGot(string result)
        {
            // Dispatcher.Invoke runs GotCode on the window's thread and blocks the raising thread
            // until it finishes, since GotCode touches controls.
            this.Dispatcher.Invoke(new RegisterCodeGot(GotCode), result);
        }

        private void GotCode(string result)
        {
            panelInternet.Visibility = System.Windows.Visibility.Collapsed;

            // A hyphen past index 0 marks a serial. 'AB-12' (index 2) is stored, while '-x' (0) or
            // text without a hyphen (-1) is shown as a message. RegisterInfo must be non-null
            // here.
            if (result.IndexOf("-") > 0)
            {
                RegisterInfo.SerialNumber = result;
                this.Close();
            }
            else
            {
                MessageBox.Show(result, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            btnOK.IsEnabled = false;
            btnClose.IsEnabled = false;
            rdoInternet.IsEnabled = false;

            try
            {
                // The helper takes the record from this static property, so it is set before any
                // request.
                RegisterHelper.RegisterInfo = RegisterInfo;

                if (rdoInternet.IsChecked == true)
                {
                    panelInternet.Visibility = System.Windows.Visibility.Visible;

                    // If this call throws, the catch shows the invalid-serial error. The finally
                    // block re-enables the controls as soon as the call returns, whether or not a
                    // reply has come through CodeGot yet.
                    RegisterHelper.GetRegisterCode();
                }

            }
            catch
            {
                MessageBox.Show(Properties.Resources.Errors_InvalidSN, Properties.Resources.AppTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
                btnOK.IsEnabled = true;
                btnClose.IsEnabled = true;
                rdoInternet.IsEnabled = true;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void rdoManual_Checked(object sender, RoutedEventArgs e)
        {
            // The null check guards calls made before the named panels are assigned.
            if (panelManual != null)
            {
                panelInternet.Visibility = System.Windows.Visibility.Collapsed;
                panelManual.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void rdoInternet_Checked(object sender, RoutedEventArgs e)
        {
            if (panelManual != null && panelManual.Visibility == System.Windows.Visibility.Visible)
            {
                panelManual.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
