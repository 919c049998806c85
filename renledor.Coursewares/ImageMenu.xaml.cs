/*
 * Wraps an image area as a control that raises ButtonClicked, with itself as the sender, when the
 * left mouse button is released over its showResult element.
 */
#region namespaces
using System;
using System.Windows;
using System.Windows.Controls;
#endregion
namespace renledor.Coursewares
{
	public partial class ImageMenu : UserControl
	{
        public event EventHandler ButtonClicked;
        protected void OnButtonClicked()
        {
            if (ButtonClicked != null)
                ButtonClicked(this, new EventArgs());
        }

		public ImageMenu()
		{
			InitializeComponent();
		}

        private void showResult_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnButtonClicked();
        }

	}
}
