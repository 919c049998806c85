/*
 * Turns the StepPanel children of startCanvas into a guided exercise run by a StepBranchManager.
 * The constructor sorts the panels into up to three branches by their BranchFlag text, gives every
 * branch the same finalStepPanel, and registers the branches that received panels. The Loaded
 * handler starts them, and the navigation handlers only forward to the manager. When the manager
 * reports completion, the control raises its own TestFinished with Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// 审核凭证
    /// </summary>
    public partial class XT02_009UI : UserControl, ICoursewareControl
    {
        #region Member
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
            // Besides storing the flag, the setter passes the mode on to finalStepPanel and
            // collapses helpControl in test mode, so the help takes no layout space; clearing the
            // flag shows it again.
            set
            {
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
        /// <summary>
        /// Raises the event only when a handler is attached, reporting whatever Score holds at that
        /// moment.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            
        }
        #endregion
        #region Constructors
        //无参构造
        public XT02_009UI()
        {
            // Must come first, because startCanvas, helpControl and finalStepPanel used below only
            // exist after the markup is loaded.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;
            //构建分支

            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            StepPanel p = null;

            // Panels are read in canvas child order, which becomes the step order within each
            // branch; children that are not StepPanel are ignored.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    p = (StepPanel)startCanvas.Children[i];
                    // The three tests are independent substring checks, so a flag such as "0,1,"
                    // puts the same panel in both the first and second branch.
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

            // Each branch is registered only if it got a panel, so when no flag has "0," the
            // second branch becomes the first entry of StepBranchs.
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


        /// <summary>
        /// FirstNext, SecondNext and Next differ only in what they pass to NextStep: 0, 1 or
        /// nothing.
        /// </summary>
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
        /// Starts the branches on Loaded, after the constructor has filled StepBranchs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #endregion
        #region ICoursewareControl 成员

        public void Initialize()
        {

        }

        #endregion
    }
}
