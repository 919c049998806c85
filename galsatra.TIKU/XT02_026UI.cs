/*
 * Hosts a WPF courseware exercise whose steps are split across up to three branches. The
 * constructor scans startCanvas and ignores non-StepPanel children. It adds each StepPanel to
 * every branch whose marker ("0,", "1," or "2,") its BranchFlag contains. All branches end on the
 * shared finalStepPanel and are handed to a StepBranchManager. The handlers forward navigation to
 * that manager, and its completion is relayed as a typed TestFinished event with Score.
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
    public partial class XT02_026UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// Single StepBranchManager, used by the constructor, by all navigation handlers and by the
        /// Loaded handler.
        /// </summary>
        private StepBranchManager branchManager;
        private float _score;
        private bool _isTestMode;

        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                _isTestMode = value;
                // Forwarded to the final panel shared by every branch, so it takes effect on any
                // path through the exercise.
                finalStepPanel.IsTestMode = value;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // Snapshotting the delegate keeps the null check and the call consistent if handlers
            // change concurrently.
            EventHandler<TestFinishedEventArgs> handler = TestFinished;
            if (handler != null)
            {
                // Score is not updated by this class; it carries whatever value a caller assigned.
                handler(this, new MyTestFinishedEventArgs(Score));
            }
        }

        public XT02_026UI()
        {
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager firstBranch = null;
            StepPanelManager secondBranch = null;
            StepPanelManager thirdBranch = null;
            int count = startCanvas.Children.Count;
            for (int i = 0; i < count; i++)
            {
                StepPanel stepPanel = startCanvas.Children[i] as StepPanel;
                if (stepPanel == null)
                {
                    continue;
                }
                // Substring matching lets one panel belong to several branches, so a flag of "10,"
                // matches "0," as well as any "10," it is meant for.
                if (stepPanel.BranchFlag.Contains("0,"))
                {
                    if (firstBranch == null)
                    {
                        firstBranch = new StepPanelManager();
                    }
                    firstBranch.StepPanels.Add(stepPanel);
                }
                if (stepPanel.BranchFlag.Contains("1,"))
                {
                    if (secondBranch == null)
                    {
                        secondBranch = new StepPanelManager();
                    }
                    secondBranch.StepPanels.Add(stepPanel);
                }
                if (stepPanel.BranchFlag.Contains("2,"))
                {
                    if (thirdBranch == null)
                    {
                        thirdBranch = new StepPanelManager();
                    }
                    thirdBranch.StepPanels.Add(stepPanel);
                }
            }

            // A branch is only created when some panel matched it, and only then registered.
            // Missing branches shift the later ones forward in StepBranchs.
            if (firstBranch != null)
            {
                firstBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(firstBranch);
            }
            if (secondBranch != null)
            {
                secondBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(secondBranch);
            }
            if (thirdBranch != null)
            {
                thirdBranch.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(thirdBranch);
            }
        }

        private void branchManager_TestFinished(object sender, EventArgs e)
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

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, which comes after the constructor has registered all branches.
            branchManager.BranchInitialize();
        }

        public void Initialize()
        {
        }
    }
}
