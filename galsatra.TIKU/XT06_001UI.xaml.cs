/*
 * Turns the StepPanel children of startCanvas into up to three step branches, chosen by the text
 * of each panel's BranchFlag. The branches go to a StepBranchManager, together with the help
 * control and one shared final panel. The constructor builds the branches, the Loaded handler
 * starts them, and the navigation handlers pass each request on to the manager, some with a fixed
 * branch value. When the manager signals the end, the control raises its own TestFinished event
 * with the current Score. IsTestMode sets the final panel's mode and hides or shows the help
 * control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;


namespace galsatra.TIKU
{
    public partial class XT06_001UI : UserControl,ICoursewareControl
    {
        private StepBranchManager branchManager;  
       
        public XT06_001UI()
        {
            // Must run first: it creates the named elements startCanvas, helpControl and
            // finalStepPanel that the rest of the constructor reads.
            InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;
            StepPanelManager firstManager = null, secondManager = null, thirdManager = null;
            StepPanel panel = null;
            for (int i = 0; i < this.startCanvas.Children.Count; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    panel = (StepPanel)this.startCanvas.Children[i];
                    // The three checks are independent, so a panel whose flag holds "0,2," joins
                    // both the first and the third branch. A manager is created only when its
                    // first panel turns up, and panels keep their child order.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        if (firstManager == null) firstManager = new StepPanelManager();
                        firstManager.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (secondManager == null) secondManager = new StepPanelManager();
                        secondManager.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (thirdManager == null) thirdManager = new StepPanelManager();
                        thirdManager.StepPanels.Add(panel);
                    }

                }

            }
            // Managers are appended in the order first, second, third and skipped when null, so
            // list positions shift: if no panel carries "0,", the "1," branch ends up at index 0
            // of StepBranchs.
            if (firstManager != null)
            {
                //最后显示的评分面板
                firstManager.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(firstManager);
            }
            if (secondManager != null)
            {
                secondManager.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(secondManager);
            }
            if (thirdManager != null)
            {
                thirdManager.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(thirdManager);
            }
        }
        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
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
   
        #region ICoursewareControl 成员
        private float _score = 0.0f;
        private DateTime time;
        /// <summary>
        /// 考试得分
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }
        private bool _isTestMode;
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                _isTestMode = value;
                this.finalStepPanel.IsTestMode = value;

                if (_isTestMode)
                {
                    this.helpControl.Visibility = Visibility.Collapsed;

                }
                else
                {
                    this.helpControl.Visibility = Visibility.Visible;
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs after the constructor has filled StepBranchs, so initialisation sees every
            // branch.
            this.branchManager.BranchInitialize();
        }
        public void Initialize()
        {
           
        }
        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// 事件触发事件
        /// </summary>
        protected void OnTestFinished()
        {
            // Skips raising when nobody subscribed; Score is read only now, so its value at finish
            // time is what gets reported.
            if (TestFinished != null)
                (this.TestFinished)(this, new MyTestFinishedEventArgs(Score));
        }
        #endregion
    }
}
