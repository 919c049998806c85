/*
 * Code-behind for a WPF step-by-step exercise with branching steps. The constructor connects a
 * StepBranchManager to the help control and to its finish event. It then sorts the StepPanel
 * children of startCanvas into up to three StepPanelManager branches according to their BranchFlag
 * text, and every branch shares finalStepPanel. Navigation handlers only forward to the manager,
 * and branch setup is left to the Loaded handler. When the manager reports completion, the control
 * raises its own typed TestFinished event carrying the current Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.Coursewares;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using System.AddIn;

namespace galsatra.TIKU
{
    public partial class XT06_013UI : UserControl,ICoursewareControl
    {
        #region 实现接口变量
        /// <summary>
        /// 用于实现测试分数的属性。
        /// </summary>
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
        float _score = 0;

        #endregion

        /// <summary>
        /// Single manager for every branch, created in the constructor and used by each navigation
        /// handler and by UserControl_Loaded.
        /// </summary>
        private StepBranchManager branchManager;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public XT06_013UI()
        {
            InitializeComponent();

            //实例化 分支管理器类。
            branchManager = new StepBranchManager();
            // The manager's untyped finish event is turned into this control's typed TestFinished
            // event through OnTestFinished.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            //遍历canvas下的元素。按分支flag将步骤面板分配在不同的分支管理器类中。
            //并设置面板独占分支管理器类。

            StepPanelManager branch0 = null;
            StepPanelManager branch1 = null;
            StepPanelManager branch2 = null;
            // Reused for each canvas child, so it holds no state between iterations.
            StepPanel stepPanel = null;
            int count = this.startCanvas.Children.Count;
            for (int i = 0; i < count; i++)
            {
                // Children that are not StepPanel are skipped and never join a branch.
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)this.startCanvas.Children[i];
                    // The three checks are separate ifs, not else-ifs, so a panel flagged "0,2,"
                    // is added to both branch0 and branch2. Within each branch, panels keep their
                    // canvas child order.
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        // Managers are created lazily, so a branch with no flagged panels stays
                        // null and is not registered below.
                        if (branch0 == null)
                            branch0 = new StepPanelManager();
                        branch0.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (branch1 == null)
                            branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (branch2 == null)
                            branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(stepPanel);
                    }
                }
            }
            // Only non-null branches are added, in the order 0, 1, 2, and every one of them ends
            // on the same finalStepPanel instance.
            if (branch0 != null)
            {
                branch0.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(branch0);
            }
            if (branch1 != null)
            {
                branch1.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(branch1);
            }
            if (branch2 != null)
            {
                branch2.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(branch2);
            }

        }

        /// <summary>
        /// 连接到branchManager的TestFinished事件。
        /// </summary>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        /// <summary>
        /// These three handlers only delegate to the manager: FirstNext passes branch 0, SecondNext
        /// passes 1, and Next passes no branch.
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
        /// <summary>
        /// 后续函数，用于判断前面一个是否已经被跳转掉了，如果跳转掉了的话才显示上面一个。
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// 实现开始时间。
        /// </summary>
        DateTime time;

        /// <summary>
        /// 实现是否处于测试模式。
        /// </summary>
        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // finalStepPanel is shared by every branch, so this one assignment sets test mode
                // for all of them.
                this.finalStepPanel.IsTestMode = value;

                //处于测试模式就隐藏帮助。
                if (_isTestMode)
                    this.helpControl.Visibility = Visibility.Hidden;
                else
                    this.helpControl.Visibility = Visibility.Visible;
            }
        }
        bool _isTestMode;

        /// <summary>
        /// 用于实现分步课件的试题完成事件。
        /// </summary>
        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;

        /// <summary>
        /// 试题完成事件方法。
        /// </summary>
        protected void OnTestFinished()
        {
            // The null check covers the case with no subscribers. Score is read at the moment the
            // event is raised, so listeners get its value at completion time.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after the constructor has filled StepBranchs.
            this.branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员
        /// <summary>
        /// 用于调用课件的初始化。
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
