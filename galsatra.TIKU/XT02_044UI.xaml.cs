/*
 * Builds a step-by-step courseware screen. Right after InitializeComponent, the StepPanel children
 * of startCanvas are split into up to three branches by BranchFlag and registered with one
 * StepBranchManager. Button clicks and teacher navigation advance that manager, Loaded starts it,
 * and its finish event is passed on as TestFinished with the current Score.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using  renledor.Coursewares.Controls.StepPanels;
namespace galsatra.TIKU
{
    public partial class XT02_044UI : UserControl, ICoursewareControl
    {
        
        /// <summary>
        /// Holds every branch and the navigation state; assigned once in the constructor.
        /// </summary>
        private StepBranchManager branchManager;

        //variables
        float _score = 0.0f;
        DateTime time;
        bool _isTestMode = false;

        /// <summary>
        /// Never assigned inside this class, so it reports 0 unless a caller sets it.
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                this._isTestMode = value;
                // The final panel is shared by every branch, so its mode is kept in step with this
                // control.
                this.finalStepPanel.IsTestMode = value;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;
        
        /// <summary>
        /// 课件完成后发送事件
        /// </summary>
        protected void OnTestFinished()
        {
            // The event is raised only when at least one handler is attached.
            if (this.TestFinished != null)
            {
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }
        //end
        public XT02_044UI()
        {
            // The branch setup below reads startCanvas, finalStepPanel and helpControl, which this
            // call creates.
            InitializeComponent();
            
            //step by step
            this.branchManager = new StepBranchManager();
            this.branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;

            //初始化StepPanels
            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            StepPanel tempPanel = null;
            // The scan is limited to direct children of startCanvas and skips anything that is not
            // a StepPanel.
            int count = this.startCanvas.Children.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    // Substring matching lets one panel join several branches: "0,1," adds it to
                    // the first and the second, and each branch keeps canvas order.
                    tempPanel = (StepPanel)this.startCanvas.Children[i];
                    //first branch
                    if (tempPanel.BranchFlag.Contains("0,"))
                    {
                        // Each manager is created only on its first matching panel; a branch that
                        // nothing matches stays null.
                        if (firstBranch == null)
                        {
                            firstBranch = new StepPanelManager();
                        }
                        firstBranch.StepPanels.Add(tempPanel);
                    }
                    //second branch
                    if (tempPanel.BranchFlag.Contains("1,"))
                    {
                        if (secondBranch == null)
                        {
                            secondBranch = new StepPanelManager();
                        }
                        secondBranch.StepPanels.Add(tempPanel);
                    }
                    //third branch
                    if (tempPanel.BranchFlag.Contains("2,"))
                    {
                        if (thirdBranch == null)
                        {
                            thirdBranch = new StepPanelManager();
                        }
                        thirdBranch.StepPanels.Add(tempPanel);
                    }
                }
            }
            // Only the branches that exist are added, in first, second, third order, so if the
            // first is missing the second takes the first place in StepBranchs.
            if (firstBranch != null)
            {
                firstBranch.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(firstBranch);
            }
            if (secondBranch != null)
            {
                secondBranch.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(secondBranch);
            }
            if (thirdBranch != null)
            {
                thirdBranch.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(thirdBranch);
            }

        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(0);
        }

        private void SecondNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(1);
        }

        private void Next(object sender, EventArgs e)
        {
            this.branchManager.NextStep();
        }
        #region ICoursewareControl 成员

        /// <summary>
        /// 点击教师导航的下一步按钮后，要求课件所要返回true的时候调用这个方法。
        /// 通常做下一步操作
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            // This navigation path uses the manager's variant that also displays the previous
            // panel.
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Branches are started once loading finishes, after the constructor has added them.
            this.branchManager.BranchInitialize();
        }

        public void Initialize(){

        }
        #endregion
    }
}
