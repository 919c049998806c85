/*
 * Builds a courseware control that sorts the StepPanels on startCanvas into up to three branches
 * by their BranchFlag text and hands them to one StepBranchManager. The constructor fills the
 * branch list, and BranchInitialize runs on Loaded, so the branches exist before they are
 * initialised. The event handlers pass each request to advance to the branch manager. When the
 * manager reports completion, the control raises its own TestFinished event with the current
 * Score.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using renledor.Coursewares.Controls;
using renledor.AddInViews;
using renledor.Coursewares.Controls.StepPanels;
using System.AddIn;


namespace galsatra.TIKU
{
    /// <summary>
    /// Interaction logic for XT02_008UI.xaml
    /// </summary>
    public partial class XT02_008UI : UserControl, ICoursewareControl
    {
        StepBranchManager branchManager;
        private float _score;
        private DateTime time;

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

        private bool _isTestMode;

        public bool IsTestMode
        {
            get
            {
                return _isTestMode;


            }
            set
            {
                _isTestMode = value;
                // Copies the mode into finalStepPanel, which every branch shares as its last step,
                // so that panel's mode always matches the control's.
                finalStepPanel.IsTestMode = value;
            }
        }

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished()
        {
            // The null check lets the event be raised when there are no subscribers without
            // throwing.
            if (TestFinished != null)
            {
                TestFinished(this, new MyTestFinishedEventArgs(Score));
            }
        }

        public XT02_008UI()
        {
            InitializeComponent();

            branchManager = new StepBranchManager();
            // Relays the manager's completion through OnTestFinished, so subscribers get the Score
            // as it stands at that moment.
            branchManager.TestFinished += new EventHandler(branchManager_TestFinished);
            branchManager.HelpControl = helpControl;

            //遍历画布上的所有StepPanel，按照分支关系加入到StepPanelManager，最后加入到StepBranchManager
            StepPanelManager manager0 = null;
            StepPanelManager manager1 = null;
            StepPanelManager manager2 = null;
            StepPanel panel;
            // Children are scanned in canvas order, and each panel is appended to its branch in
            // that order.
            for (int i = 0, length = startCanvas.Children.Count; i < length; i++)
            {
                if (startCanvas.Children[i] is StepPanel)
                {
                    panel = (StepPanel)startCanvas.Children[i];
                    // A plain substring test. A panel flagged "0,2," joins both manager0 and
                    // manager2, so one step can belong to several branches. A flag of "0" without
                    // its comma joins none.
                    if (panel.BranchFlag.Contains("0,"))
                    {
                        // Each manager is created only when its first panel appears, so a branch
                        // with no panels is never added.
                        if (manager0==null)
                        {
                            manager0 = new StepPanelManager();
                        }
                        manager0.StepPanels.Add(panel);
                    }

                    if (panel.BranchFlag.Contains("1,"))
                    {
                        if (manager1 == null)
                        {
                            manager1 = new StepPanelManager();
                        }
                        manager1.StepPanels.Add(panel);
                    }

                    if (panel.BranchFlag.Contains("2,"))
                    {
                        if (manager2==null)
                        {
                            manager2 = new StepPanelManager();
                        }
                        manager2.StepPanels.Add(panel);
                    }
                }
            }
            // Branches are appended in 0, 1, 2 order. A missing branch moves the later ones down
            // one position in StepBranchs.
            if (manager0 != null)
            {
                // All branches end on the same finalStepPanel.
                manager0.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager0);
            }

            if (manager1 != null)
            {
                manager1.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager1);
            }
            if (manager2 != null)
            {
                manager2.FinalStepPanel = finalStepPanel;
                branchManager.StepBranchs.Add(manager2);
            }
        }

        void branchManager_TestFinished(object sender, EventArgs e)
        {
            OnTestFinished();
        }

        private void FirstNext(object sender, EventArgs e)
        {
            // FirstNext passes 0 and SecondNext passes 1 to NextStep, while Next uses the overload
            // that takes no argument.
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

        public void NextEx(object sender, EventArgs e)
        {
            branchManager.NextStepAndDisplayPreviousPanel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            branchManager.BranchInitialize();
        }

        public void Initialize()
        {

        }

    }
}
