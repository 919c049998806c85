/*
 * Exposes one lesson as a System.AddIn courseware. Initialize builds a fresh UI control, hooks its
 * TestFinished to this class's event, and sets score and mode before initializing it.
 * GetCourseware returns that control and must follow Initialize.
 */
using System;
using System.AddIn;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using renledor.AddInViews;
using renledor.Coursewares.Controls.StepPanels;
using renledor.Coursewares.Controls;
using System.Windows.Threading;
namespace renledor.Coursewares
{
    [AddIn("CW07_001")]
    public class CW07_001 : ICourseware
    {
        CW07_001UI _cwUI;

        #region ICourseware 成员

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        public CW07_001()
        {
        }

        protected void OnTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (this.TestFinished != null)
            {
                this.TestFinished(sender, e);
            }
        }

        public void Initialize(float score, bool isTestMode)
        {
            if (_cwUI != null)
            {
                // Unhooking the old control stops it from raising this event after it has been
                // replaced.
                _cwUI.TestFinished -= OnTestFinished;
            }
            _cwUI = null;
            _cwUI = new CW07_001UI();
            _cwUI.TestFinished += OnTestFinished;
            _cwUI.Score = score;
            _cwUI.IsTestMode = isTestMode;
            _cwUI.Initialize();
        }

        public FrameworkElement GetCourseware()
        {
            return _cwUI;
        }

        public void Unload()
        {
            // Stops the calling thread's dispatcher before the host shuts the add-in's controller.
            Dispatcher.CurrentDispatcher.InvokeShutdown();
        }

        #endregion
    }
}
