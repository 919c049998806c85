using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace renledor.Coursewares.Controls
{
    /// <summary>
    /// Holds one step's content. BranchFlag lists the branches it belongs to, e.g. "0," or "0,1,".
    /// </summary>
    public class StepPanel : Canvas
    {
        public string BranchFlag { get; set; }
    }

    /// <summary>
    /// One branch: its step panels in step order and the panel that closes it.
    /// </summary>
    public class StepPanelManager
    {
        private readonly List<StepPanel> _stepPanels = new List<StepPanel>();

        public List<StepPanel> StepPanels
        {
            get { return _stepPanels; }
        }

        public FinalStepPanel FinalStepPanel { get; set; }
    }

    /// <summary>
    /// The closing message of a lesson; closing it raises StepFinished.
    /// </summary>
    public class FinalStepPanel : Border
    {
        private readonly TextBlock _message = new TextBlock { Margin = new Thickness(10) };

        public event EventHandler StepFinished;

        public bool IsTestMode { get; set; }

        public FinalStepPanel()
        {
            Button ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(10) };
            ok.Click += delegate
            {
                Hide();
                if (StepFinished != null)
                    StepFinished(this, EventArgs.Empty);
            };
            StackPanel content = new StackPanel();
            content.Children.Add(_message);
            content.Children.Add(ok);
            Child = content;
            Background = Brushes.White;
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            Visibility = Visibility.Collapsed;
        }

        public void Initialize()
        {
            _message.Text = IsTestMode ? "本题已完成。" : "恭喜你，操作完成！";
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
