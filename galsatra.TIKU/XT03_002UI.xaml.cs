/*
 * Runs a stepwise exercise inside a WPF user control. The constructor scans the StepPanel children
 * of startCanvas and collects them into up to three StepPanelManager branches by the "0,", "1,"
 * and "2," markers in each panel's BranchFlag. It gives every branch the shared finalStepPanel and
 * registers it with one StepBranchManager. The navigation handlers delegate to that manager:
 * NextStep with 0 or 1, NextStep with no argument, or NextStepAndDisplayPreviousPanel.
 * BranchInitialize is deferred to Loaded, once the branch list is complete. The manager's
 * TestFinished is passed on as this control's TestFinished carrying Score.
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
    public partial class XT03_002UI : System.Windows.Controls.UserControl, ICoursewareControl
    {
        // Fields
        StepBranchManager branchManager;
        /// <summary>
        /// Begins at 0 and is modified here only by the Score setter; the value it has when the
        /// manager finishes is the one reported.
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
            // Passes the flag to finalStepPanel, then sets helpControl to Hidden while true and
            // Visible when false; Hidden keeps the space it occupies in layout.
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
            // Skipped when nothing is subscribed, so an unobserved finish raises no event.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }
        public XT03_002UI()
        {
            this.InitializeComponent();
            this.branchManager = new StepBranchManager();
            // Attached before any step can run, so the manager's completion is always relayed
            // through this control.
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
                   
                    // Substring matching: a flag "0,1," adds the same panel to branches 0 and 1,
                    // and "10," also counts as "0,". Panels join each branch in startCanvas child
                    // order.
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

            // Branches with no panels are left out and the rest are added in the order 0, 1, 2;
            // with no "0," flag anywhere, the branch-1 manager becomes the first entry of
            // StepBranchs.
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
        /// The manager's sender and arguments are dropped; the raised event uses this control as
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
            // Run on Loaded instead of in the constructor, when StepBranchs already holds every
            // branch.
            this.branchManager.BranchInitialize();
        }
        public void Initialize()
        {
           
        }
       
    }
}
