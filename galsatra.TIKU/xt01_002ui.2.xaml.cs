/*
 * Builds a step-by-step exercise from the StepPanel children of startCanvas. The constructor sorts
 * those panels into up to three StepPanelManager branches by their BranchFlag text, gives every
 * branch the same finalStepPanel, and registers them with one StepBranchManager. The Loaded
 * handler then calls BranchInitialize, the click handlers advance steps through that manager, and
 * its TestFinished is re-raised carrying Score.
 */
using System;
using System.Linq;
using System.AddIn;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Windows.Threading;

using renledor.AddInViews;

using renledor.Coursewares.Controls;

using renledor.Coursewares.Controls.StepPanels;




namespace galsatra.TIKU
{
	/// <summary>
	/// XT01_002UI.xaml 的交互逻辑
	/// </summary>
	public partial class XT01_002UI : UserControl , renledor.Coursewares.Controls.ICoursewareControl
    {
        #region Fields

       

        StepBranchManager branchManager;
        float _score;
        DateTime time;
        bool _isTestMode;

        #endregion

        #region ICoursewareControl 成员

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
                // Also pushes the mode to finalStepPanel, which exists once the constructor's
                // InitializeComponent has run.
                this.finalStepPanel.IsTestMode = value;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            if (TestFinished != null)
            {
                // Reports the stored Score as it stands; nothing here computes it.
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            }
        }
        #endregion

        public XT01_002UI()
        {
           
			// The InitializeComponent() call is required for Visual Studio design support.
			InitializeComponent();
            branchManager = new StepBranchManager();
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;
           

            // One manager per branch flag; each stays null unless some panel names that branch, so
            // empty branches are never registered.
            StepPanelManager manager0 = null;
            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;

            StepPanel step = null;
            // Panels go into each branch in the canvas's child order; children that are not
            // StepPanel are skipped.
            for (int i = 0, j = startCanvas.Children.Count; i < j; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    // BranchFlag is matched by substring, so one panel can join several branches:
                    // a flag of "1,2," puts it in manager1 and manager2. BranchFlag must not be
                    // null.
                    step = (StepPanel)startCanvas.Children[i];

                    //判断是加入哪个分支中
                    if (step.BranchFlag.Contains("0,"))
                    {
                        if (manager0 == null)
                        {
                            manager0 = new StepPanelManager();
                        }

                        manager0.StepPanels.Add(step);
                    }
                    if (step.BranchFlag.Contains("1,"))
                    {
                        if (manager1 == null)
                        {
                            manager1 = new StepPanelManager();
                        }

                        manager1.StepPanels.Add(step);
                    }

                    if (step.BranchFlag.Contains("2,"))
                    {
                        if (manager2 == null)
                        {
                            manager2 = new StepPanelManager();
                        }

                        manager2.StepPanels.Add(step);

                    }


                }
            }


            // Branches are added in the order 0, 1, 2 and only when non-empty, so if no panel
            // carries "0," the flag-1 branch comes first in StepBranchs.
            if (manager0 != null)
            {
                manager0.FinalStepPanel = this.finalStepPanel;
                branchManager.StepBranchs.Add(manager0);
            }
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
            
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }
        
        /// <summary>
        /// FirstNext and SecondNext pass branch numbers 0 and 1 to NextStep; Next uses the overload
        /// without one.
        /// </summary>
        void FirstNext(object sender, EventArgs e)
        {
            branchManager.NextStep(0);
        }

        void SecondNext(object sender, EventArgs e)
        {
            branchManager.NextStep(1);
        }

        void Next(object sender, EventArgs e)
        {
            this.branchManager.NextStep();
        }

        public void NextEx(object sender,EventArgs e)
        {
            this.branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs after the constructor has registered every branch, so all are present for
            // BranchInitialize.
            this.branchManager.BranchInitialize();
        }
        #region ICoursewareControl 成员

        /// <summary>
        /// Does nothing; setup happens in the constructor and on Loaded.
        /// </summary>
        public void Initialize()
        {
           
        }
        #endregion
	}
  
}
