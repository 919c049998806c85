/*
 * Builds a stepped exercise view: after the markup loads, the constructor sorts the StepPanel
 * children of startCanvas into up to three branches by their BranchFlag text, gives every branch
 * the shared finalStepPanel as its end, and registers them with one StepBranchManager. The button
 * handlers move that manager forward, the Loaded handler starts it, and its completion is passed
 * on as TestFinished carrying the current Score.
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
    /// Interaction logic for XT02_005UI.xaml
    /// </summary>
    public partial class XT02_005UI : UserControl, ICoursewareControl
    {
        private bool _isTestMode;

        private renledor.Coursewares.Controls.StepPanels.StepBranchManager branchManager;

        /// <summary>
        /// 考试模式 开始
        /// </summary>
        private float _score;
        private DateTime time;

        /// <summary>
        /// Nothing in this class assigns Score, so OnTestFinished reports whatever a caller set
        /// beforehand, or 0 by default.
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
                // The flag reaches only finalStepPanel, the one panel every branch ends on; the
                // other step panels are not told.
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

        public XT02_005UI()
        {
            // Must run first, because startCanvas, helpControl and finalStepPanel used below are
            // created by the markup load.
            this.InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;
            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;

            StepPanel stepPanel;
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)startCanvas.Children[i];
                    // The three checks are independent, so one panel can join several branches;
                    // BranchFlag "0,2," puts it in the first and third. Within a branch, panels
                    // keep their canvas order. BranchFlag must not be null, since Contains is
                    // called on it directly.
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
            // Branches are added in the order first, second, third, and an empty one is skipped,
            // so with no "0," panel the second branch becomes entry 0 of StepBranchs.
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
        /// Relays the manager's completion to this control's own TestFinished listeners.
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
        /// The constructor has already registered every branch, so BranchInitialize sees the full
        /// set when the control loads.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员


        /// <summary>
        /// Empty; all setup happens in the constructor and on Loaded.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
