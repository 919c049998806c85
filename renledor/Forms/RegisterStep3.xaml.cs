/*
 * Collects customer code, verification code and contact details, and shows the machine code from
 * RegisterHelper. On OK it builds a RegisterInfo for the caller. Keystrokes are filtered by the
 * text-input handlers, and whole-text changes by the TextChanged handlers, both through
 * ExtensionClass.IsValid. Text that fails the TextChanged check is wiped to empty. Focus moves
 * from customer code to verification code to OK as each field fills. OK checks lengths and email
 * before setting DialogResult, so the caller should read RegisterInfo only after ShowDialog
 * returns true.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using renledor.Helper;

namespace renledor.Forms
{
    /// <summary>
    /// RegisterStep3.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterStep3 : CustomStyleWindow
    {
        /// <summary>
        /// Stays null unless OK passes every check.
        /// </summary>
        public RegisterInfo RegisterInfo { get; set; }

        public RegisterStep3()
        {
            InitializeComponent();
            txtMaCode.Text = RegisterHelper.GetMachineCode();
        }

        private void txtCustomerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ExtensionClass.IsValid(txtCustomerCode, txtCustomerCode.Text))
            {
                // Clearing the whole box covers changes the keystroke filter never sees, such as
                // pasted text.
                txtCustomerCode.Text = "";
                return;
            }
            // Reaching exactly 8 characters moves focus on to the verification code.
            if (txtCustomerCode.Text.Length == 8 )
            {
                txtVerCode.Focus();
            }
        }

        private void txtVerCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ExtensionClass.IsValid(txtVerCode, txtVerCode.Text))
            {
                txtVerCode.Text = "";
                return;
            }
            // Exactly 5 characters moves focus to OK.
            if (txtVerCode.Text.Length == 5)
            {
                btnOK.Focus();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Only minimum lengths are enforced here, 8 for the customer code and 5 for the
            // verification code, so longer text passes.
            if (txtCustomerCode.Text.Length < 8 )
            {
                System.Windows.MessageBox.Show("您输入的客户编号有误，请仔细核对！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (txtVerCode.Text.Length < 5)
            {
                System.Windows.MessageBox.Show("您输入的验证码有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The email is required, since an empty box has no '@' and fails the pattern.
            if (!Email(txtCEmail.Text))
            {
                System.Windows.MessageBox.Show("您输入的电子邮箱有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The telephone is only capped at 11 characters, so an empty or shorter number passes.
            if (txtCTelephone.Text.Length > 11)
            {
                System.Windows.MessageBox.Show("您输入的手机号码有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            this.DialogResult = true;

            // The record copies each box's text as it stands, including the machine code filled in
            // by the constructor.
            RegisterInfo = new RegisterInfo
            {
                CustomerCode = txtCustomerCode.Text,
                MachineCode = txtMaCode.Text,
                VerificationCode = txtVerCode.Text,
                CName = txtCName.Text,
                CTelephone = txtCTelephone.Text,
                CEmail = txtCEmail.Text,
                CQQ = txtCQQ.Text,
                CSheng = txtCSheng.Text,
                CShi = txtCShi.Text
            };

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public static bool Email(string str_Email)
        {
            return Regex.IsMatch(str_Email, @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(((([0-9a-zA-Z][-\w]*[0-9a-zA-Z])|([0-9a-zA-Z]+))\.)+[a-zA-Z]{2,6}))$");
        }

        public bool IsHandset(string str_handset)
        {
            // The pattern accepts one or more '1's, then one or more of '3', ',' or '5', then nine
            // digits, with no end anchor. For example '13912345678' matches.
            return Regex.IsMatch(str_handset, @"^[1]+[3,5]+\d{9}");
        }

        private void txtCustomerCode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled drops a rejected character before it reaches the box.
            e.Handled=!ExtensionClass.IsValid(txtCustomerCode, e.Text);   
        }

        private void txtVerCode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !ExtensionClass.IsValid(txtVerCode, e.Text);   
        }

        private void CustomStyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtCustomerCode.Focus();
        }

        private void txtCTelephone_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ExtensionClass.IsValid(txtCTelephone, txtCTelephone.Text))
            {
                txtCTelephone.Text = "";
            }
        }

        private void txtCTelephone_TextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !ExtensionClass.IsValid(txtCTelephone, e.Text);   
        }

        private void txtCQQ_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ExtensionClass.IsValid(txtCQQ, txtCQQ.Text))
            {
                txtCQQ.Text = "";
            }
        }

        private void txtCQQ_TextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !ExtensionClass.IsValid(txtCQQ, e.Text);   
        }
    }
}
