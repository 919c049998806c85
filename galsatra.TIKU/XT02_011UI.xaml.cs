/*
 * Drives a guided exercise: the StepPanel children of startCanvas are split into up to three
 * branches by BranchFlag and managed by a StepBranchManager. The branches share finalStepPanel as
 * their last step, and each one is added only when it has panels. The branches are initialised on
 * Loaded, navigation handlers forward to the manager, and the manager's finish becomes this
 * control's TestFinished with Score.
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
    /// 结账
    /// </summary>
    public partial class XT02_011UI : UserControl, ICoursewareControl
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
                _isTestMode = value;
                // The test-mode flag also goes to finalStepPanel, and in test mode helpControl is
                // collapsed so it neither shows nor occupies space.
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
            // Reports the finish only if a handler is attached, passing the Score current at that
            // moment.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            
        }
        #endregion
        #region Constructors
        //无参构造
        public XT02_011UI()
        {
            // Has to run before anything else here, since the named controls used below come from
            // the markup.
            this.InitializeComponent();

            // The manager is created and wired to helpControl before any branch is added, and
            // completion is forwarded to OnTestFinished.
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;
            //构建分支

            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            StepPanel p = null;

            // Walks the canvas children in order, so their order in the markup is the step order
            // inside each branch; other element types are skipped.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    p = (StepPanel)startCanvas.Children[i];
                    // Substring checks let a panel belong to more than one branch; a flag "0,2,"
                    // puts it into the first and third.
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

            // Empty branches stay null and are skipped, so the position of a branch in StepBranchs
            // depends on which earlier branches exist.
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
        /// FirstNext passes 0, SecondNext passes 1 and Next passes nothing to NextStep; the
        /// handlers do nothing else.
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
        /// The branches are started only on Loaded, when the constructor has already filled
        /// StepBranchs.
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
