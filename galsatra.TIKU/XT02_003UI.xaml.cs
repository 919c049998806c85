/*
 * Collects the StepPanel children of startCanvas into up to three branches and passes them to a
 * StepBranchManager, which then runs the steps. The constructor gives each branch the same
 * finalStepPanel and registers it, Loaded starts the branches, and the Next-style handlers relay
 * button events to the manager. The manager's TestFinished is raised again to the host as this
 * control's TestFinished, carrying the current Score.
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
    public partial class XT02_003UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// The constructor creates it and adds its branches, so it is complete before Loaded calls
        /// BranchInitialize.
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
                // Test mode goes to the shared final panel as well; it hides helpControl, and
                // turning it off shows the help again.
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
        /// Reports the Score held at this moment; this class never assigns it, so it is 0 unless a
        /// caller set it. The null check skips raising the event when nothing has subscribed.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs( Score));

        }



        #endregion

        public XT02_003UI()
        {
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager branch_0 = null;
            StepPanelManager branch_1 = null;
            StepPanelManager branch_2 = null;

            StepPanel sp;

            // Only StepPanel children are sorted. Flags match as substrings, so a panel can sit in
            // several branches: "0,1," places it in branch_0 and branch_1. Panels keep their
            // canvas order within a branch.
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


            // A branch with no panels stays null and is skipped, so later branches shift down: if
            // no panel carries "0,", branch_1 takes index 0 in StepBranchs.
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
        /// The constructor has already registered every branch, so BranchInitialize sees all of
        /// them.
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
