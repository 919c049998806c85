/*
 * Places each StepPanel child of startCanvas into one or more of three StepPanelManager branches,
 * chosen by substrings of its BranchFlag, and hands the non-empty branches to a StepBranchManager.
 * After Loaded initializes the manager, the FirstNext, SecondNext, Next and NextEx handlers
 * delegate navigation to it. The manager's finish signal becomes this control's TestFinished event
 * with Score attached. finalStepPanel is shared by all branches and follows IsTestMode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls.StepPanels;
using System.AddIn;
using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor;

namespace galsatra.TIKU
{
    /*
     * 注意：在这里可以实现你的课件逻辑
     * 大体结构是：
     * -Initialize():初始化
     * -NextEx()：步骤的导航切换
     */
    public partial class XT02_015UI : UserControl, ICoursewareControl
    {
        //提供BranchManager管理各题分支
        private StepBranchManager branchManager;

        //专用于实时记录课件精确得分
        private float _score;

        /// <summary>
        /// 实时记录课件精确得分
        /// 注意：最终得分(整数)一般使用 renledor.Coursewares.Controls.MyTestFinishedEventArgs(Score).Score，
        /// 因为系统不建议传入带有小数的分值
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        //专用于计时
        private DateTime time;

        private bool _isTestMode;
        /// <summary>
        /// 是否在练习模式
        /// </summary>
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                // Storing the field and then setting finalStepPanel keeps both in step. Because
                // that panel is shared by every branch, the mode reaches all of them.
                _isTestMode = value;
                //您可以使用如下语句给您的课件设置练习模式和考试模式
                finalStepPanel.IsTestMode = value;
            }
        }

        /// <summary>
        /// 事件：课件已经提交成绩，一般用于指示外部容器该动作
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;
        protected void OnTestFinished()
        {
            // Without a handler the score goes nowhere; with one, the current float Score is
            // wrapped in MyTestFinishedEventArgs.
            if (TestFinished != null)
            {
                //因为系统不建议传入带有小数的分值，所以使用自己的消息通知
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            }
        }


        /// <summary>
        /// 初始化所有变量
        /// </summary>
        public XT02_015UI()
        {
            // startCanvas, helpControl and finalStepPanel are only available after this call, so
            // it must precede the branch setup.
            InitializeComponent();

            //初始化分支管理器
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            //根据设置的属性，将startcanvas的Children中需要处理的题添加到相应的分支，并加入branchManager
            StepPanelManager branch1 = null, branch2 = null, branch3 = null;
            StepPanel sp = null;
            for (int i = 0, c = startCanvas.Children.Count; i < c; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    sp = (StepPanel)startCanvas.Children[i];
                    //分支0
                    if (sp.BranchFlag.Contains("0,"))
                    {
                        // Each manager exists only once a panel matches its digit, and unmatched
                        // branches remain null. A panel flagged "0,1," is added to both branch1
                        // and branch2. Because the check is a substring match, "10," counts for
                        // "0,", while "2" with no trailing comma counts for none.
                        if (branch1 == null) branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(sp);
                    }
                    //分支1
                    if (sp.BranchFlag.Contains("1,"))
                    {
                        if (branch2 == null) branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(sp);
                    }
                    //分支2
                    if (sp.BranchFlag.Contains("2,"))
                    {
                        if (branch3 == null) branch3 = new StepPanelManager();
                        branch3.StepPanels.Add(sp);
                    }
                }
            }

            //配置反馈分支管理器
            if (branch1 != null)
            {
                // Non-null branches are appended in the order 0, 1, 2. A missing branch1 shifts
                // branch2 to the first slot of StepBranchs, so indexes there can differ from the
                // flag digits.
                branch1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch1);
            }
            if (branch2 != null)
            {
                branch2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch2);
            }
            if (branch3 != null)
            {
                branch3.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(branch3);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            //课件完成，返回课件的测试成绩
            OnTestFinished();
        }


        //处理分支
        private void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }

        private void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        //处理下题，全部处理完最后一题时调用branchManager的NextStep()来显示结果面板
        private void Next(object sender, EventArgs e)
        {
            branchManager.NextStep();
        }


        //步骤导航
        public void NextEx(object sender, EventArgs e)
        {
            //继续课件，从下一题继续，并显示处理前的面板
            //另外，因为branchManager管理了各题的顺序，所以直接调用NextStepAndDisplayPreviousPanel()更方便
            branchManager.NextStepAndDisplayPreviousPanel();
        }


        //初始化分支管理器，如果需要可添加其它初始化代码
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs after the constructor, so the manager is initialized with its full branch
            // list.
            branchManager.BranchInitialize();
        }

        /// <summary>
        /// 初始时一些类变量的设置，这些变量在此课件的生命周期(运行在内存中的时间)内不会再改变
        /// </summary>
        public void Initialize()
        {
        }
    }
}
