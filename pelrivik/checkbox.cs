/*
 * A CheckBox that only overrides its default style key, so WPF applies a style keyed by checkbox.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class checkbox : CheckBox
    {

        static checkbox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(checkbox), new FrameworkPropertyMetadata(typeof(checkbox)));
        }

        public checkbox()
        {	}

    }
}
