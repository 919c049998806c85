/*
 * A WPF Button that hands its LinkUrl string to Process.Start when clicked. The static constructor
 * registers LinkUrl and sets the default style key to this type.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class bluebutton : Button
    {
        private static DependencyProperty LinkUrlProperty;

        public string LinkUrl
        {
            get { return (string)GetValue(LinkUrlProperty); }
            set { SetValue(LinkUrlProperty, value); }
        }
        static bluebutton()
        {
            LinkUrlProperty = DependencyProperty.Register("LinkUrl", typeof(string), typeof(bluebutton), new PropertyMetadata(null));
            // Without this override the control keeps Button's style key and gets no style of its
            // own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(bluebutton), new FrameworkPropertyMetadata(typeof(bluebutton)));
        }

        public bluebutton()
        {
            this.Click += new RoutedEventHandler(bluebutton_Click);
        }
        private void bluebutton_Click(object sender, RoutedEventArgs e)
        {
            // Null, which is the registered default, and empty both skip the launch.
            if (!string.IsNullOrEmpty(LinkUrl))
            {
                System.Diagnostics.Process.Start(LinkUrl);
            }
        }
    }
}
