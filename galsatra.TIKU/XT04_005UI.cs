/*
 * Turns the StepPanel children of startCanvas into a stepped WPF exercise. Panels are grouped into
 * up to three branches by the tags in their BranchFlag, and those branches go to a
 * StepBranchManager. The constructor does the grouping, UserControl_Loaded then has the manager
 * initialize the branches, and the navigation handlers pass clicks on to the manager's step
 * methods. When the manager reports the end, the control raises its own TestFinished event with
 * the current Score. IsTestMode switches the final panel's mode and hides or shows the help
 * control.
 */
namespace galsatra.TIKU
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using renledor.AddInViews;
    using renledor.Coursewares.Controls;
    using renledor.Coursewares.Controls.StepPanels;

    public partial class XT04_005UI : UserControl, ICoursewareControl
    {
        // Fields
        private StepBranchManager branchManager;
        /// <summary>
        /// Stays 0 until the Score setter is called; OnTestFinished reports whatever value it holds
        /// at that moment.
        /// </summary>
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        // Events
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        // Methods
        public XT04_005UI()
        {
            // Must run first, because it creates startCanvas, helpControl and finalStepPanel,
            // which the rest of the constructor reads.
            this.InitializeComponent();
            this.branchManager = new StepBranchManager();
            this.branchManager.TestFinished += new EventHandler(this.branchManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;
            // There is one manager per branch tag. Each is created lazily, so a branch with no
            // panels never reaches StepBranchs.
            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            int count = this.startCanvas.Children.Count;
            int i = 0;
            while (true)
            {
                StepPanel panel;
                // Exit path. With an empty canvas no manager exists and StepBranchs gets nothing.
                // Managers are added in the fixed order 0, 1, 2, so if no panel is tagged "0," the
                // "1," branch becomes the first entry.
                if (i >= count)
                {
                    if (manager1 != null)
                    {
                        // Every registered branch ends on the same shared finalStepPanel.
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
                    return;
                }
                // Children that are not StepPanels are skipped, but they still advance i.
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    panel = (StepPanel)this.startCanvas.Children[i];
                    // Tags are matched by substring, so a panel can join several branches. For
                    // example, BranchFlag "0,2," adds it to manager1 and manager3 but not
                    // manager2.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        if (manager1 == null)
                        {
                            manager1 = new StepPanelManager();
                        }
                        manager1.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (manager2 == null)
                        {
                            manager2 = new StepPanelManager();
                        }
                        manager2.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (manager3 == null)
                        {
                            manager3 = new StepPanelManager();
                        }
                        manager3.StepPanels.Add(panel);
                    }
                }
                i++;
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
            this.branchManager.NextStep();
        }

        public void NextEx(object sender, EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// With no subscribers nothing is raised; otherwise the event argument carries Score as it
        /// stands now.
        /// </summary>
        protected void OnTestFinished()
        {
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
            // Runs on Loaded, after the constructor has already filled StepBranchs.
            this.branchManager.BranchInitialize();
        }

        // Properties
        public bool IsTestMode
        {
            get
            {
                return this._isTestMode;
            }
            set
            {
                // The flag is also pushed to finalStepPanel. In test mode the help control is
                // collapsed, otherwise it is shown.
                this._isTestMode = value;
                this.finalStepPanel.IsTestMode = value;
                if (this._isTestMode)
                {
                    this.helpControl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.helpControl.Visibility = Visibility.Visible;
                }
            }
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
    }
}
