/*
 * A WPF user control that groups the StepPanel children of startCanvas into up to three branches
 * according to the substrings in each panel's BranchFlag, attaches one shared finalStepPanel to
 * each, and registers them with a StepBranchManager. Branches are built in the constructor; the
 * Loaded handler then initializes the manager. Step events are forwarded to the manager, and its
 * completion is relayed as this control's TestFinished with the Score value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;

namespace galsatra.TIKU
{
    /// <summary>
    /// XT03_005UI.xaml 的交互逻辑
    /// </summary>
    public partial class XT03_005UI : System.Windows.Controls.UserControl, ICoursewareControl
    {

        /// <summary>
        /// Holds the branches built in the constructor; all step handlers and the Loaded handler
        /// use this one instance.
        /// </summary>
        private StepBranchManager branchManager;

        /// <summary>
        /// Backing value for Score; the value present when the manager finishes is the one sent to
        /// TestFinished subscribers.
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
                    // Hidden keeps the help control's layout space reserved, so switching test
                    // mode does not move other elements.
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
            // Lock-free add: it combines the current snapshot with the new handler and swaps it in
            // with CompareExchange, looping whenever another thread replaced the field first, so
            // concurrent subscriptions are not lost.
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
            // Mirrors add with Delegate.Remove; an unknown handler leaves the list unchanged, and
            // removing the final handler sets the field to null.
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
        /// Sends this control and the present Score to subscribers; does nothing when none are
        /// attached.
        /// </summary>
        protected void OnTestFinished()
        {
            if (_testFinished != null)
                _testFinished(this, new MyTestFinishedEventArgs(Score));
        }

        public XT03_005UI()
        {
            // Must precede the code below, which relies on startCanvas, finalStepPanel and
            // helpControl being created by InitializeComponent.
            this.InitializeComponent();

            branchManager = new StepBranchManager();
            branchManager.TestFinished += branchManager_TestFinished;
            branchManager.HelpControl = this.helpControl;

            StepPanelManager branch1 = null;
            StepPanelManager branch2 = null;
            StepPanelManager branch3 = null;

            StepPanel panel = null;
            // Each test is a substring check, so a panel can belong to more than one branch:
            // "1,2," puts it in branch2 and branch3. BranchFlag must not be null, because Contains
            // is called on it; panels are added in canvas child order.
            for (int i = 0; i < startCanvas.Children.Count; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    panel = startCanvas.Children[i] as StepPanel;
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        // The branch is created lazily on its first matching panel, so an unused
                        // flag produces no branch at all.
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
                // Every branch gets the same finalStepPanel object, so a change to its IsTestMode
                // applies to all branches.
                branch1.FinalStepPanel = finalStepPanel;
                // Empty branches are skipped, so positions in StepBranchs may not match flag
                // digits: with no "0," panel, the "1," branch is first.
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
        /// Calls NextStep with 0; SecondNext passes 1 and Next calls the overload with no argument.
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
        /// Public, unlike the other step handlers, so callers outside the control can trigger it as
        /// well.
        /// </summary>
        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        /// <summary>
        /// The constructor has already filled StepBranchs by the time this runs, so
        /// BranchInitialize sees all branches.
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
