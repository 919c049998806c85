using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace renledor.Coursewares.Controls
{
    /// <summary>
    /// The help button and the redo button of a lesson.
    /// </summary>
    public class HelpControl : StackPanel
    {
        public event EventHandler HelpButtonClicked;
        public event EventHandler ReDoButtonClicked;

        public HelpControl()
        {
            Orientation = Orientation.Horizontal;
            Button help = new Button { Content = "帮助", Width = 60 };
            help.Click += delegate
            {
                if (HelpButtonClicked != null)
                    HelpButtonClicked(this, EventArgs.Empty);
            };
            Button redo = new Button { Content = "重做", Width = 60 };
            redo.Click += delegate
            {
                if (ReDoButtonClicked != null)
                    ReDoButtonClicked(this, EventArgs.Empty);
            };
            Children.Add(help);
            Children.Add(redo);
        }
    }

    /// <summary>
    /// A tip of a step, shown on request (its art is missing, so it holds whatever content is
    /// given).
    /// </summary>
    public class TipsControl : ContentControl
    {
    }

    /// <summary>
    /// A clickable area over the picture of a step.
    /// </summary>
    public class CustomRectangle : Border
    {
        public CustomRectangle()
        {
            Background = Brushes.Transparent;
            Cursor = Cursors.Hand;
        }
    }

    /// <summary>
    /// A grip the learner drags to size something; DragFinished is raised when the drag ends
    /// inside TargetArea.
    /// </summary>
    public class CustomDragSizeControl : Thumb
    {
        public event EventHandler DragFinished;

        public FrameworkElement TargetArea { get; set; }

        public CustomDragSizeControl()
        {
            DragDelta += delegate(object sender, DragDeltaEventArgs e)
            {
                Width = Math.Max(1, ActualWidth + e.HorizontalChange);
                Height = Math.Max(1, ActualHeight + e.VerticalChange);
            };
            DragCompleted += delegate
            {
                Point p = Mouse.GetPosition(TargetArea);
                if (p.X >= 0 && p.Y >= 0 && p.X <= TargetArea.ActualWidth && p.Y <= TargetArea.ActualHeight
                    && DragFinished != null)
                    DragFinished(this, EventArgs.Empty);
            };
        }
    }

    /// <summary>
    /// The word processor's menu; its 段落 item raises PragraphClick.
    /// </summary>
    public class WordMenu : Menu
    {
        public event EventHandler PragraphClick;

        public WordMenu()
        {
            MenuItem paragraph = new MenuItem { Header = "段落(P)..." };
            paragraph.Click += delegate
            {
                if (PragraphClick != null)
                    PragraphClick(this, EventArgs.Empty);
            };
            Items.Add(paragraph);
        }
    }
}
