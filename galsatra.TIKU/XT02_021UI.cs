/*
 * Sorts the StepPanels on startCanvas into up to three StepPanelManager branches by their
 * BranchFlag text, then hands all sequencing to one StepBranchManager. The constructor fills the
 * branches, each ending on finalStepPanel, and the Loaded handler calls BranchInitialize once that
 * list is complete. The step handlers only forward to the manager's NextStep variants. When the
 * manager signals completion, the control re-raises its own TestFinished carrying Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_021UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_021UI : System.Windows.Controls.UserControl, ICoursewareControl
    {
        StepBranchManager branchManager;
        public XT02_021UI()
        {
            // This must come first, because startCanvas, helpControl and finalStepPanel are set by
            // the XAML loader and are null before this call.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);        // 添加测试完成事件响应
            branchManager.HelpControl = this.helpControl;

            // 找到每个画布中所有的StepPanel，根据分支属性进行分支管理
            StepPanelManager forBranch1 = null;
            StepPanelManager forBranch2 = null;
            StepPanelManager forBranch3 = null;
            StepPanel sp;
            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)this.startCanvas.Children[i];
                    // The three checks are independent, so one panel can join several branches: a
                    // BranchFlag of "0,2," puts it in forBranch1 and forBranch3. A null BranchFlag
                    // makes Contains throw, so every StepPanel on the canvas needs a flag string.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        if (forBranch1 == null)
                            // 添加第一个StepPanelManager
                            forBranch1 = new StepPanelManager();
                        forBranch1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (forBranch2 == null)
                            forBranch2 = new StepPanelManager();
                        forBranch2.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (forBranch3 == null)
                            forBranch3 = new StepPanelManager();
                        forBranch3.StepPanels.Add(sp);
                    }
                }
            }
            // A manager exists only if some panel matched its flag, and only those are registered,
            // in 0, 1, 2 order. Positions in StepBranchs therefore close up: with panels flagged
            // only "1," and "2,", the branch-1 manager lands at index 0.
            if (forBranch1 != null)                           // 判断空引用
            {
                forBranch1.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(forBranch1);
            }
            if (forBranch2 != null)
            {
                forBranch2.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(forBranch2);
            }
            if (forBranch3 != null)
            {
                forBranch3.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(forBranch3);
            }
        }

        /// <summary>
        /// 测试完成事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }
        /// <summary>
        /// FirstNext and SecondNext differ from Next only by passing a fixed 0 or 1 to NextStep.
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
        /// 当前后步骤面板不同时，该方法代替Next()，退出前一个步骤面板，进入下一个步骤面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs after the constructor has registered every branch, so BranchInitialize
            // sees the complete StepBranchs list.
            branchManager.BranchInitialize();
        }


        #region ICoursewareControl 成员

        /// <summary>
        /// Score is stored as given, with no range check. OnTestFinished reports whatever it holds
        /// at that moment, which is 0 if it was never set.
        /// </summary>
        private float _score;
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
        DateTime time;
        private bool _isTestMode;
        /// <summary>
        ///  这个属性由课件播放器框架设置，用以表示是否进入了自测状态。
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
                // Since every branch ends on finalStepPanel, this one assignment carries the mode
                // to the end of all branches.
                this.finalStepPanel.IsTestMode = value;     // 通知最后步骤面板为测试模式
            }
        }
        /// <summary>
        /// 课件播放器框架通过这个事件来响应用户控件的完成测试的行为，
        /// 它产生的时机应该是要播放器框架进入下一关的时机。这个事件的通知并不会导致课件播放器框架四个按钮状态的改变。
        /// </summary>
        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;
        protected void OnTestFinished()
        {
            // With no subscriber nothing is raised. Otherwise the manager's plain EventArgs is
            // replaced by a MyTestFinishedEventArgs built from Score.
            if (TestFinished != null)
            {
                // 给TestFinishedEventArgs传入本控件的Score
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }

        public void Initialize()
        {
        }

        #endregion
    }
}
