/*
 * Creates a stepped exercise from the StepPanel controls on startCanvas and reports its end as a
 * scored event. The constructor splits panels into up to three StepPanelManager branches by
 * BranchFlag token, attaches the shared finalStepPanel to each, and registers them with one
 * StepBranchManager. Loaded initializes them. The step handlers then forward to the manager, whose
 * completion is re-raised as TestFinished with Score.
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
    public partial class XT02_038UI : UserControl, ICoursewareControl
    {
        private StepBranchManager branchManager;
        private float _score = 0.0F;//实验的分数
        private DateTime time; 
        private bool _isTestMode=false;

        /// <summary>
        /// Passed as is into TestFinished; only this setter changes it within the class, so it
        /// remains 0 unless a caller assigns it.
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
                // Every branch finishes on this shared panel, so the mode applies to all of them.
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


        public XT02_038UI()
        {
            InitializeComponent();
            
            branchManager = new StepBranchManager();


            // Completion from the manager reaches OnTestFinished, which adds the score to the
            // raised event.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);//testfinished

            branchManager.HelpControl = helpControl;

            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanelManager manager3 = null;
            StepPanel sp = null;
            int childrencount = startCanvas.Children.Count;
            // Anything that is not a StepPanel is skipped. Panels join branches in the order of
            // the canvas children.
            for (int i = 0; i < childrencount; ++i)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    // Separate substring checks let one panel sit in several branches; "0,2,"
                    // lands in manager1 and manager3. A null BranchFlag throws.
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        // A manager is made only on its first matching panel.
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

            // Unmade managers are left out, keeping token order among the rest. With no "0,"
            // panels, the "1," branch takes index 0.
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
        /// Gives the manager fixed index 0; sender and e are not read.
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
        /// Calls NextStep without a branch index.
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
            // Uses NextStepAndDisplayPreviousPanel rather than NextStep, and is public.
            branchManager.NextStepAndDisplayPreviousPanel();
        }



        /// <summary>
        /// Runs only after the constructor registered the branches. Loaded can recur when the
        /// control re-enters the tree, so this may run again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员

        /// <summary>
        /// Empty; setup lives in the constructor and Loaded.
        /// </summary>
        public void Initialize()
        {

        }

        #endregion
    }
}
