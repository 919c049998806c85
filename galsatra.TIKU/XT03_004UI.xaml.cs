/*
 * A WPF user control that sorts the StepPanel children of startCanvas into up to three step
 * branches by the text of each panel's BranchFlag, gives every branch the same finalStepPanel, and
 * registers them with one StepBranchManager. The constructor builds the branches, and the Loaded
 * handler then calls BranchInitialize on the manager. Navigation handlers forward to the manager,
 * and its completion is re-raised as this control's TestFinished carrying Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;
using System.Collections.Generic;
using System.Windows.Automation;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT03_004UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT03_004UI : System.Windows.Controls.UserControl, ICoursewareControl
    {

        /// <summary>
        /// The single manager that the constructor fills and that every navigation handler and the
        /// Loaded handler act on.
        /// </summary>
        StepBranchManager branchManager;

        /// <summary>
        /// Backing value for Score; whatever it holds when the manager reports completion is what
        /// TestFinished subscribers receive.
        /// </summary>
        private float _score;

        /// <summary>
        /// 分数
        /// </summary>
        public float Score
        {
            get { return _score; }
            set { _score = value; }
        }

        private DateTime time;

        /// <summary>
        /// 是否进入测试模式
        /// </summary>
        private bool _isTestMode;

        /// <summary>
        /// 对IsTestMode进行赋值要求逻辑必须如下：
        /// 第一步，对IsTestMode进行赋值
        /// 第二步根据IsTestMode的值进行如下设置：（1）对FinalStepPannel的IsTestMode的值进行赋值
        ///（2）如果IsTestMode的值为true则将科目帮助隐藏，否则将科目帮助显示
        /// </summary>
        public bool IsTestMode
        {
            get { return _isTestMode; }
            set
            {
                _isTestMode = value;
                finalStepPanel.IsTestMode = value;
                if (_isTestMode)
                {
                    // Hidden, unlike Collapsed, keeps helpControl's layout space, so toggling test
                    // mode does not shift the rest of the layout.
                    helpControl.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    helpControl.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private EventHandler<renledor.AddInViews.TestFinishedEventArgs> _testFinished;

        public event EventHandler<renledor.AddInViews.TestFinishedEventArgs> TestFinished
        {
            // Adds a handler without a lock: it combines a snapshot with the new handler and
            // publishes it with CompareExchange, retrying if another thread changed the field in
            // between, so no concurrent add or remove is lost.
            add
            {
                EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler1;
                EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler2 = _testFinished;
                do
                {
                    test_finished_handler1 = test_finished_handler2;
                    EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler3 = (EventHandler<renledor.AddInViews.TestFinishedEventArgs>)System.Delegate.Combine(test_finished_handler1, value);
                    test_finished_handler2 = System.Threading.Interlocked.CompareExchange<EventHandler<renledor.AddInViews.TestFinishedEventArgs>>(ref _testFinished, test_finished_handler3, test_finished_handler1);
                } while ((object)test_finished_handler2 != (object)test_finished_handler1);
            }
            // Same retry loop using Delegate.Remove; removing a handler that is not subscribed
            // leaves the list unchanged, and removing the last one leaves the field null.
            remove
            {
                EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler1;
                EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler2 = _testFinished;
                do
                {
                    test_finished_handler1 = test_finished_handler2;
                    EventHandler<renledor.AddInViews.TestFinishedEventArgs> test_finished_handler3 = (EventHandler<renledor.AddInViews.TestFinishedEventArgs>)System.Delegate.Remove(test_finished_handler1, value);
                    test_finished_handler2 = System.Threading.Interlocked.CompareExchange<EventHandler<renledor.AddInViews.TestFinishedEventArgs>>(ref _testFinished, test_finished_handler3, test_finished_handler1);
                } while ((object)test_finished_handler2 != (object)test_finished_handler1);
            }
        }

        /// <summary>
        /// Raises TestFinished with this control as sender and the current Score; with no
        /// subscribers nothing happens.
        /// </summary>
        protected void OnTestFinished()
        {
            if (_testFinished != null)
                _testFinished(this, new MyTestFinishedEventArgs(Score));
        }

        public XT03_004UI()
        {
            // Must come first, because startCanvas, finalStepPanel and helpControl used below are
            // set up by InitializeComponent.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += branchManager_TestFinished;
            branchManager.HelpControl = this.helpControl;

            StepPanelManager branch1 = null;
            StepPanelManager branch2 = null;
            StepPanelManager branch3 = null;

            StepPanel panel = null;
            // Matching is by substring, so one panel can join several branches: a BranchFlag of
            // "0,2," adds it to branch1 and branch3. Every StepPanel needs a non-null BranchFlag,
            // since Contains is called on it, and panels enter each branch in canvas child order.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    panel = startCanvas.Children[i] as StepPanel;
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        // A branch is created only when its first matching panel appears, so a
                        // flag no panel carries yields no branch.
                        if (branch1 == null)
                            branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (branch2 == null)
                            branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(panel);
                    }
                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (branch3 == null)
                            branch3 = new StepPanelManager();
                        branch3.StepPanels.Add(panel);
                    }
                }
            }
            // 分支判断之后添加公共的最终环节，共享同一环节
            if (branch1 != null)
            {
                // All branches share one finalStepPanel object, so the IsTestMode setter reaches
                // the final panel of every branch.
                branch1.FinalStepPanel = finalStepPanel;
                // Only non-null branches are added, in the order 0, 1, 2; if no panel carries
                // "0,", the "1," branch ends up first in StepBranchs.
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
            OnTestFinished();
        }

        /// <summary>
        /// Calls NextStep with 0; SecondNext differs only by passing 1, and Next uses the overload
        /// without an argument.
        /// </summary>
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

        /// <summary>
        /// Unlike the other step handlers this one is public, so code outside the control can also
        /// call it.
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// Runs after the constructor has filled StepBranchs, so BranchInitialize sees every
        /// branch.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        public void Initialize()
        {
        }
    }
}
