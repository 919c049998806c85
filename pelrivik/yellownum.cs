/*
 * A Button subclass whose only change is a default style key of yellownum for theme lookup.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class yellownum : Button
    {

        static yellownum()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(yellownum), new FrameworkPropertyMetadata(typeof(yellownum)));
        }

        public yellownum()
        {	}

    }
}
