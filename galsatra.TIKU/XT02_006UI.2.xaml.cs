/*
 * Runs a branched step-by-step exercise. The constructor collects the StepPanel children of
 * startCanvas into as many as three branches according to each panel's BranchFlag, ends them all
 * at the same finalStepPanel, and hands them to a single StepBranchManager. Loaded starts the
 * manager, the Next handlers advance it, and when it reports completion the control raises
 * TestFinished with its Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using renledor.Coursewares.Controls.ConceptTester;

namespace galsatra.TIKU
{
    /// <summary>
    /// Interaction logic for XT02_006UI.xaml
    /// </summary>
    public partial class XT02_006UI : UserControl, ICoursewareControl
    {
        private bool _isTestMode;

        private renledor.Coursewares.Controls.StepPanels.StepBranchManager branchManager;

        /// <summary>
        /// 考试模式 开始
        /// </summary>
        private float _score;
        private DateTime time;

        /// <summary>
        /// This class never writes Score itself, so the reported value is whatever was assigned
        /// from outside, defaulting to 0.
        /// </summary>
        public float Score { set { this._score = value; } get { return this._score; } }
        /// <summary>
        /// 考试模块 结束
        /// </summary>

        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                // Only finalStepPanel, shared as the last panel of every branch, receives the
                // test-mode flag.
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
            }
        }

        #region ICoursewareControl 成员

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            if (this.TestFinished != null)
            {
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }

        #endregion

        public XT02_006UI()
        {
            // Runs before anything else, since the named elements used below exist only after the
            // markup is loaded.
            this.InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;
            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;

            StepPanel stepPanel;
            // Only direct children of startCanvas are examined; panels nested inside other
            // elements are not collected.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)startCanvas.Children[i];
                    // Each flag check is separate, so a panel with BranchFlag "0,1," lands in both
                    // the first and second branch, in its canvas order. A null BranchFlag would
                    // throw here.
                    if (stepPanel.BranchFlag.Contains("0,"))    //第一分支
                    {
                        if (firstBranch == null) firstBranch = new StepPanelManager();
                        firstBranch.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("1,"))    //第二分支
                    {
                        if (secondBranch == null) secondBranch = new StepPanelManager();
                        secondBranch.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if(thirdBranch == null)thirdBranch = new StepPanelManager();
                        thirdBranch.StepPanels.Add(stepPanel);
                    }
                }
            }
            // A branch with no panels is never added, so indices in StepBranchs shift: without any
            // "0," panel, the second branch sits at position 0.
            if (firstBranch != null)
            {
                firstBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(firstBranch);
            }
            if (secondBranch != null)
            {
                secondBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(secondBranch);
            }
            if(thirdBranch != null)
            {
                thirdBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(thirdBranch);
            }
        }

        /// <summary>
        /// Forwards the manager's finish signal as this control's TestFinished event.
        /// </summary>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }
        void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        void Next(object sender, EventArgs e)
        {
            branchManager.NextStep();
        }

        /// <summary>
        /// 下一步事件且显示前一个步骤面板
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// Depends on the constructor having filled StepBranchs before the control loads.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员


        /// <summary>
        /// Intentionally empty; setup is done in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
