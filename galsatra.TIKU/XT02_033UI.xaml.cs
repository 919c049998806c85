/*
 * Turns the StepPanel children of startCanvas into a branching question hosted as a WPF add-in
 * control. In the constructor, each panel's BranchFlag is tested for three markers, and the panel
 * is added to the matching StepPanelManager. Every branch gets finalStepPanel as its end panel and
 * is registered with a single StepBranchManager. The branches are initialized on Loaded, and the
 * Next-style handlers move forward through the manager. When the manager finishes, TestFinished is
 * raised with the control's Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.AddIn;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using System.Windows.Media.Effects;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT02_033UI.xaml 的交互逻辑
    /// </summary>
	[AddIn("tiku302331ui", Version = "1.0.0.0")]
    public partial class XT02_033UI : UserControl, ICoursewareControl
    {
        /// <summary>
        /// Holds the registered branches. Every step, the initialization and the completion
        /// callback go through this object.
        /// </summary>
        private StepBranchManager branchManager;

        #region ICoursewareControl 成员

        private float _score;//得分值
        private DateTime time;//创建时间
        private bool _isTestMode;

        public float Score
        {
            get
            {
                return _score;
            }
            set
            {
                _score = value;
            }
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
                // Because all branches share finalStepPanel, setting its mode here covers every
                // possible ending.
                this.finalStepPanel.IsTestMode = value;
            }
        }


        /// <summary>
        /// 试题自己的测试完成事件,每个试题需要定义自己测试完成时相应的事件
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;
        /// <summary>
		/// 测试完成时的处理事件
		/// </summary>
        protected void OnTestFinished()
        {
            if (this.TestFinished != null)
            {
                // The current Score is captured into the args at raise time; when no listener
                // exists, the call is skipped.
                this.TestFinished(this, new MyTestFinishedEventArgs(this.Score));
            }
        }

        #endregion

        public XT02_033UI()
        {
            // startCanvas, helpControl and finalStepPanel are created by this call, so it must run
            // before the branch setup.
            InitializeComponent();

            this.branchManager = new StepBranchManager();
            // Completion from the manager is re-raised as this control's own event via
            // OnTestFinished.
            this.branchManager.TestFinished += new EventHandler(StepPanelManager_TestFinished);
            this.branchManager.HelpControl = this.helpControl;


            StepPanelManager sp1 = null;

            StepPanelManager sp2 = null;

            StepPanelManager sp3 = null;

            StepPanel temp = null;
            // Markers are tested separately, so one panel can sit in several branches. "0,1," adds
            // it to sp1 and sp2, while a panel matching no marker is never added.
            for (int i = 0, length = this.startCanvas.Children.Count; i < length; i++)
            {
                if (this.startCanvas.Children[i] is StepPanel)
                {
                    temp = (StepPanel)this.startCanvas.Children[i];//创建StepPanelManager并添加到StepPanelManager集合中
                    //若当前控件的标志添加到第一分支中
                    if (temp.BranchFlag.Contains("0,"))
                    {
                        if (sp1 == null)
                        {
                            sp1 = new StepPanelManager();
                        }
                        sp1.StepPanels.Add(temp);
                    }
                    //若当前控件的标志添加到第二分支中
                    if (temp.BranchFlag.Contains("1,"))
                    {
                        if (sp2 == null)
                        {
                            sp2 = new StepPanelManager();
                        }
                        sp2.StepPanels.Add(temp);
                    }
                    //若当前控件的标志添加到第三分支中
                    if (temp.BranchFlag.Contains("2,"))
                    {
                        if (sp3 == null)
                        {
                            sp3 = new StepPanelManager();
                        }
                        sp3.StepPanels.Add(temp);
                    }
                }
            }


            // Only non-empty branches are registered, in sp1, sp2, sp3 order. If no panel matches
            // "0,", sp2 ends up first in StepBranchs.
            if (sp1 != null)
            {
                //添加一个最终的MessagePanel,用来显示最终得分
                sp1.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(sp1);
            }

            if (sp2 != null)
            {
                //添加一个最终的MessagePanel,用来显示最终得分
                sp2.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(sp2);
            }
            if (sp3 != null)
            {
                //添加一个最终的MessagePanel,用来显示最终得分
                sp3.FinalStepPanel = this.finalStepPanel;
                this.branchManager.StepBranchs.Add(sp3);
            }
        }

        void StepPanelManager_TestFinished(object sender, EventArgs e)
        {
            this.OnTestFinished();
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
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred until Loaded, so the constructor has already filled StepBranchs before
            // initialization runs.
            this.branchManager.BranchInitialize();
        }

        #region ICoursewareControl 成员


        public void Initialize()
        {

        }

        #endregion
    }
}
