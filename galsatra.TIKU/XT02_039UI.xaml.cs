/*
 * Turns the StepPanel children of startCanvas into up to three step branches and drives them
 * through a single StepBranchManager. Each panel's BranchFlag is searched for the markers "0,",
 * "1," and "2," to decide which branches it joins. The constructor must finish filling the
 * branches before the Loaded handler calls BranchInitialize; after that, the button handlers
 * advance the manager. When the manager signals the end, the control raises its own TestFinished
 * carrying the current Score. Every branch ends at the same finalStepPanel, which also follows the
 * test-mode flag.
 */
namespace galsatra.TIKU
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using renledor.AddInViews;
    using renledor.Coursewares.Controls;
    using renledor.Coursewares.Controls.StepPanels;
    using System.Windows.Threading;
    using System.Windows.Media.Animation;

    public partial class XT02_039UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        /// <summary>
        /// Raised only from OnTestFinished, which runs when the branch manager reports that it has
        /// finished.
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // With no subscribers the event field is null, so this check prevents a
            // NullReferenceException; the arguments carry Score as it is at that moment.
            if (TestFinished != null)
            {
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }

        public XT02_039UI()
        {
            // Must run first, because startCanvas, helpControl and finalStepPanel are created by
            // the markup load and are used just below.
            this.InitializeComponent();

            #region 终检分支操作步骤集合初始化过程
            this.branchManager = new StepBranchManager();
            // The manager's plain EventHandler signal is relayed into this control's typed
            // TestFinished event through branchManager_TestFinished.
            this.branchManager.TestFinished += new EventHandler(this.branchManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;
            StepPanel step;
            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            // Children are visited in canvas order, and that order becomes the step order inside
            // each branch; children that are not StepPanels are skipped.
            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    step = this.startCanvas.Children[i] as StepPanel;
                    // The three tests are independent substring checks, so one panel can join
                    // several branches: a flag of "0,2," puts it in manager1 and manager3 but not
                    // manager2.
                    if (step.BranchFlag.Contains("0,"))
                    {
                        if (manager1 == null)
                            manager1 = new StepPanelManager();
                        manager1.StepPanels.Add(step);
                    }
                    if (step.BranchFlag.Contains("1,"))
                    {
                        if (manager2 == null)
                            manager2 = new StepPanelManager();
                        manager2.StepPanels.Add(step);
                    }
                    if (step.BranchFlag.Contains("2,"))
                    {
                        if (manager3 == null)
                            manager3 = new StepPanelManager();
                        manager3.StepPanels.Add(step);
                    }
                }
            }
            // Branches are added in the order 0, 1, 2, and a branch with no panels is left out, so
            // if no flag contains "0," the branch for "1," becomes the first entry in StepBranchs.
            if (manager1 != null)
            {
                manager1.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(manager1);
            }
            if (manager2 != null)
            {
                manager2.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(manager2);
            }
            if (manager3 != null)
            {
                manager3.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(manager3);
            }
            #endregion
        }

        private void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        //第一种线路的NextButton点击事件
        private void FirstNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(0);
        }

        //第二种线路的NextButton点击事件
        private void SecondNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(1);
        }

        //第三种线路的NextButton点击事件
        private void Next(object sender, EventArgs e)
        {
            this.branchManager.NextStep();
        }

        //第三种线路中涉及的前一页面
        public void NextEx(object sender, EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs on Loaded rather than in the constructor, after StepBranchs has been fully
            // built.
            this.branchManager.BranchInitialize();
        }

        public void Initialize()
        {
        }

        
        public float Score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }

        public bool IsTestMode
        {
            get
            {
                return this._isTestMode;
            }
            set
            {
                this._isTestMode = value;
                // Keeps the shared final panel, which ends every branch, in the same mode as this
                // control.
                this.finalStepPanel.IsTestMode = value;
            }
        }
    }
}
