/*
 * Builds a step-by-step courseware page from the StepPanels placed on startCanvas, sorting them
 * into up to three branches that one StepBranchManager then drives. The constructor groups the
 * panels, gives every branch the same finalStepPanel and registers the branches in a fixed order.
 * The Loaded handler later calls BranchInitialize on that filled list. The navigation handlers
 * forward to NextStep overloads, and the manager's completion event is re-raised as TestFinished
 * carrying Score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renledor.Coursewares.Controls.StepPanels;
using renledor.Coursewares.Controls;
using renledor.AddInViews;

 
namespace galsatra.TIKU
{
	/// <summary>
	/// Interaction logic for XT02_027UI.xaml
	/// </summary>
	public partial class XT02_027UI : UserControl, ICoursewareControl
	{
		#region 属性
		/// <summary>
		/// Holds the branch list built in the constructor; every navigation handler and the Loaded
		/// handler work through this one instance.
		/// </summary>
		StepBranchManager branchManager;
		

		#region 课件分数
		private float _score=0;
		public float Score
		{
			get { return _score; }
			set { _score = value; }
		}
		#endregion 

		#region 课件开始时间
		DateTime time;
		#endregion 课件开始时间
		
		#region 是否测试模式
		private bool _isTestMode;
		public bool IsTestMode
		{
			get { return _isTestMode; }
			set 
			{ 
				_isTestMode = value;
				// Every branch points at this same final panel, so one assignment here reaches all
				// branches.
				finalStepPanel.IsTestMode = value;
			}
		}
		#endregion 是否测试模式
		#endregion 属性

		/// <summary>
		/// 学习测试完成事件
		/// </summary>
		public event EventHandler<TestFinishedEventArgs> TestFinished;

		/// <summary>
		/// Called only from branchManager_TestFinished; the event args carry whatever Score holds
		/// at that moment, which starts at 0.
		/// </summary>
		protected void OnTestFinished()
		{
			if (TestFinished != null)
				TestFinished(this, new MyTestFinishedEventArgs(Score));
		}

		public XT02_027UI()
		{
            InitializeComponent();

            branchManager = new StepBranchManager();
            // Subscribed before any branch is built, so completion reported by the manager for any
            // branch is relayed through OnTestFinished.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            StepPanelManager branch1 = null;
            StepPanelManager branch2 = null;
            StepPanelManager branch3 = null;

            StepPanel stepPanel = null;
            // Panels are visited in canvas child order, which becomes their order inside each
            // branch; children that are not StepPanels are skipped.
            for (int i = 0, length = startCanvas.Children.Count; i < length; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    stepPanel = (StepPanel)startCanvas.Children[i];
                    
                    // Matching is by substring, so one panel can join several branches: a
                    // BranchFlag of "0,2," puts it in both branch1 and branch3.
                    if (stepPanel.BranchFlag.Contains("0,"))
                    {
                        if (branch1 == null)
                            branch1 = new StepPanelManager();
                        branch1.StepPanels.Add(stepPanel);
                    }

                    if (stepPanel.BranchFlag.Contains("1,"))
                    {
                        if (branch2 == null)
                            branch2 = new StepPanelManager();
                        branch2.StepPanels.Add(stepPanel);
                    }

                    if (stepPanel.BranchFlag.Contains("2,"))
                    {
                        if (branch3 == null)
                            branch3 = new StepPanelManager();
                        branch3.StepPanels.Add(stepPanel);
                    }
                }
            }

            // Only branches that received panels are added, so positions in StepBranchs shift: if
            // no flag contains "0,", branch2 becomes the first entry.
            if (branch1 != null)
            {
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
			OnTestFinished();
		}

		void FirstNext(object sender, EventArgs e)
		{
			// Passes a fixed 0 while SecondNext passes 1; the StepBranchs order those numbers
			// index into is set by the constructor.
			branchManager.NextStep(0);
		}

		void SecondNext(object sender, EventArgs e)
		{
			branchManager.NextStep(1);
		}

		void Next(object sender, EventArgs e)
		{
			branchManager.NextStep();
		}

		public void NextEx(object sender, EventArgs e)
		{
			branchManager.NextStepAndDisplayPreviousPanel();
		}
		

		void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs after the constructor has filled StepBranchs, so the manager sees every branch
			// when it initializes.
			branchManager.BranchInitialize();
		}

		public void Initialize()
		{
		}
	}
}
