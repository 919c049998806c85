/*
 * A RadioButton that only overrides its default style key, so WPF applies a style keyed by
 * radiobutton.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class radiobutton : RadioButton
    {

        static radiobutton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(radiobutton), new FrameworkPropertyMetadata(typeof(radiobutton)));
        }

        public radiobutton()
        {	}

    }
}
