/*
 * A Button subclass whose only change is a default style key of winmin for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class winmin : Button
    {

        static winmin()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(winmin), new FrameworkPropertyMetadata(typeof(winmin)));
        }

        public winmin()
        {	}

    }
}
