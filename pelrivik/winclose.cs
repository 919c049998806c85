/*
 * A Button subclass whose only change is a default style key of winclose for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class winclose : Button
    {

        static winclose()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(winclose), new FrameworkPropertyMetadata(typeof(winclose)));
        }

        public winclose()
        {	}

    }
}
