/*
 * Builds a guided exercise from the StepPanel controls on startCanvas, which a StepBranchManager
 * steps through. In the constructor each panel joins one or more of three branches according to
 * the text of its BranchFlag. Every branch is given the shared finalStepPanel, and the non-empty
 * branches are registered with the manager. Loaded starts the branches, the handlers forward
 * navigation, and the manager's completion is raised again as TestFinished carrying Score.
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
    /// 修改凭证
    /// </summary>
    public partial class XT02_012UI : UserControl, ICoursewareControl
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
            set
            {
                // Setting the mode also sets finalStepPanel.IsTestMode; test mode collapses
                // helpControl so it is hidden and takes no space, and leaving it shows the help.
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
            // Only raised when a subscriber exists; the event arguments carry the current Score.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            
        }
        #endregion
        #region Constructors
        //无参构造
        public XT02_012UI()
        {
            // Needed first, because startCanvas, helpControl and finalStepPanel are created here
            // from the markup.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;
            //构建分支

            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            StepPanel p = null;

            // Children are examined in canvas order, which fixes each branch's step order;
            // non-StepPanel children are passed over.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    p = (StepPanel)startCanvas.Children[i];
                    // Each flag test is a separate substring match, so a flag "0,1,2," would add
                    // the same panel to all three branches.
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

            // Only branches that received a panel are appended, in first, second, third order, so
            // a missing branch moves later ones forward in StepBranchs.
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
        /// The only public navigation handler, and the only one that calls
        /// NextStepAndDisplayPreviousPanel instead of NextStep.
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// Runs after construction, so StepBranchs is already filled when BranchInitialize starts
        /// the branches.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #endregion
        #region ICoursewareControl 成员

        /// <summary>
        /// Required by ICoursewareControl but empty; set-up happens in the constructor and on
        /// Loaded.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
