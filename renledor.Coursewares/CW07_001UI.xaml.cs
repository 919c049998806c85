/*
 * A courseware user control that opens a second-step panel from an image menu shown on
 * right-click. Choosing a menu item copies the control's test mode to the panel and initializes
 * it. When the panel reports its step finished, the control raises TestFinished with the current
 * Score. Test mode hides the help control. The help control's redo button collapses the panel and
 * the menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using renledor.AddInViews;
using renledor.Coursewares.Controls;

namespace renledor.Coursewares
{
    public partial class CW07_001UI : UserControl,ICoursewareControl
    {
        private float _score;
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        private bool _isTestMode;
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set 
            { 
                _isTestMode = value;
                // In test mode the help control is collapsed, so its help and redo buttons cannot
                // be used.
                if (value) { this.helpControl.Visibility = Visibility.Collapsed; }
                else { this.helpControl.Visibility = Visibility.Visible; }
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (this.TestFinished != null)
            {
                this.TestFinished(sender, e);
            }
        }

        public CW07_001UI()
        {
            InitializeComponent();
            // Every StepFinished from the panel raises TestFinished.
            this.secondStepPanel.StepFinished += new EventHandler(secondStepPanel_StepFinished);
        }

        private void secondStepPanel_StepFinished(object sender, EventArgs e)
        {
            // Score is sent as it stands; nothing in this control sets it.
            this.OnTestFinished(sender, new MyTestFinishedEventArgs(Score));
        }
        public void Initialize()
        {
            
        }

        private void ImageMenu_ButtonClicked(object sender, EventArgs e)
        {
            // Copied before Initialize, so the panel starts in the matching mode; a later
            // IsTestMode change reaches the panel only on the next menu click.
            this.secondStepPanel.IsTestMode = this.IsTestMode;
            this.secondStepPanel.Initialize();
        }

        private void Border_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The menu's Canvas position is set to the click point.
            this.menu.SetValue(Canvas.LeftProperty, e.GetPosition(null).X);
            this.menu.SetValue(Canvas.TopProperty, e.GetPosition(null).Y);
            this.menu.Visibility = Visibility.Visible;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.menu.Visibility = Visibility.Collapsed;
        }

        private void helpControl_HelpButtonClicked(object sender, EventArgs e)
        {
            this.tipsControl.Visibility = Visibility.Visible;
        }

        private void helpControl_ReDoButtonClicked(object sender, EventArgs e)
        {
            this.secondStepPanel.Visibility = Visibility.Collapsed;
            this.menu.Visibility = Visibility.Collapsed;
        }

        private void cw07_001_Loaded(object sender, RoutedEventArgs e)
        {
            // The panel stays hidden until a menu item initializes it.
            secondStepPanel.Hide();
        }
    }
}
