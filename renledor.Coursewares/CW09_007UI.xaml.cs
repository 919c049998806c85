/*
 * Builds a branching step-by-step lesson. The constructor scans startCanvas for StepPanel children
 * and groups them by their BranchFlag text into up to three StepPanelManager branches. All of
 * these branches share finalStepPanel and are registered with one StepBranchManager. Handlers
 * wired from the XAML move that manager forward, and the Loaded event starts it. When the manager
 * reports the test finished, the control raises its own TestFinished event carrying the Score
 * value set by the host.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using renledor.AddInViews;

namespace renledor.Coursewares
{
    public partial class CW09_007UI : UserControl, ICoursewareControl
    {
        #region Field
        StepBranchManager branchManager;
        #endregion

        #region 实现接口
        private float _score;
        public float Score { get { return _score; } set { _score = value; } }
        private DateTime time;

        private bool _isTestMode;
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                _isTestMode = value;
                // This setter touches finalStepPanel and helpControl, which exist only after
                // InitializeComponent, so IsTestMode can be set only on a constructed control.
                // Test mode hides the help control, and practice mode shows it.
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                    helpControl.Visibility = Visibility.Collapsed;
                else
                    helpControl.Visibility = Visibility.Visible;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // Score is never changed in this class, so the event reports exactly the value that
            // was last assigned to it.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }

        #endregion

        #region Constructor
        public CW09_007UI()
        {
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            
            branchManager.HelpControl = helpControl;
            StepPanelManager step1Panels = null;
            StepPanelManager step2Panels = null; 
            StepPanelManager step3Panels = null;
            int count = startCanvas.Children.Count;
            StepPanel stepPanel;
            for (int i = 0; i < count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = startCanvas.Children[i] as StepPanel;
                    // The three checks are independent, so a panel whose BranchFlag holds both
                    // "0," and "1," is added to both groups. Within each group, panels keep the
                    // order they have on the canvas.
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        if (step1Panels == null)
                            step1Panels = new StepPanelManager();
                        step1Panels.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (step2Panels == null)
                            step2Panels = new StepPanelManager();
                        step2Panels.StepPanels.Add(stepPanel);
                    }
                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (step3Panels == null)
                            step3Panels = new StepPanelManager();
                        step3Panels.StepPanels.Add(stepPanel);
                    }
                }
            }
            // A group is created only when some panel matches it, and empty groups are skipped. As
            // a result, each later group moves down one place in StepBranchs for every missing
            // group before it.
            if (step1Panels != null)
            {
                step1Panels.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step1Panels);
            }
            if (step2Panels != null)
            {
                step2Panels.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step2Panels);
            }
            if (step3Panels != null)
            {
                step3Panels.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step3Panels);
            }
            // Each drag control is bound to its own target element from the XAML.
            dragSize.TargetArea = target;
            dragSize2.TargetArea = target2;
        }
        #endregion

        #region Events
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        /// <summary>
        /// FirstNext and SecondNext pass 0 and 1 to NextStep, while Next uses the overload that
        /// takes no argument.
        /// </summary>
        void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }

        void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        void Next(object sender, EventArgs e)
        {
            branchManager.NextStep();
        }

        public void NextEx(object sender, System.EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Branch setup waits for Loaded, after the constructor has registered every non-empty
        /// group.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        /// <summary>
        /// This method is empty, although CW09_007 calls it after setting Score and IsTestMode.
        /// </summary>
        public void Initialize()
        {
        }
        #endregion
    }
}
