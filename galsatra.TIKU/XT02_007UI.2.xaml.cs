/*
 * Drives a step-panel exercise with up to three branches. Once the markup is loaded, the
 * constructor picks each StepPanel directly under startCanvas, assigns it to branches by matching
 * "0,", "1," or "2," in its BranchFlag, sets finalStepPanel as the end of every branch and
 * registers them with one StepBranchManager. Loaded initializes the manager, the Next handlers
 * step it on, and its completion surfaces as TestFinished with the current Score.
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
    /// Interaction logic for XT02_007UI.xaml
    /// </summary>
    public partial class XT02_007UI : UserControl, ICoursewareControl
    {
        private bool _isTestMode;

        private renledor.Coursewares.Controls.StepPanels.StepBranchManager branchManager;

        /// <summary>
        /// 考试模式 开始
        /// </summary>
        private float _score;
        private DateTime time;

        /// <summary>
        /// No code in this class sets Score, so the score passed to TestFinished listeners is 0
        /// unless assigned from outside.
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
                // The setting is pushed only to finalStepPanel, which all branches share as their
                // final panel.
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

        public XT02_007UI()
        {
            // Has to come first: startCanvas, helpControl and finalStepPanel are assigned by
            // loading the markup.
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
                    // The checks do not exclude one another, so BranchFlag "1,2," places a panel
                    // in the second and third branch alike. Order inside a branch follows the
                    // canvas children. BranchFlag must be non-null, since Contains is called on it
                    // directly.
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
            // Registration order is first, second, third with empty branches left out, so if no
            // panel carries "0," the second branch becomes entry 0 in StepBranchs.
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
        /// Turns the manager's completion into this control's TestFinished event.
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
        /// Every branch was registered in the constructor, so BranchInitialize runs over the
        /// complete set.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员


        /// <summary>
        /// Does nothing; setup lives in the constructor and on Loaded.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
