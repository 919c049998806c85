/*
 * Runs a stepwise exercise inside a WPF user control. The constructor scans the StepPanel children
 * of startCanvas and sorts them into up to three StepPanelManager branches by the "0,", "1," and
 * "2," markers in each panel's BranchFlag. It points each branch at the shared finalStepPanel and
 * adds it to one StepBranchManager. The navigation handlers hand off to that manager: NextStep
 * with 0 or 1, NextStep alone, or NextStepAndDisplayPreviousPanel. BranchInitialize waits for
 * Loaded, when the branch list is complete. The manager's TestFinished is passed on as this
 * control's TestFinished with Score attached.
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
    public partial class XT03_001UI : System.Windows.Controls.UserControl, ICoursewareControl
    {
        // Fields
        StepBranchManager branchManager;
        /// <summary>
        /// Starts at 0 and changes here only through the Score setter; its value when the manager
        /// finishes is the score OnTestFinished sends.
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
            // Sets finalStepPanel to the same flag, then hides helpControl while true and makes it
            // visible when false; Hidden still reserves its layout space.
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
            // Nothing is raised when no handler is attached.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }
        public XT03_001UI()
        {
            this.InitializeComponent();
            this.branchManager = new StepBranchManager();
            // Subscribed in the constructor so the finish signal is relayed even if navigation
            // starts right after loading.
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

                    // A substring test: "0,1," puts one panel into both branch 0 and branch 1, and
                    // "10," matches "0," as well. Each branch lists its panels in startCanvas
                    // child order.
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

            // Empty branches are skipped and the rest are added in the order 0, 1, 2, so without
            // any "0," flag the branch-1 manager is the first entry of StepBranchs.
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
        /// Ignores the manager's arguments; the relayed event names this control as sender.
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
            // Deferred to Loaded, after the constructor has filled StepBranchs.
            this.branchManager.BranchInitialize();
        }
        public void Initialize()
        { }



    }
}
