/*
 * A Button subclass whose only change is a default style key of footbutton for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class footbutton : Button
    {

        static footbutton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(footbutton), new FrameworkPropertyMetadata(typeof(footbutton)));
        }

        public footbutton()
        {	}

    }
}
