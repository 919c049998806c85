/*
 * Runs a branching step-by-step exercise. The constructor groups the StepPanel children of
 * startCanvas into up to three StepPanelManager branches by the text of each BranchFlag, and every
 * branch shares finalStepPanel as its end. It then registers the branches with one
 * StepBranchManager. The navigation handlers only forward to that manager, and Loaded calls
 * BranchInitialize after the branches are built. The manager's finish is passed on as TestFinished
 * with Score, and IsTestMode hides the help control during a test.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using renledor.AddInViews;

namespace galsatra.TIKU
{
    public partial class XT05_008UI : UserControl, ICoursewareControl
    {
        #region ICoursewareControl 成员
        private renledor.Coursewares.Controls.StepPanels.StepBranchManager branchManager;
        private float _score;
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }
        private DateTime time;
        private bool _isTestMode;
        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // Every branch was given this same finalStepPanel, so the value reaches the
                // closing panel of all branches at once.
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    // Collapsed, unlike Hidden, also removes the help control from layout while
                    // testing.
                    helpControl.Visibility = Visibility.Collapsed;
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
            // Nothing is raised when no one subscribes; the args carry Score as it is at that
            // moment.
            if (this.TestFinished != null)
            {
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }
        #endregion
        public XT05_008UI()
        {
            // Has to run first, since it creates startCanvas, helpControl and finalStepPanel,
            // which everything below uses.
            InitializeComponent();
            branchManager = new renledor.Coursewares.Controls.StepPanels.StepBranchManager();
            this.branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;
            StepPanelManager step0Manage = null;
            StepPanelManager step1Manage = null;
            StepPanelManager step2Manage = null;
            StepPanel panel;
            // Only direct children are inspected, and they are visited in child order, which is
            // the order they enter each branch.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    panel = (StepPanel)(startCanvas.Children[i]);
                    // The checks are substring tests and are not exclusive. A flag of "0,1,"
                    // places the panel in branches 0 and 1, and a flag with no marker leaves it
                    // out of every branch.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        if (step0Manage == null)
                            step0Manage = new StepPanelManager();
                        step0Manage.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (step1Manage == null)
                            step1Manage = new StepPanelManager();
                        step1Manage.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (step2Manage == null)
                            step2Manage = new StepPanelManager();
                        step2Manage.StepPanels.Add(panel);
                    }
                }
            }
            // Missing branches are skipped and the rest are added as 0, 1, 2, so without any "0,"
            // panel the first entry in StepBranchs is branch 1.
            if (step0Manage != null)
            {
                step0Manage.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step0Manage);
            }
            if (step1Manage != null)
            {
                step1Manage.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step1Manage);
            }
            if (step2Manage!= null)
            {
                step2Manage.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(step2Manage);
            }
        }


        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            // The argument selects a branch: FirstNext gives 0, SecondNext gives 1, and Next and
            // NextEx give none.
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
            // Called on Loaded, after the constructor has populated StepBranchs.
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        public void Initialize()
        {
           
        }

        #endregion
    }
}
