/*
 * Acts as the add-in entry point: it builds a fresh CW09_007UI control, hands it the host's score
 * and test mode, and relays the control's TestFinished event to the host through its own event.
 * The host must call Initialize before GetCourseware, because GetCourseware returns null until a
 * control exists.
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
    [AddIn("Windows XP手把手版01章001节")]
    public class CW09_007 : ICourseware
    {
        CW09_007UI _cwUI;

        #region ICourseware 成员

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        public CW09_007()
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
            // Detaching the old control's handler first keeps a discarded control from still
            // raising TestFinished on this object after a repeated Initialize call.
            if (_cwUI != null)
            {
                _cwUI.TestFinished -= OnTestFinished;
            }
            _cwUI = null;
            _cwUI = new CW09_007UI();
            _cwUI.TestFinished += OnTestFinished;
            _cwUI.Score = score;
            _cwUI.IsTestMode = isTestMode;
            // Score and IsTestMode are set before the control's Initialize runs, so that method
            // sees the host's values.
            _cwUI.Initialize();
        }

        public FrameworkElement GetCourseware()
        {
            return _cwUI;
        }

        public void Unload()
        {
            // This shuts down the dispatcher of whichever thread calls Unload.
            Dispatcher.CurrentDispatcher.InvokeShutdown();
        }

        #endregion
    }
}
