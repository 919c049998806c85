/*
 * A Button subclass whose only change is a default style key of tabclose for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class tabclose : Button
    {

        static tabclose()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(tabclose), new FrameworkPropertyMetadata(typeof(tabclose)));
        }

        public tabclose()
        {	}

    }
}
