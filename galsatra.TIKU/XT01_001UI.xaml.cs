/*
 * Builds a multi-step courseware page. The constructor sorts the StepPanel children of startCanvas
 * into up to three branches by their BranchFlag text, and each branch ends at the shared
 * finalStepPanel. It then hands the branches to a StepBranchManager. After the control loads, the
 * manager's BranchInitialize runs, and the step handlers move it forward either by branch index or
 * without one. When the manager signals completion, the control raises its own TestFinished with
 * the current Score. IsTestMode switches the final panel's mode and the help control's visibility.
 */
using System;
using System.Linq;
using System.AddIn;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls.StepPanels;
using System.Windows;
using renledor.AddInViews;
using renledor.Coursewares.Controls;

namespace galsatra.TIKU
{
    public partial class XT01_001UI : UserControl, ICoursewareControl
    {

        /// <summary>
        /// 多步骤管理，包括分支、结尾控制
        /// </summary>
        private StepBranchManager branchManager;

        /// <summary>
        /// 初始化窗体
        /// </summary>
        public XT01_001UI()
        {
            //初始化窗体中的组件
            InitializeComponent();

            //加载分支控制
            branchManager = new StepBranchManager();
            // Subscribing here sends the manager's completion into OnTestFinished, so the host
            // learns of it through this control's own TestFinished event.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            // The manager gets the same help control that IsTestMode later hides or shows.
            branchManager.HelpControl = helpControl;

            //初始化分支管理器
            StepPanelManager firstStepBranch = null;
            StepPanelManager secondStepBranch = null;
            StepPanelManager thirdStepBranch = null;
            StepPanel stepPanel = null;

            int count = this.startCanvas.Children.Count;
            // Children are scanned in their order on startCanvas, so that order becomes the step
            // order inside each branch. Children that are not StepPanels are skipped.
            for (int i = 0; i < count; i++)
            {
                //转换为程序步骤页
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)this.startCanvas.Children[i];
                    // Membership is a substring test on BranchFlag, so BranchFlag must not be
                    // null. The three tests are independent, so one panel can join several
                    // branches: a flag of "0,2," adds it to the first and third branch and skips
                    // the second.
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        // Each branch manager is created on its first matching panel, so a branch
                        // with no panels stays null and is never registered.
                        if (firstStepBranch == null)
                        {
                            firstStepBranch = new StepPanelManager();
                        }
                        firstStepBranch.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (secondStepBranch == null)
                        {
                            secondStepBranch = new StepPanelManager();
                        }
                        secondStepBranch.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (thirdStepBranch == null)
                        {
                            thirdStepBranch = new StepPanelManager();
                        }
                        thirdStepBranch.StepPanels.Add(stepPanel);
                    }
                }
            }

            //加入三个分支到BranchManager中
            if (firstStepBranch != null)
            {
                // Every registered branch ends at the same finalStepPanel.
                firstStepBranch.FinalStepPanel = finalStepPanel;
                // Branches are appended in flag order 0, 1, 2. A missing branch leaves no gap, so
                // if no panel carries "0,", the "1," branch becomes the first entry in
                // StepBranchs.
                branchManager.StepBranchs.Add(firstStepBranch);
            }
            if (secondStepBranch != null)
            {
                secondStepBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(secondStepBranch);
            }
            if (thirdStepBranch != null)
            {
                thirdStepBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(thirdStepBranch);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            // 通知完成情况
            OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            // Advances the manager with branch index 0. SecondNext passes 1, and Next calls the
            // overload that takes no index.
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
        /// 步骤下一步
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            // Delegates to NextStepAndDisplayPreviousPanel rather than NextStep, so the other step
            // handlers are unaffected.
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// 用户控件完成加载时调用的事件处理程序
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs only after loading, when the constructor has already registered every branch,
            // so the manager starts from the full branch list.
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// 实现ICoursewareControl接口
        /// </summary>
        public float Score
        {
            // Whatever value this holds when the manager finishes is the score OnTestFinished
            // reports.
            get;
            set;
        }

        /// <summary>
        /// 时间
        /// </summary>
        private System.DateTime time;

        /// <summary>
        /// 实现ICoursewareControl接口
        /// </summary>
        private bool _isTestMode;
        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // The final panel is kept in the same mode as the control, so test mode reaches
                // the shared ending of every branch.
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    // Hidden makes the help control invisible but keeps its layout space. The
                    // control is shown again only when test mode is off.
                    helpControl.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    helpControl.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 实现初始化接口
        /// </summary>
        public void Initialize()
        {

        }

        /// <summary>
        /// 实现ICoursewareControl接口
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        /// <summary>
        /// 通过TestFinished通知操作完成情况
        /// </summary>
        protected void OnTestFinished()
        {
            // With no subscriber the completion is dropped. Otherwise Score is wrapped in
            // MyTestFinishedEventArgs and passed as the TestFinishedEventArgs the event declares.
            if (TestFinished != null)
            {
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            }
        }
        #endregion


    }
}
