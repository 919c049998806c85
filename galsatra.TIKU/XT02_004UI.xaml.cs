/*
 * Divides the StepPanel children of startCanvas into up to three branches and hands them to a
 * StepBranchManager that runs through the steps. The constructor links every branch to the single
 * finalStepPanel and registers it, Loaded starts the branches, and the Next handlers pass button
 * events to the manager. When the manager signals TestFinished, this control raises its own
 * TestFinished with the current Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;


namespace galsatra.TIKU
{
    public partial class XT02_004UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// Set up in the constructor with all its branches, so it is complete by the time Loaded
        /// calls BranchInitialize.
        /// </summary>
        StepBranchManager branchManager;

        #region ICoursewareControl 成员

        private float _score = 0;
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

        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                // The setting is copied to the shared final panel; helpControl is collapsed in
                // test mode and visible otherwise.
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                    helpControl.Visibility = Visibility.Collapsed;
                else
                    helpControl.Visibility = Visibility.Visible;
            }
        }

        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// Sends the Score as it stands now; nothing in this class assigns it, so it is 0 unless a
        /// caller set it. The null check avoids raising the event when no handler is attached.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs( Score));

        }
        



        #endregion

        public XT02_004UI()
        {
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager branch_0 = null;
            StepPanelManager branch_1 = null;
            StepPanelManager branch_2 = null;

            StepPanel sp;

            // Children that are not StepPanels are skipped. Since flags match as substrings, one
            // panel can join more than one branch: "0,1,2," adds it to all three. Panel order
            // within a branch follows the canvas.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {

                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        if (branch_0 == null)
                            branch_0 = new StepPanelManager();
                        branch_0.StepPanels.Add(sp);

                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (branch_1 == null)
                            branch_1 = new StepPanelManager();
                        branch_1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (branch_2 == null)
                            branch_2 = new StepPanelManager();
                        branch_2.StepPanels.Add(sp);
                    }
                }
            }


            // Empty branches stay null and are not added, so the remaining ones close up in
            // StepBranchs: with only "2," flags present, branch_2 is index 0.
            if (branch_0 != null)
            {
                branch_0.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_0);
            }
            if (branch_1 != null)
            {
                branch_1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_1);
            }
            if (branch_2 != null)
            {
                branch_2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch_2);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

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
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// The constructor has already added every branch, so BranchInitialize covers the full set.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员
        public void Initialize()
        {

        }

        #endregion
    }

}
