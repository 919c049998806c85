/*
 * Builds a stepped exercise from the StepPanel children of startCanvas and reports its completion
 * as a scored event. The constructor sorts panels into up to three StepPanelManager branches by
 * their BranchFlag tokens, gives each branch the shared finalStepPanel, and registers the branches
 * with one StepBranchManager. Loaded then initializes the branches. The step handlers forward to
 * that manager, and its completion raises TestFinished carrying Score.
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
    /// XT02_035UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_035UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score = 0.0F;//实验的分数
        private DateTime time; 
        private bool _isTestMode=false;

        /// <summary>
        /// Reported as it stands when TestFinished fires; only this setter writes it here, so it
        /// stays 0 unless a caller sets it.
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
                // Every branch ends on this same panel, so the mode reaches all branches at once.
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


        public XT02_035UI()
        {
            InitializeComponent();
            
            branchManager = new StepBranchManager();

            // Turns the manager's plain EventArgs completion into a TestFinishedEventArgs carrying
            // the score, via OnTestFinished.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);//testfinished

            branchManager.HelpControl = helpControl;

            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            StepPanel sp = null;
            // Only StepPanel children are grouped; other elements are skipped. Panels join a
            // branch in child order.
            int childrencount = startCanvas.Children.Count;
            for (int i = 0; i < childrencount; ++i)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    // The three tests are independent substring matches, so a panel flagged "0,2,"
                    // goes into both manager1 and manager3; a null BranchFlag throws here.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        // Created lazily, so a branch exists only if some panel carries its token.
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

            // Branches are appended in token order, but only the non-null ones. If no panel has
            // "0,", the "1," branch sits at index 0 of StepBranchs.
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

        #region 触发步骤前的操作

        /// <summary>
        /// Passes the fixed index 0 to the manager, ignoring sender and e.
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
        /// Uses the NextStep overload that takes no branch index.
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
            // Unlike Next, calls NextStepAndDisplayPreviousPanel, and is public.
            branchManager.NextStepAndDisplayPreviousPanel();
        }


        #endregion


        /// <summary>
        /// Runs after the constructor has registered all branches. WPF may raise Loaded again when
        /// the control re-enters the tree, which repeats this call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Empty: setup happens in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
