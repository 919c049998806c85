/*
 * Assembles a branching step exercise: StepPanels on startCanvas are grouped by the "0,", "1," and
 * "2," markers in their BranchFlag, and each group is handed to one StepBranchManager with
 * finalStepPanel as its end. Buttons call the manager's NextStep variants, and Loaded triggers its
 * BranchInitialize. When the manager reports completion, TestFinished is raised to the host with
 * the Score held here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    public partial class XT06_011UI : UserControl, ICoursewareControl
    {
        StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        #region ICoursewareControl 成员

        public float Score
        {
            get { return _score; }
            // The score is only stored here and is read back when the finish event is raised.
            set { _score = value; }
        }

        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // This relies on InitializeComponent having created finalStepPanel and
                // helpControl, so it cannot be set before construction completes.
                finalStepPanel.IsTestMode = value;

                if (_isTestMode)
                {
                    // Hidden leaves the help control's space reserved in the layout, so the
                    // surrounding elements stay where they are in both modes.
                    helpControl.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    helpControl.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion

        public XT06_011UI()
        {
            // startCanvas, helpControl and finalStepPanel are created here, so everything below
            // depends on this call coming first.
            InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager spm = null, spmone = null, spmtwo = null;
            StepPanel tempPanel = null;

            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    tempPanel = (StepPanel)(this.startCanvas.Children[i]);

                    // Each marker is tested independently as a substring, so "1,2," places the
                    // same panel in spmone and spmtwo. Panels are added in the order they appear
                    // among the canvas children.
                    if (tempPanel.BranchFlag.Contains("0,"))
                    {
                        if (spm == null)
                            spm = new StepPanelManager();

                        spm.StepPanels.Add(tempPanel);
                    }

                    if (tempPanel.BranchFlag.Contains("1,"))
                    {
                        if (spmone == null)
                            spmone = new StepPanelManager();

                        spmone.StepPanels.Add(tempPanel);
                    }

                    if (tempPanel.BranchFlag.Contains("2,"))
                    {
                        if (spmtwo == null)
                            spmtwo = new StepPanelManager();

                        spmtwo.StepPanels.Add(tempPanel);
                    }
                }
            }

            // Null groups are skipped, so the StepBranchs list holds only the groups that were
            // used, in the order spm, spmone, spmtwo. When there is no "0," panel, the first entry
            // is spmone.
            if (spm != null)
            {
                spm.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(spm);
            }

            if (spmone != null)
            {
                spmone.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(spmone);
            }

            if (spmtwo != null)
            {
                spmtwo.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(spmtwo);
            }
        }

        /// <summary>
        /// Relays the manager's untyped completion event as this control's typed TestFinished.
        /// </summary>
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        #region Click（依次为第一下一步与第二下一步及下一步事件）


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
        #endregion
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This is deferred to Loaded, after the constructor has registered every group, so the
            // manager starts with its full branch list.
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl Members

        /// <summary>
        /// This has no body; all setup lives in the constructor and UserControl_Loaded.
        /// </summary>
        public void Initialize()
        {
        }
        #endregion
    }
}
