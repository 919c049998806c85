/*
 * Assembles a stepped exercise out of the StepPanel elements on startCanvas and raises a scored
 * completion event. During construction each panel is filed into up to three StepPanelManager
 * branches according to its BranchFlag tokens. Every branch ends on the same finalStepPanel, and
 * all are held by one StepBranchManager. Loaded triggers branch initialization, the handlers
 * advance steps through the manager, and its completion surfaces as TestFinished with Score.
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
    /// XT02_037UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT02_037UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score = 0.0F;//实验的分数
        private DateTime time; 
        private bool _isTestMode=false;

        /// <summary>
        /// Sent in TestFinished exactly as stored; this class writes it only through this setter,
        /// so it defaults to 0.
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
                // The final panel is common to every branch, so setting it here applies the mode
                // across all branches.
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


        public XT02_037UI()
        {
            InitializeComponent();
            
            branchManager = new StepBranchManager();

            // Connects manager completion to OnTestFinished, where the score is attached to the
            // outgoing event.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);//testfinished

            branchManager.HelpControl = helpControl;

            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            StepPanel sp = null;
            // Children other than StepPanel are passed over. Panels are added to branches in
            // canvas child order.
            int childrencount = startCanvas.Children.Count;
            for (int i = 0; i < childrencount; ++i)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    // Each token is tested separately by substring, so a panel flagged "1,2," is
                    // added to manager2 and manager3 both; a null BranchFlag throws.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        // Lazy creation means a branch appears only when a panel carries its
                        // token.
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

            // Only created managers are appended, in order 0, 1, 2. A missing "0," branch moves
            // the "1," branch to index 0 of StepBranchs.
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
        /// Sends the fixed index 0 to the manager without reading sender or e.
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
        /// Calls the parameterless NextStep overload.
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
            // Unlike Next, calls NextStepAndDisplayPreviousPanel; it is the only public step
            // handler.
            branchManager.NextStepAndDisplayPreviousPanel();
        }


        #endregion


        /// <summary>
        /// Depends on branches already registered by the constructor. WPF may raise Loaded more
        /// than once if the control is re-added to the tree, which reruns this.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Empty; all setup is in the constructor and the Loaded handler.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
