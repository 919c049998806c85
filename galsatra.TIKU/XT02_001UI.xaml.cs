/*
 * Sorts the StepPanel children of startCanvas into up to three branches and hands them to a
 * StepBranchManager, which then drives the steps. The constructor gives every branch the same
 * finalStepPanel and registers it, the Loaded handler starts the branches, and the Next-style
 * handlers forward button events to the manager. When the manager reports TestFinished, the
 * control raises its own TestFinished to the host with the current Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;


namespace galsatra.TIKU
{
    public partial class XT02_001UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// Built and filled with branches in the constructor, so it is complete before the Loaded
        /// handler calls BranchInitialize.
        /// </summary>
        StepBranchManager branchManager;

        #region ICoursewareControl 成员

        private float _score = 0;
        public float Score
        {
            get
            {
                return _score;
            }
            set
            {
                _score = value;
            }
        }

        DateTime time;

        private bool _isTestMode;

        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                // Test mode is passed on to the shared final panel and hides helpControl;
                // switching test mode off shows the help again.
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                    helpControl.Visibility = Visibility.Collapsed;
                else
                    helpControl.Visibility = Visibility.Visible;
            }
        }

        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// Sends whatever Score holds at this moment; nothing in this class assigns it, so it is 0
        /// unless a caller set it. The null check skips raising the event when no host has
        /// subscribed.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs( Score));

        }



        #endregion

        public XT02_001UI()
        {
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager branch_0 = null;
            StepPanelManager branch_1 = null;
            StepPanelManager branch_2 = null;

            StepPanel sp;

            // Only StepPanel children are grouped and other elements are skipped. Flags are
            // matched as substrings, so one panel can join several branches: a BranchFlag of
            // "0,2," puts it in branch_0 and branch_2. Within each branch, panels keep their
            // canvas order.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {

                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        if (branch_0 == null)
                            branch_0 = new StepPanelManager();
                        branch_0.StepPanels.Add(sp);

                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (branch_1 == null)
                            branch_1 = new StepPanelManager();
                        branch_1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (branch_2 == null)
                            branch_2 = new StepPanelManager();
                        branch_2.StepPanels.Add(sp);
                    }
                }
            }


            // A branch that got no panels stays null and is not added, so positions in StepBranchs
            // close up: if only "1," and "2," flags occur, branch_1 sits at index 0.
            if (branch_0 != null)
            {
                branch_0.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_0);
            }
            if (branch_1 != null)
            {
                branch_1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_1);
            }
            if (branch_2 != null)
            {
                branch_2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_2);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }
        private void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }


        private void Next(object sender, EventArgs e)
        {
            branchManager.NextStep();
        }
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// Runs after the constructor has registered every branch, so BranchInitialize sees them
        /// all.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员
        public void Initialize()
        {

        }

        #endregion
    }

}
