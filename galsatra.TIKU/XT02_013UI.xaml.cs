/*
 * Runs a stepwise exercise inside a WPF user control. The constructor scans the StepPanel children
 * of startCanvas and sorts them into up to three StepPanelManager branches by the "0,", "1," and
 * "2," markers in each panel's BranchFlag. It points each branch at the shared finalStepPanel and
 * registers it with one StepBranchManager. The navigation handlers forward to that manager:
 * NextStep with 0 or 1, NextStep with no argument, or NextStepAndDisplayPreviousPanel.
 * BranchInitialize runs on Loaded, after the branch list is complete. The manager's TestFinished
 * is passed on as this control's TestFinished, carrying Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using renledor.Coursewares.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// 练习题
    /// </summary>
    public partial class XT02_013UI : System.Windows.Controls.UserControl, ICoursewareControl
    {
        // Fields
        StepBranchManager branchManager;
        /// <summary>
        /// Starts at 0 and is changed here only through the Score setter; whatever it holds when
        /// the manager finishes is what OnTestFinished sends.
        /// </summary>
        private float _score = 0f;
        private DateTime time;
        private bool _isTestMode = false;
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }
        public bool IsTestMode
        {
            get { return _isTestMode; }
            // Copies the flag to finalStepPanel, then hides helpControl while true and shows it
            // again when false; Hidden keeps the control's layout space, unlike Collapsed.
            set
            { _isTestMode = value;
            finalStepPanel.IsTestMode = value;
            if (this._isTestMode == true)
            { helpControl.Visibility = Visibility.Hidden; }
            else
            {
                helpControl.Visibility = Visibility.Visible;
            }
            }
        }
        public event EventHandler<global::renledor.AddInViews.TestFinishedEventArgs> TestFinished;
        // Methods
        protected void OnTestFinished()
        {
            // With no subscriber the event is skipped, so a finished test with no listening host
            // raises nothing.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }
        public XT02_013UI()
        {
            this.InitializeComponent();
            this.branchManager = new StepBranchManager();
            // Hooked before any navigation can happen, so the manager's finish always reaches this
            // control's handler.
            this.branchManager.TestFinished += new EventHandler(this.branchManager_TestFinished);
            this.branchManager.HelpControl = helpControl;
            StepPanelManager panelManager0 = null, panelManager1 = null, panelManager2 = null;
            StepPanel panel;
            int count = this.startCanvas.Children.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    panel = this.startCanvas.Children[i] as StepPanel;
                   
                    // Matching is by substring, so a flag such as "0,1," places the same panel in
                    // branches 0 and 1, and "10," also matches "0,". Panels enter each branch in
                    // startCanvas child order.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        if (panelManager0 == null)
                            panelManager0 = new StepPanelManager();
                        panelManager0.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (panelManager1 == null)
                            panelManager1 = new StepPanelManager();
                        panelManager1.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (panelManager2 == null)
                            panelManager2 = new StepPanelManager();
                        panelManager2.StepPanels.Add(panel);
                    }
                }
            }

            // Only branches that received a panel are registered, in the order 0, 1, 2; if no flag
            // holds "0,", the branch-1 manager becomes the first entry of StepBranchs.
            if (panelManager0 != null)
            {
                panelManager0.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(panelManager0);
            }
            if (panelManager1 != null)
            {
                panelManager1.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(panelManager1);
            }
            if (panelManager2 != null)
            {
                panelManager2.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(panelManager2);
            }
        }

        /// <summary>
        /// Drops the manager's sender and arguments; the event it raises uses this control as
        /// sender.
        /// </summary>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
        }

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
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Done on Loaded rather than in the constructor, by which point StepBranchs holds
            // every branch.
            this.branchManager.BranchInitialize();
        }
        public void Initialize()
        {
           
        }
       
    }
}
