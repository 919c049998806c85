/*
 * Turns the StepPanel children of startCanvas into branches of a stepped exercise and relays
 * completion as a scored event. The constructor groups panels into up to three StepPanelManager
 * branches by the tokens in BranchFlag, points each at the shared finalStepPanel, and adds them to
 * a single StepBranchManager. Branch initialization waits for Loaded. Step handlers then drive the
 * manager, whose completion raises TestFinished with Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls.StepPanels;
using renledor.Coursewares.Controls;
using renledor.AddInViews;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_036UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_036UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score = 0.0F;//实验的分数
        private DateTime time; 
        private bool _isTestMode=false;

        /// <summary>
        /// Carried unchanged into TestFinished; nothing else in this class assigns it, so it is 0
        /// unless set from outside.
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        /// <summary>
        /// 是否是测试状态。
        /// </summary>
        public bool IsTestMode
        {
            get
            {
                return _isTestMode;
            }
            set
            {
                _isTestMode = value;
                // All branches share this final panel, so one assignment sets the mode for every
                // branch.
                finalStepPanel.IsTestMode = value;
            }
        }

        /// <summary>
        /// 测试完成后发生。
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;

        /// <summary>
        /// 引发 TestFinished 事件。
        /// </summary>
        protected void OnTestFinished()
        {
            if (TestFinished != null)
            {
                TestFinished(this, new MyTestFinishedEventArgs(this.Score)); 
            }        
        }


        public XT02_036UI()
        {
            InitializeComponent();
            
            branchManager = new StepBranchManager();

            // Routes the manager's untyped completion through OnTestFinished, which attaches the
            // score.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);//testfinished

            branchManager.HelpControl = helpControl;

            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            StepPanel sp = null;
            // Non-StepPanel children are ignored. Each branch receives its panels in the order
            // they appear on startCanvas.
            int childrencount = startCanvas.Children.Count;
            for (int i = 0; i < childrencount; ++i)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    // The flag checks are independent substring tests, so "0,1," places a panel in
                    // manager1 and manager2 alike; a null BranchFlag throws.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        // Built on first match, so a branch with no flagged panels is never
                        // created.
                        if (manager1 == null)
                        {
                            manager1 = new StepPanelManager();
                        }
                        manager1.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (manager2 == null)
                        {
                            manager2 = new StepPanelManager();
                        }
                        manager2.StepPanels.Add(sp);
                    }
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (manager3 == null)
                        {
                            manager3 = new StepPanelManager();
                        }
                        manager3.StepPanels.Add(sp);
                    }
                }
            }

            // Null managers are skipped, so StepBranchs holds only existing branches in token
            // order. Without any "0," panel, the "1," branch becomes index 0.
            if (manager1 != null)
            {
                manager1.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(manager1);
            }
            if (manager2 != null)
            {
                manager2.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(manager2);
            }
            if (manager3 != null)
            {
                manager3.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(manager3);
            }
        }

        private void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        /// <summary>
        /// Hands the constant index 0 to the manager; sender and e are unused.
        /// </summary>
        private void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }

        private void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        /// <summary>
        /// Calls NextStep with no branch index.
        /// </summary>
        private void Next(object sender, EventArgs e)
        {
           branchManager.NextStep();
        }


        /// <summary>
        /// Next
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            // Advances via NextStepAndDisplayPreviousPanel instead of NextStep, and is public
            // unlike the other handlers.
            branchManager.NextStepAndDisplayPreviousPanel();
        }


        /// <summary>
        /// Must follow the constructor's branch registration. Loaded can fire again when the
        /// control re-enters the visual tree, repeating initialization.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Does nothing; the constructor and Loaded handler do all setup.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
