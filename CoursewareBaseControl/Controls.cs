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
            // Top right, clear of the step content, in a Grid or a Canvas alike.
            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = VerticalAlignment.Top;
            Canvas.SetRight(this, 0);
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
        public TipsControl()
        {
            Content = new Border
            {
                Background = Brushes.LightYellow,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Child = new TextBlock { Text = "提示", Margin = new Thickness(4) }
            };
        }
    }

    /// <summary>
    /// A clickable area over the picture of a step.
    /// </summary>
    public class CustomRectangle : Border
    {
        public CustomRectangle()
        {
            Background = Brushes.Transparent;
            BorderBrush = Brushes.LightGray;
            BorderThickness = new Thickness(1);
            MinWidth = 60;
            MinHeight = 24;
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
            Background = Brushes.Gray;
            MinWidth = 16;
            MinHeight = 16;
            Size start = new Size();
            // The grip's corner stays put, so each change counts from where the drag started.
            DragStarted += delegate { start = new Size(ActualWidth, ActualHeight); };
            DragDelta += delegate(object sender, DragDeltaEventArgs e)
            {
                Width = Math.Max(MinWidth, start.Width + e.HorizontalChange);
                Height = Math.Max(MinHeight, start.Height + e.VerticalChange);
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
