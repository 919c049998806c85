/*
 * Runs a step-by-step courseware exercise. The constructor sorts the StepPanel children of
 * startCanvas into up to three StepPanelManager branches by their BranchFlag text, and each branch
 * ends at the shared finalStepPanel. The branches are registered with one StepBranchManager, which
 * the Loaded handler initializes and the navigation handlers drive. When that manager reports
 * completion, the control raises its own TestFinished event carrying Score.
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
    /// XT04_001查询所得税申报表.xaml 的交互逻辑
    /// </summary>
    public partial class XT04_001UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        public bool IsTestMode
        {
            get { return _isTestMode; }
            // Setting the flag also sets it on finalStepPanel. Help is Hidden rather than
            // Collapsed while testing, so its layout space stays reserved.
            set
            {
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    helpControl.Visibility = Visibility.Hidden;
                }
                else
                {
                    helpControl.Visibility = Visibility.Visible;
                }
            }
        }

        #region ICoursewareControl 成员
        public event EventHandler<TestFinishedEventArgs> TestFinished;
        protected void OnTestFinished()
        {
            // The event is raised only when there is a subscriber. Score is read at the moment the
            // event is raised.
            if (TestFinished != null) TestFinished(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion
        public XT04_001UI()
        {
            // Must run first, because startCanvas, helpControl and finalStepPanel come from it and
            // are used just below.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager stepPanelManager1 = null, stepPanelManager2 = null, stepPanelManager3 = null;
            StepPanel stepPanel;
            // Only direct children are scanned. Contains is a substring test, so a BranchFlag of
            // "0,2," puts the panel in both the first and third manager. A null BranchFlag would
            // throw.
            int count = startCanvas.Children.Count;
            for (int i = 0; i < count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)startCanvas.Children[i];
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        if (stepPanelManager1 == null) stepPanelManager1 = new StepPanelManager();
                        stepPanelManager1.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (stepPanelManager2 == null) stepPanelManager2 = new StepPanelManager();
                        stepPanelManager2.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (stepPanelManager3 == null) stepPanelManager3 = new StepPanelManager();
                        stepPanelManager3.StepPanels.Add(stepPanel);                        
                    }
                }
            }
            // Managers are added in flag order 0, 1, 2, skipping any flag that no panel carried.
            // With no "0," panel, the "1," manager becomes the first entry in StepBranchs.
            if (stepPanelManager1 != null)
            {
                stepPanelManager1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(stepPanelManager1);
            }
            if (stepPanelManager2 != null)
            {
                stepPanelManager2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(stepPanelManager2);
            }
            if (stepPanelManager3 != null)
            {
                stepPanelManager3.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(stepPanelManager3);
            }
        }

        private void branchManager_TestFinished(object sender, System.EventArgs e)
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

        private void Next(object sender, System.EventArgs e)
        {
            branchManager.NextStep();
        }
        public void NextEx(object sender, System.EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after the constructor has already filled StepBranchs.
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Left empty, since all setup happens in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {
        }
        #endregion
    }
}
