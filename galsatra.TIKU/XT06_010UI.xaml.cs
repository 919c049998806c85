/*
 * Turns the StepPanels on startCanvas into branched step sequences driven by one
 * StepBranchManager. Each panel joins the group for every branch marker its BranchFlag contains,
 * and each non-empty group ends at the shared finalStepPanel. Click handlers advance the manager,
 * and BranchInitialize is deferred to the Loaded event. The manager's finish signal is turned into
 * the typed TestFinished event with the current Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    public partial class XT06_010UI : UserControl, ICoursewareControl
    {
        StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        #region ICoursewareControl 成员

        public float Score
        {
            get { return _score; }
            // This value is read only when the finish event is built, so hosts must set it before
            // the manager finishes.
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
                // This keeps the final panel's mode in step with the control's, and helpControl,
                // which the manager also holds, is hidden while testing.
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
            // The Score value at the moment of firing goes into MyTestFinishedEventArgs, and
            // nothing happens when no handler is attached.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion

        public XT06_010UI()
        {
            InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            // The manager gets the same help control whose visibility IsTestMode switches.
            branchManager.HelpControl = helpControl;

            StepPanelManager spm = null, spmone = null, spmtwo = null;
            StepPanel tempPanel = null;

            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    tempPanel = (StepPanel)(this.startCanvas.Children[i]);

                    // Contains is a substring test, so a panel flagged "0,1," is added to both spm
                    // and spmone, and a panel matching no marker joins no group.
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

            // Only groups that received panels are registered, and they are added in the fixed
            // order 0, 1, 2. With only "1," and "2," flags present, spmone becomes the first
            // entry.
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
            // StepBranchs is already complete at this point, because the constructor finished
            // before Loaded fires.
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl Members

        /// <summary>
        /// This is intentionally empty; construction and the Loaded handler do all the setup.
        /// </summary>
        public void Initialize()
        {
        }
        #endregion
    }
}
