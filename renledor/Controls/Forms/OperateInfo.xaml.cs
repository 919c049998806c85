/*
 * A help window whose content is defined entirely in its XAML. ExamControlPanel opens it as a
 * modal dialog owned by the panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace renledor.Controls.Forms
{
    /// <summary>
    /// OperateInfo.xaml 的交互逻辑
    /// </summary>
    public partial class OperateInfo : Window
    {
        public OperateInfo()
        {
            InitializeComponent();
        }
    }
}
