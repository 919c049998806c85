/*
 * Runs a step-by-step exercise: the user opens a context menu, types a name, right-clicks,
 * renames, and then completes a sixth-step panel. Each step is a panel that a handler makes
 * visible when the previous action succeeds. Text answers must match a fixed literal before the
 * user can move on. The help control's buttons show the tip for the furthest visible step or
 * collapse the steps back to the start. When the sixth panel raises StepFinished, the control
 * raises TestFinished carrying Score.
 */
#region namespaces

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using renledor.Coursewares.Controls;
using renledor.AddInViews;

#endregion

namespace renledor.Coursewares
{
    public partial class CW07_003UI : UserControl, Controls.ICoursewareControl
    {
        /// <summary>
        /// Passed unchanged to TestFinished listeners when the sixth step finishes.
        /// </summary>
        private float _score;

        private bool _isTestMode = false;

        /// <summary>
        /// 分数 
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// 是否是考试模式
        /// </summary>
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                // Test mode collapses the help control, so neither tips nor redo are available.
                // This value is also copied to the sixth panel when that step starts.
                _isTestMode = value;
                if (value)
                {
                    helpControl.Visibility = System.Windows.Visibility.Collapsed;
                }
                else helpControl.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 课件结束时间触发的事件,告诉外部课件的测试结果
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        /// <summary>
        /// 课件结束时间触发的事件,告诉外部课件的测试结果
        /// </summary>
        protected void OnTestFinished(object sender, TestFinishedEventArgs e)
        {
            // The null check avoids an exception when nothing has subscribed.
            if (TestFinished != null)
                TestFinished(sender, e);
        }

        public CW07_003UI()
        {
            InitializeComponent();
            // Subscribed once here, so the sixth panel's completion is what ends the courseware.
            sixthStepPanel.StepFinished += new EventHandler(sixthStepPanel_StepFinished);
        }

        void sixthStepPanel_StepFinished(object sender, EventArgs e)
        {
            // The sender passed on is the sixth panel, not this control.
            OnTestFinished(sender, new MyTestFinishedEventArgs(Score));
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Left empty; setup is done in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {
           
        }

        #endregion

        private void ImageMenu_ButtonClicked(object sender, EventArgs e)
        {
            // The menu item moves the user to step two; the box is cleared so an earlier attempt
            // does not remain.
            secondStepPanel.Visibility = System.Windows.Visibility.Visible;
            txtName.Text = "";
            txtName.Focus();
        }

        private void Border_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click on the border opens step four; the matching left-click handler does
            // nothing.
            fourthStepPanel.Visibility = System.Windows.Visibility.Visible;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Panels are checked from the last step back to the first, so only one tip appears. For
        /// example, with steps two and three both visible, only thirdTips is shown. Tips are never
        /// hidden again here.
        /// </summary>
        private void helpControl_HelpButtonClicked(object sender, EventArgs e)
        {
            //第五步
            if (fifthStepPanel.Visibility == System.Windows.Visibility.Visible)
            {
                fifthTips.Visibility = System.Windows.Visibility.Visible;
            }
            else if (fourthStepPanel.Visibility == System.Windows.Visibility.Visible)
            {
                fourthTips.Visibility = System.Windows.Visibility.Visible;
            }
            else if (thirdStepPanel.Visibility == System.Windows.Visibility.Visible)
            {
                thirdTips.Visibility = System.Windows.Visibility.Visible;
            }
            else if (secondStepPanel.Visibility == System.Windows.Visibility.Visible)
            {
                secondTips.Visibility = System.Windows.Visibility.Visible;
            }
            else if (firstStepPanel.Visibility == System.Windows.Visibility.Visible)
            {
                tipsControl.Visibility = System.Windows.Visibility.Visible;
            } 

        }

        private void helpControl_ReDoButtonClicked(object sender, EventArgs e)
        {
            // Steps two to six and the menu are collapsed; the first panel and any tips already
            // shown stay as they are.
            sixthStepPanel.Visibility = System.Windows.Visibility.Collapsed;
            fifthStepPanel.Visibility = System.Windows.Visibility.Collapsed;
            fourthStepPanel.Visibility = System.Windows.Visibility.Collapsed;
            thirdStepPanel.Visibility = System.Windows.Visibility.Collapsed;
            secondStepPanel.Visibility = System.Windows.Visibility.Collapsed;
            menu.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void txtName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // string.Equals is an ordinal, exact match, so extra spaces fail. A wrong answer
                // clears the box and refocuses it for another try without any penalty.
                if (txtName.Text.Equals("职称论文"))
                {
                    thirdStepPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    txtName.Text = "";
                    txtName.Focus();
                }
            }
        }

        private void btnRename_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            fifthStepPanel.Visibility = System.Windows.Visibility.Visible;
            // The box is prefilled with the first answer and fully selected, so typing replaces
            // it.
            txtName2.Text = "职称论文";
            txtName2.Focus();
            txtName2.SelectAll();
        }

        private void txtName2_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (txtName2.Text.Equals("教育类论文"))
                {
                    // The sixth panel gets the current test mode before Initialize runs, so that
                    // its setup sees the right mode.
                    txtName2.Text = "";
                    sixthStepPanel.IsTestMode = this.IsTestMode;
                    sixthStepPanel.Initialize();
                }
                else
                {
                    txtName2.Text = "";
                    txtName2.Focus();
                }
            }
        }

        private void firstSpace_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            menu.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void firstSpace_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetPosition(null) gives the point relative to the root element. Canvas.Left and
            // Canvas.Top only place the menu if its parent is a Canvas.
            menu.SetValue(Canvas.LeftProperty, e.GetPosition(null).X);
            menu.SetValue(Canvas.TopProperty, e.GetPosition(null).Y);
            menu.Visibility = System.Windows.Visibility.Visible;
        }

        private void cw07_003_Loaded(object sender, RoutedEventArgs e)
        {
            // Hidden on load so the last step stays out of view until the second name is accepted.
            sixthStepPanel.Hide();
        }

    }
}
