/*
 * Wires the StepPanels on startCanvas into one StepBranchManager. The constructor collects the
 * panels into a group for each branch marker found in their BranchFlag strings, gives all groups
 * the shared finalStepPanel, and registers the groups in marker order. The button handlers only
 * delegate to the manager. Loaded starts it via BranchInitialize, and its completion event is
 * re-raised as TestFinished with the current Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    public partial class XT06_012UI : UserControl, ICoursewareControl
    {
        StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        #region ICoursewareControl 成员

        public float Score
        {
            get { return _score; }
            // There is no clamping or validation, and the value is reported unchanged in the
            // finish event.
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
                // The final panel follows the control's test mode, and the help control is hidden
                // while testing and shown otherwise.
                finalStepPanel.IsTestMode = value;

                if (_isTestMode)
                {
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
            // A null check avoids invoking an empty event. The arguments carry Score as it stands
            // when the manager finishes.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion

        public XT06_012UI()
        {
            // This must precede the rest of the constructor, which reads the startCanvas,
            // helpControl and finalStepPanel it creates.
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

                    // This is substring matching, so one panel may be shared by several groups.
                    // For example, "0,1,2," adds it to all three, and panels join each group in
                    // canvas child order.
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

            // Each group exists only if some panel matched its marker. Registered groups keep the
            // order spm, spmone, spmtwo, so a missing group shifts the later ones forward in
            // StepBranchs.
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
        /// Forwards the manager's completion so that hosts see it through
        /// ICoursewareControl.TestFinished.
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
            // At Loaded the constructor has already filled StepBranchs, so initialization covers
            // every group.
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl Members


        /// <summary>
        /// This stays empty because the constructor and the Loaded handler perform all setup.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
