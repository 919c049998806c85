/*
 * Groups the StepPanel children of startCanvas into as many as three branches and gives them to a
 * StepBranchManager that moves through the steps. The constructor attaches the one finalStepPanel
 * to each branch and registers it, the Loaded handler starts the branches, and the Next handlers
 * pass clicks on to the manager. The manager's TestFinished is turned into this control's own
 * TestFinished, carrying Score to the host.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using renledor.Coursewares.Controls;
using System.Windows.Resources;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_002UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_002UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// Created and given its branches in the constructor, so everything is registered before
        /// Loaded triggers BranchInitialize.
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
                // The flag is copied to the shared final panel, and helpControl is collapsed in
                // test mode and made visible otherwise.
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
        /// Passes the current Score, which no code in this class assigns, so it stays 0 unless a
        /// caller set it. Without the null check, raising the event with no subscriber would throw.
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs( Score));

        }

        #endregion


        public XT02_002UI()
        {
            InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager branch_0 = null;
            StepPanelManager branch_1 = null;
            StepPanelManager branch_2 = null;

            StepPanel sp;

            // Non-StepPanel children are ignored. Matching uses substrings, so one panel may
            // belong to several branches: a BranchFlag of "1,2," adds it to branch_1 and branch_2.
            // Each branch keeps the panels in canvas order.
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


            // Empty branches remain null and are left out, so later branches move up in
            // StepBranchs: with no "0," flag, branch_1 becomes index 0.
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
        /// By this time the constructor has added every branch, so BranchInitialize works on the
        /// full list.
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
