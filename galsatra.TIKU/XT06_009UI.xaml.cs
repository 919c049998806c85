/*
 * Builds a stepped exercise from the StepPanels placed on startCanvas. The constructor sorts each
 * panel into up to three StepPanelManager groups by its BranchFlag text, gives every group the
 * shared finalStepPanel, and registers the groups with one StepBranchManager. The button handlers
 * forward to that manager, which is initialized only once the control has loaded. When the manager
 * signals that it has finished, the control raises its own TestFinished event carrying the current
 * Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    public partial class XT06_009UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score;
        private DateTime time;
        private bool _isTestMode;

        #region ICoursewareControl 成员

        public float Score
        {
            get { return _score; }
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
                // This needs finalStepPanel and helpControl, which exist only after
                // InitializeComponent has run in the constructor.
                finalStepPanel.IsTestMode = value;

                if (_isTestMode)
                {
                    // Hidden, unlike Collapsed, keeps the help control's layout space, so
                    // switching modes does not move other elements.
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
            // With no subscriber the finish signal is dropped, and Score is read at the moment the
            // event fires.
            if (TestFinished != null)
                TestFinished(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion

        public XT06_009UI()
        {
            // This must run first, because it creates startCanvas, helpControl and finalStepPanel,
            // which every later statement uses.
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

                    // Matching is by substring, so one panel can join several groups. A flag of
                    // "0,2," puts the panel in spm and spmtwo but not in spmone. Panels are added
                    // in canvas child order.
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

            // A group that got no panels stays null and is skipped. StepBranchs is filled in the
            // order spm, spmone, spmtwo with the gaps closed up, so if no panel carries "0,",
            // spmone is added first.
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
            // This runs after the constructor has filled StepBranchs, so every group is registered
            // before initialization.
            branchManager.BranchInitialize();
        }
        #region ICoursewareControl Members


        public void Initialize()
        {
        }

        #endregion
    }
}
