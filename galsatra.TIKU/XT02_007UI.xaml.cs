/*
 * Code-behind for a WPF courseware control that walks the learner through step panels placed on
 * startCanvas, grouped into up to three branches. The constructor sorts each StepPanel child into
 * a StepPanelManager by its BranchFlag and registers the non-empty groups with one
 * StepBranchManager; all groups share finalStepPanel. Button handlers then ask that manager to
 * advance, either by branch index or without one. BranchInitialize runs on Loaded, after the
 * constructor has filled the branches. When the manager reports the test finished, the control
 * raises its own TestFinished carrying the current Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;


namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_007UI.xaml 的交互逻辑
    /// </summary>

    public partial class XT02_007UI : UserControl, ICoursewareControl
    {

        #region private members

        /// <summary>
        /// Holds the branch list built in the constructor; every navigation handler goes through
        /// it.
        /// </summary>
        StepBranchManager branchManager;
        private float _score;
        private DateTime time;

        #endregion

        #region ICoursewareControl

        /// <summary>
        /// Value reported in TestFinished; nothing in this class writes it except this setter, so
        /// it stays 0 unless set from outside.
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        private bool _isTestMode;
        /// <summary>
        /// Setting this also pushes the flag to finalStepPanel and collapses helpControl in test
        /// mode (visible otherwise), so both controls must already exist from InitializeComponent.
        /// </summary>
        public bool IsTestMode { get { return _isTestMode; } set { _isTestMode = value; finalStepPanel.IsTestMode = value; if (_isTestMode)helpControl.Visibility = Visibility.Collapsed; else helpControl.Visibility = Visibility.Visible; } }

        #endregion

        #region ICoursewareControl members

        public event EventHandler<TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// The null check skips raising the event when no handler is attached.
        /// </summary>
        protected void OnTestFinished()
        {
            if (this.TestFinished != null)
                this.TestFinished(this, new MyTestFinishedEventArgs(Score));
        }

        #endregion 

        public XT02_007UI()
        {
            InitializeComponent();

            #region 初始化分支管理

            branchManager = new StepBranchManager();
            // Subscribed before any navigation can happen, so the manager's finish signal is
            // always relayed through branchManager_TestFinished.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;

            StepPanelManager stepPanelManager1 = null;
            StepPanelManager stepPanelManager2 = null;
            StepPanelManager stepPanelManager3 = null;

            StepPanel stepPanel;

            int stepCount = this.startCanvas.Children.Count;
            for (int i = 0; i < stepCount; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)this.startCanvas.Children[i];

                    // The three checks are independent, so a flag holding several markers puts one
                    // panel into several branches; panels join in canvas child order, and only
                    // direct children of startCanvas are seen.
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        if (stepPanelManager1 == null)
                            stepPanelManager1 = new StepPanelManager();

                        stepPanelManager1.StepPanels.Add(stepPanel);
                    }

                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (stepPanelManager2 == null)
                            stepPanelManager2 = new StepPanelManager();

                        stepPanelManager2.StepPanels.Add(stepPanel);
                    }

                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (stepPanelManager3 == null)
                            stepPanelManager3 = new StepPanelManager();

                        stepPanelManager3.StepPanels.Add(stepPanel);
                    }
                }
            }
            // Only groups that received at least one panel are added, in the order 0, 1, 2, so a
            // missing group shifts later ones down: with no "0," panels, the "1," group sits at
            // index 0 of StepBranchs.
            if (stepPanelManager1 != null)
            {
                stepPanelManager1.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(stepPanelManager1);
            }


            if (stepPanelManager2 != null)
            {
                stepPanelManager2.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(stepPanelManager2);
            }

            if (stepPanelManager3 != null)
            {
                stepPanelManager3.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(stepPanelManager3);
            }

            #endregion
        }

        /// <summary>
        /// Bridges the manager's plain EventHandler to the interface's TestFinished event.
        /// </summary>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }

   

        #region event handlers

        /// <summary>
        /// Index 0 and index 1 are positions in StepBranchs, which per the ordering above need not
        /// be the "0," and "1," groups.
        /// </summary>
        private void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }

        private void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        /// <summary>
        /// Passes no branch index, leaving the choice of branch to StepBranchManager.
        /// </summary>
        private void Next(object sender, EventArgs e)
        {
            branchManager.NextStep();
        }


        /// <summary>
        /// Same role as Next but through NextStepAndDisplayPreviousPanel; unlike the other handlers
        /// it is public.
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// Runs on Loaded rather than in the constructor, so every branch registered above is in
        /// place before initialisation.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        public void Initialize()
        {

        }

        #endregion



    }

}
