/*
 * A Button subclass whose only change is a default style key of homebutton for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class homebutton : Button
    {

        static homebutton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(homebutton), new FrameworkPropertyMetadata(typeof(homebutton)));
        }

        public homebutton()
        {	}

    }
}
