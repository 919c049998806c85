/*
 * Collects the StepPanels on the start canvas into as many as three branches, keyed by markers in
 * each panel's BranchFlag, and runs them through a StepBranchManager. All branches end on the same
 * finalStepPanel. After the constructor has built the branches, loading calls BranchInitialize,
 * the handlers step the manager forward, and the manager's TestFinished reaches subscribers
 * through this control's TestFinished together with Score.
 */
namespace galsatra.TIKU
{
    using System;
    using System.Windows;
    using renledor.AddInViews;
    using renledor.Coursewares.Controls;
    using renledor.Coursewares.Controls.StepPanels;

    public partial class XT02_011UI : ICoursewareControl
    {
        /// <summary>
        /// Shared by the constructor, the step handlers and the load handler; it holds the branches
        /// in registration order.
        /// </summary>
        private StepBranchManager branchManager;
        /// <summary>
        /// Passed out in MyTestFinishedEventArgs; changed only by the Score setter.
        /// </summary>
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        public XT02_011UI()
        {
            this.InitializeComponent();
            this.branchManager = new StepBranchManager();
            this.branchManager.TestFinished += new EventHandler(this.branchManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;
            StepPanelManager manager = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            // Looks at every canvas child, keeping only StepPanels and preserving their child
            // order in each branch.
            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    StepPanel p = (StepPanel) this.startCanvas.Children[i];
                    // Because Contains matches anywhere in the flag, one panel can be listed under
                    // several branches at once.
                    if (p.BranchFlag.Contains("0,"))
                    {
                        if (manager == null)
                        {
                            manager = new StepPanelManager();
                        }
                        manager.StepPanels.Add(p);
                    }
                    if (p.BranchFlag.Contains("1,"))
                    {
                        if (manager2 == null)
                        {
                            manager2 = new StepPanelManager();
                        }
                        manager2.StepPanels.Add(p);
                    }
                    if (p.BranchFlag.Contains("2,"))
                    {
                        if (manager3 == null)
                        {
                            manager3 = new StepPanelManager();
                        }
                        manager3.StepPanels.Add(p);
                    }
                }
            }
            // With panels marked only "1," and "2,", just two managers exist and they sit at list
            // positions 0 and 1.
            if (manager != null)
            {
                manager.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(manager);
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
        }

        private void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(0);
        }

        public void Initialize()
        {
        }

        private void Next(object sender, EventArgs e)
        {
            // Advances without choosing a branch, unlike FirstNext and SecondNext.
            this.branchManager.NextStep();
        }

        public void NextEx(object sender, EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        protected void OnTestFinished()
        {
            // The event fires only when a handler is attached, and it carries the Score at that
            // moment.
            if (this.TestFinished != null)
            {
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }

        private void SecondNext(object sender, EventArgs e)
        {
            this.branchManager.NextStep(1);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Needs the branch list the constructor filled; calling it earlier would find none.
            this.branchManager.BranchInitialize();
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
                // The shared final panel follows the same test mode as the control.
                this.finalStepPanel.IsTestMode = value;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;
    }
}
