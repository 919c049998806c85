/*
 * Presents an exercise as branches of step panels. The constructor, after the markup loads, groups
 * each StepPanel directly under startCanvas into at most three branches by the "0,", "1," and "2,"
 * markers in its BranchFlag, closes each branch with the shared finalStepPanel, and gives them to
 * one StepBranchManager. Loaded starts it, the Next handlers advance it, and its finish is
 * re-raised as TestFinished with Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// Interaction logic for XT02_016UI.xaml
    /// </summary>
    public partial class XT02_016UI : UserControl,ICoursewareControl
    {
        StepBranchManager branchManager;
        /// <summary>
        /// 考试模式 开始
        /// </summary>
        private float _score;
        private DateTime time;
        
        /// <summary>
        /// Score is never written inside this class, so the value reported at finish is 0 unless
        /// set by a caller.
        /// </summary>
        public float Score { set { this._score = value; } get { return this._score; } }
        /// <summary>
        /// 考试模块 结束
        /// </summary>
        private bool _isTestMode;
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                // Test mode is forwarded only to finalStepPanel, the last panel common to every
                // branch.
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

        public XT02_016UI()
        {
            // Needed before the lines below, which use elements created by the markup load.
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
                    // A panel is tested against each marker separately, so BranchFlag "0,1,2,"
                    // adds it to all three branches, keeping canvas order. BranchFlag must not be
                    // null, since Contains is called on it directly.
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
            // Only non-empty branches are registered, in first, second, third order; missing the
            // first branch moves the second into position 0 of StepBranchs.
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
        /// Passes the manager's completion through to this control's TestFinished event.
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
        /// Runs after construction, so BranchInitialize works with every branch already in place.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员


        /// <summary>
        /// Left empty; all setup is done in the constructor and on Loaded.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
