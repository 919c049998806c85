using System;
using System.Collections.Generic;
using System.Windows;

namespace renledor.Coursewares.Controls.StepPanels
{
    /// <summary>
    /// Walks the learner through the step panels of a lesson. A lesson may have several branches;
    /// every step shows one panel of the current branch, and after the last one the branch's
    /// final panel closes the lesson.
    /// </summary>
    public class StepBranchManager
    {
        private readonly List<StepPanelManager> _stepBranchs = new List<StepPanelManager>();
        private HelpControl _helpControl;
        private int _branch;
        private StepPanel _current;

        public event EventHandler TestFinished;

        public List<StepPanelManager> StepBranchs
        {
            get { return _stepBranchs; }
        }

        /// <summary>
        /// Its help button shows the tips of the panel now shown; its redo button starts over.
        /// </summary>
        public HelpControl HelpControl
        {
            get { return _helpControl; }
            set
            {
                _helpControl = value;
                _helpControl.HelpButtonClicked += delegate
                {
                    if (_current != null)
                        SetTipsVisibility(_current, Visibility.Visible);
                };
                _helpControl.ReDoButtonClicked += delegate { BranchInitialize(); };
            }
        }

        /// <summary>
        /// Starts over: every step panel and its tips hidden, the first panel of the first branch shown.
        /// </summary>
        public void BranchInitialize()
        {
            foreach (StepPanelManager branch in _stepBranchs)
            {
                foreach (StepPanel panel in branch.StepPanels)
                {
                    panel.Visibility = Visibility.Collapsed;
                    SetTipsVisibility(panel, Visibility.Collapsed);
                }
                branch.FinalStepPanel.Hide();
            }
            _branch = 0;
            _current = null;
            if (_stepBranchs.Count > 0 && _stepBranchs[0].StepPanels.Count > 0)
            {
                _current = _stepBranchs[0].StepPanels[0];
                _current.Visibility = Visibility.Visible;
            }
        }

        private static void SetTipsVisibility(StepPanel panel, Visibility visibility)
        {
            foreach (UIElement child in panel.Children)
                if (child is TipsControl)
                    child.Visibility = visibility;
        }

        public void NextStep()
        {
            Step(_branch, false);
        }

        /// <summary>
        /// Continues along StepBranchs[branch] (the list position) from the panel now shown.
        /// </summary>
        public void NextStep(int branch)
        {
            Step(branch, false);
        }

        /// <summary>
        /// Like NextStep, but the panel now shown stays visible under the next one.
        /// </summary>
        public void NextStepAndDisplayPreviousPanel()
        {
            Step(_branch, true);
        }

        private void Step(int branch, bool keepPrevious)
        {
            StepPanelManager manager = _stepBranchs[branch];
            int next = manager.StepPanels.IndexOf(_current) + 1;
            if (_current != null && !keepPrevious)
                _current.Visibility = Visibility.Collapsed;
            _branch = branch;
            if (next < manager.StepPanels.Count)
            {
                _current = manager.StepPanels[next];
                _current.Visibility = Visibility.Visible;
            }
            else
            {
                // Subscribed once however many branches share this final panel.
                manager.FinalStepPanel.StepFinished -= FinalStepPanel_StepFinished;
                manager.FinalStepPanel.StepFinished += FinalStepPanel_StepFinished;
                manager.FinalStepPanel.Initialize();
            }
        }

        private void FinalStepPanel_StepFinished(object sender, EventArgs e)
        {
            if (TestFinished != null)
                TestFinished(this, EventArgs.Empty);
        }
    }
}
