/*
 * Runs a step-by-step exercise by grouping the StepPanel controls on startCanvas into branches
 * that are handed to a shared StepBranchManager. Each panel's BranchFlag decides which of three
 * branches it joins. All branches end on the one finalStepPanel, and only those that received
 * panels are registered. Loading the control starts the branches. Button handlers move through
 * them, and the manager's completion is re-raised as TestFinished with Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// 设置外币
    /// </summary>
    public partial class XT02_010UI : UserControl, ICoursewareControl
    {
        #region Member
        /// <summary>
        /// Holds the branches and the current position; the constructor fills it, and the Loaded
        /// handler and every navigation handler act through it.
        /// </summary>
        private StepBranchManager branchManager;
        private float _score;
        DateTime time;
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
                // The mode is stored and copied to finalStepPanel. In test mode helpControl is
                // collapsed, which hides it and frees its space, and outside test mode it is shown
                // again.
                _isTestMode = value;
                this.finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    helpControl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    helpControl.Visibility = Visibility.Visible;
                }
            }
        }
        public event EventHandler<TestFinishedEventArgs> TestFinished;
        protected void OnTestFinished()
        {
            // The null check skips raising when nobody listens; the arguments carry the current
            // Score.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            
        }
        #endregion
        #region Constructors
        //无参构造
        public XT02_010UI()
        {
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            // Forwarding the manager's event here is the only way this control learns the exercise
            // has ended.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;
            //构建分支

            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            StepPanel p = null;

            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    p = (StepPanel)startCanvas.Children[i];
                    // Flags are matched as substrings, not parsed, so one panel may land in
                    // several branches, for example a flag of "1,2," fills the second and third.
                    if (p.BranchFlag.Contains("0,"))
                    {
                        if (firstBranch == null)
                            firstBranch = new StepPanelManager();
                        firstBranch.StepPanels.Add(p);
                    }

                    if (p.BranchFlag.Contains("1,"))
                    {
                        if (secondBranch == null)
                            secondBranch = new StepPanelManager();
                        secondBranch.StepPanels.Add(p);
                    }

                    if (p.BranchFlag.Contains("2,"))
                    {
                        if (thirdBranch == null)
                            thirdBranch = new StepPanelManager();
                        thirdBranch.StepPanels.Add(p);
                    }
                }
            }

            // Branches are appended in fixed order and skipped if empty, so an absent first branch
            // shifts the others down one place in StepBranchs.
            if (firstBranch != null)
            {
                firstBranch.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(firstBranch);
            }
            
            if (secondBranch != null)
            {
                secondBranch.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(secondBranch);
            }

            if (thirdBranch != null)
            {
                thirdBranch.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(thirdBranch);
            }
        }
        #endregion
        #region Methods
        private void branchManager_TestFinished(object sender, EventArgs e)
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

        /// <summary>
        /// Unlike the private handlers this one is public and calls NextStepAndDisplayPreviousPanel
        /// instead of NextStep.
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #endregion
        #region ICoursewareControl 成员

        /// <summary>
        /// Left empty; all set-up is done in the constructor and on Loaded.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
