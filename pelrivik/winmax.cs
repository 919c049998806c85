/*
 * A Button subclass whose only change is a default style key of winmax for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class winmax : Button
    {

        static winmax()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(winmax), new FrameworkPropertyMetadata(typeof(winmax)));
        }

        public winmax()
        {	}

    }
}
