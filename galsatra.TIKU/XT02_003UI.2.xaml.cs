/*
 * Runs one courseware exercise whose step panels on a canvas are grouped into up to three branches
 * and driven by a shared StepBranchManager. The constructor sorts each StepPanel child of
 * startCanvas into a branch by its BranchFlag text, gives every branch the same final panel and
 * registers the branches with the manager. The Loaded handler then calls BranchInitialize. When
 * the manager reports the test finished, the control raises its own TestFinished event carrying
 * Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.AddInViews;
using System.AddIn;
using renledor.AddInViews.DataContracts;
using renledor.Coursewares;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_003UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_003UI : UserControl, ICoursewareControl
    {

        StepBranchManager branchManager = null;
        /// <summary>
        /// Starts at 0 and changes only through the Score setter; this is the value reported when
        /// the test finishes.
        /// </summary>
        float _score = 0;

        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }
        DateTime time;
        bool _isTestMode = false;

        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                _isTestMode = value;
                // Only the final panel receives the test-mode flag; the branch step panels are not
                // touched here.
                finalStepPanel.IsTestMode = value;
            }
        }
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // Skipped when nothing has subscribed, because invoking a null event would throw.
            if (TestFinished != null)
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
        }

        public XT02_003UI()
        {
            // Must run first, since startCanvas, helpControl and finalStepPanel are created from
            // the XAML and read below.
            InitializeComponent();

            this.branchManager = new StepBranchManager();
            this.branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;

            StepPanelManager branch1 = null;
            StepPanelManager branch2 = null;
            StepPanelManager branch3 = null;
            StepPanel sp = null;
            int stepPanelCount = this.startCanvas.Children.Count;
            for (int i = 0; i < stepPanelCount; i++)
            {
                // Only direct children of startCanvas are scanned, and non-StepPanel elements are
                // skipped.
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)this.startCanvas.Children[i];
                    // Matching is by substring, so one panel can join several branches: a flag of
                    // "1,2," adds it to the second and third. Each branch keeps panels in canvas
                    // child order, and a null BranchFlag would throw here.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        if (branch1 == null)
                            branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (branch2 == null)
                            branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (branch3 == null)
                            branch3 = new StepPanelManager();
                        branch3.StepPanels.Add(sp);
                    }
                }
            }

            // Branches with no panels are left out, so list positions close up: if no flag
            // contains "0,", the second branch becomes the first entry in StepBranchs.
            if (branch1 != null)
            {
                branch1.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(branch1);
            }
            if (branch2 != null)
            {
                branch2.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(branch2);
            }
            if (branch3 != null)
            {
                branch3.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(branch3);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();  
        }

        #region 分支方法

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


        public void NextEx(object sender,EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }
        #endregion


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after the constructor has already filled StepBranchs.
            this.branchManager.BranchInitialize();
        }

        #region ICoursewareControl Members

        /// <summary>
        /// Left empty; all setup happens in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion
    }
}
