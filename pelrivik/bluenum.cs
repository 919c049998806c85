/*
 * A Button whose only change is its default style key, so WPF looks for a style keyed by bluenum.
 */
using System.Windows.Controls;
using System.Windows;

namespace pelrivik
{
    public class bluenum : Button
    {

        static bluenum()
        {        
            
        
            DefaultStyleKeyProperty.OverrideMetadata(typeof(bluenum), new FrameworkPropertyMetadata(typeof(bluenum)));
        }

        public bluenum()
        {	}

    }
}
