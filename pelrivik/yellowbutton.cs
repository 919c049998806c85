/*
 * A WPF Button that gives its LinkUrl string to Process.Start whenever it is clicked. The static
 * constructor registers LinkUrl and overrides the default style key.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class yellowbutton : Button
    {
        private static DependencyProperty LinkUrlProperty;

        public string LinkUrl
        {
            get { return (string)GetValue(LinkUrlProperty); }
            set { SetValue(LinkUrlProperty, value); }
        }
        static yellowbutton()
        {
            LinkUrlProperty = DependencyProperty.Register("LinkUrl", typeof(string), typeof(yellowbutton), new PropertyMetadata(null));
            // Without this override the button would fall back to the base Button style key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(yellowbutton), new FrameworkPropertyMetadata(typeof(yellowbutton)));
        }

        public yellowbutton()
        {
            this.Click += new RoutedEventHandler(yellowbutton_Click);
        }
        private void yellowbutton_Click(object sender, RoutedEventArgs e)
        {
            // A null LinkUrl, which is the registered default, or an empty one means the click
            // does nothing.
            if (!string.IsNullOrEmpty(LinkUrl))
            {
                System.Diagnostics.Process.Start(LinkUrl);
            }
        }
    }
}
