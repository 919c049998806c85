/*
 * Runs a branched, step-by-step exercise made of the StepPanel elements placed directly on
 * startCanvas. At construction, each panel is added to branch 0, 1 and/or 2 according to its
 * BranchFlag. Each branch that gets panels is registered with a StepBranchManager and shares one
 * final panel. Once the control is loaded, the manager initializes the branches, and the
 * navigation handlers below ask it to advance. Its finish notification is passed on as
 * TestFinished with the Score, and IsTestMode controls the final panel's mode and whether help is
 * visible.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using renledor.Coursewares.Controls.StepPanels;
using renledor.Coursewares.Controls;
using renledor.AddInViews;
using System.AddIn;
using System.Windows.Media.Animation;

namespace galsatra.TIKU
{
    /// <summary>
    /// 查询折旧计提表
    /// </summary>
    public partial class XT05_005UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;//分支管理类
        private float _score = 0f;
        private DateTime time;

        /// <summary>
        /// _score is only changed through this setter, so TestFinished reports the host-assigned
        /// value, or 0 if none was set.
        /// </summary>
        public float Score { get { return _score; } set { _score = value; } }
        private bool _isTestMode = false;
        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // finalStepPanel is the same object in every branch, so setting it once covers all
                // of them.
                this.finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    // Hidden hides the help control without collapsing its space, so the layout
                    // stays the same in both modes.
                    helpControl.Visibility = Visibility.Hidden;
                }
                else
                {
                    helpControl.Visibility = Visibility.Visible;
                }
            }
        }
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // No event is raised when there are no subscribers. The payload is the Score at the
            // moment of raising.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }

        public XT05_005UI()
        {
            InitializeComponent();

            branchManager = new StepBranchManager();
            // With this subscription, the manager's finish signal is relayed outward as this
            // control's TestFinished.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = this.helpControl;

            StepPanelManager manager0 = null;
            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanel panel = null;
            // The loop bound is fixed before the loop starts. Only direct children of startCanvas
            // are inspected, so panels inside nested containers are skipped.
            for (int i = 0, maxCount = startCanvas.Children.Count; i < maxCount; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    panel = (StepPanel)startCanvas.Children[i];
                    // The flags are not exclusive. For example, a panel marked "0," and "2," goes
                    // into both manager0 and manager2, and a panel with no marker goes nowhere.
                    // Each branch keeps the panels in canvas order.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        if (manager0 == null) manager0 = new StepPanelManager();
                        manager0.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (manager1 == null) manager1 = new StepPanelManager();
                        manager1.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (manager2 == null) manager2 = new StepPanelManager();
                        manager2.StepPanels.Add(panel);
                    }
                }
            }
            // Empty branches stay null and are left out. The rest are added in 0, 1, 2 order, so
            // when no panel has "0,", the first entry is manager1.
            if (manager0 != null)
            {
                manager0.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager0);
            }
            if (manager1 != null)
            {
                manager1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager1);
            }
            if (manager2 != null)
            {
                manager2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager2);
            }
        }

        private void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }

        /// <summary>
        /// FirstNext and SecondNext call NextStep with 0 and 1, while Next calls it without an
        /// argument.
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

        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs only after the constructor has added every branch, so the manager sees the
            // full set.
            branchManager.BranchInitialize();
        }

        /// <summary>
        /// Intentionally empty; the constructor and the Loaded handler do all the setup.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
