using System;
using System.Windows;

namespace PelrivikExample
{
    /// <summary>
    /// Shows every pelrivik control in one window; the blue button opens its LinkUrl.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        [STAThread]
        static void Main()
        {
            new Application().Run(new MainWindow());
        }
    }
}
