/*
 * Builds a stepped exercise from the StepPanel children of startCanvas and runs it through a
 * StepBranchManager. The constructor sorts the panels into up to three branches by BranchFlag,
 * gives each branch the shared finalStepPanel and hands the branches to the manager. The Loaded
 * handler starts the branches, and the step handlers move through them. When the manager reports
 * completion, this control raises its own TestFinished carrying Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    public partial class XT06_005UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;

        private float _score;
        private DateTime time;
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        private bool _isTestMode;
        public bool IsTestMode
        {
            get { return _isTestMode; }
            // Setting the flag also forwards it to finalStepPanel, and hides helpControl in test
            // mode or shows it otherwise.
            set
            {
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                    helpControl.Visibility = System.Windows.Visibility.Collapsed;
                else
                    helpControl.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// Listeners receive whatever Score holds at that moment, not a value taken from the
        /// manager; with no subscribers nothing is raised.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }

        public XT06_005UI()
        {
            // Must run first, because startCanvas, helpControl and finalStepPanel are read by
            // every line that follows.
            InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;
            // A branch manager is created only when a panel first names it, so a branch that no
            // panel names never reaches StepBranchs.
            StepPanelManager branch0 = null, branch1 = null, branch2 = null;
            StepPanel sp = null;
            int loopCount = this.startCanvas.Children.Count;
            for (int i = 0; i < loopCount; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    sp = this.startCanvas.Children[i] as StepPanel;

                    // The three checks are independent rather than else-if, so a panel whose flag
                    // matches several markers joins each of those branches in canvas order.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        if (branch0 == null)
                            branch0 = new StepPanelManager();
                        branch0.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (branch1 == null)
                            branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (branch2 == null)
                            branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(sp);
                    }
                }
            }

            // Branches are added in the fixed order 0, 1, 2, so if branch 0 is empty, branch 1
            // becomes the first entry of StepBranchs.
            if (branch0 != null)
            {
                branch0.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch0);
            }
            if (branch1 != null)
            {
                branch1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch1);
            }
            if (branch2 != null)
            {
                branch2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch2);
            }

        }



        void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }




        /// <summary>
        /// FirstNext and SecondNext pass a fixed branch number to NextStep, while Next leaves the
        /// choice of where to go to the manager.
        /// </summary>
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

        public void NextEx(object sender, EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// BranchInitialize runs on Loaded, after the constructor has already filled StepBranchs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员


        public void Initialize()
        {

        }

        #endregion
    }
}
