/*
 * Sorts the step panels placed on the start canvas into up to three branches and hands them to a
 * step branch manager. When the manager reports completion, this control raises its own
 * TestFinished event carrying the score. The constructor fills the branches before the Loaded
 * handler asks the manager to initialize them. Button handlers move the flow forward, and the
 * test-mode flag is shared with the final step panel and controls whether help is shown.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using renledor.Coursewares.Controls;

namespace galsatra.TIKU
{
    public partial class XT04_009UI : UserControl, renledor.Coursewares.Controls.ICoursewareControl
    {
        public XT04_009UI()
        {
            // InitializeComponent must come first, because the loop reads startCanvas and the
            // manager setup uses helpControl and finalStepPanel, which exist only once the markup
            // is loaded.
            InitializeComponent();
            #region 创建分支流程
            this.branchManager = new renledor.Coursewares.Controls.StepPanels.StepBranchManager();
            // The manager's completion is passed on through branchManager_TestFinished, so hosts
            // hear only this control's TestFinished with a score attached.
            this.branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            this.branchManager.HelpControl = helpControl;
            renledor.Coursewares.Controls.StepPanelManager sbManager1 = null;
            renledor.Coursewares.Controls.StepPanelManager sbManager2 = null;
            renledor.Coursewares.Controls.StepPanelManager sbManager3 = null;
            renledor.Coursewares.Controls.StepPanel temp = null;
            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is renledor.Coursewares.Controls.StepPanel)
                {
                    temp = (renledor.Coursewares.Controls.StepPanel)this.startCanvas.Children[i];
                    // Membership is a substring test on BranchFlag, so one panel can join several
                    // branches; for example, a flag of "0,2," puts it in the first and the third
                    // branch, each keeping canvas order.
                    if (temp.BranchFlag.Contains("0,"))
                    {
                        if (sbManager1 == null)
                            sbManager1 = new renledor.Coursewares.Controls.StepPanelManager();
                        sbManager1.StepPanels.Add(temp);
                    }
                    if (temp.BranchFlag.Contains("1,"))
                    {
                        if (sbManager2 == null)
                            sbManager2 = new renledor.Coursewares.Controls.StepPanelManager();
                        sbManager2.StepPanels.Add(temp);
                    }
                    if (temp.BranchFlag.Contains("2,"))
                    {
                        if (sbManager3 == null)
                            sbManager3 = new renledor.Coursewares.Controls.StepPanelManager();
                        sbManager3.StepPanels.Add(temp);
                    }

                }
            }
            // A branch with no panels stays null and is skipped, so StepBranchs holds only filled
            // branches in first, second, third order, with no gap for a missing one; every added
            // branch ends at the same finalStepPanel.
            if (sbManager1 != null)
            {
                sbManager1.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(sbManager1);
            }
            if (sbManager2 != null)
            {
                sbManager2.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(sbManager2);
            }
            if (sbManager3 != null)
            {
                sbManager3.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(sbManager3);
            }
            #endregion
        }

    #region 实现ICoursewareControl接口
        /// <summary>
        /// 用户得分情况
        /// </summary>
        private float _score = 0;

        /// <summary>
        /// 开始时间
        /// </summary>
        DateTime time;
        /// <summary>
        /// 用户得分情况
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
        /// <summary>
        /// 是否是考试时的工位
        /// </summary>
        bool _isTestMode = false;
        /// <summary>
        /// 用户是否进入测试模式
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
                // The final step panel receives the same flag; test mode collapses the help
                // control, and leaving test mode makes it visible again.
                this.finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    this.helpControl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.helpControl.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 完成测试后，报告信息的事件
        /// </summary>
        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;

        /// <summary>
        /// 当完成测试后，报告信息
        /// </summary>
        protected void OnTestFinished()
        {
            // The score is read when the event is raised; nothing in this class assigns it, so it
            // stays 0 unless it is set from outside.
            if (TestFinished != null)
                TestFinished(this, new renledor.Coursewares.Controls.MyTestFinishedEventArgs(Score));
        }
    #endregion
        
        /// <summary>
        /// 步骤分支管理器
        /// </summary>
        renledor.Coursewares.Controls.StepPanels.StepBranchManager branchManager;

        #region 分支管理

        private void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        /// <summary>
        /// 点击第一个下一步按钮
        /// </summary>
        private void FirstNext(object sender, EventArgs e)
        {            
            // FirstNext passes 0 and SecondNext passes 1; what that number selects is decided
            // inside StepBranchManager.
            this.branchManager.NextStep(0);
        }

        /// <summary>
        /// 点击第二个下一步按钮
        /// </summary>
        private void SecondNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(1);
        }


        /// <summary>
        /// 点击下一步按钮
        /// </summary>
        private void Next(object sender, EventArgs e)
        {      
            this.branchManager.NextStep();
        }

        /// <summary>
        /// 点击下一步按钮，显示本节点资源
        /// </summary>
        public  void NextEx(object sender, EventArgs e)
        {            
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        #endregion



        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after the constructor has filled StepBranchs, so initialization sees
            // every branch.
            this.branchManager.BranchInitialize();
        
        }

        /// <summary>
        /// Required by ICoursewareControl; it does nothing here because all setup lives in the
        /// constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
