/*
 * Wraps an XT02_010UI control as a courseware add-in. Initialize builds a fresh control,
 * GetCourseware hands it to the host, and the control's TestFinished event is relayed outward,
 * with sender and arguments unchanged, through this class's own TestFinished event.
 */
using System;
using System.AddIn;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Windows.Threading;


using renledor.AddInViews;
using renledor.Coursewares.Controls;
using renledor.Coursewares.Controls.StepPanels;


namespace galsatra.TIKU
{
    [AddIn("设置部门档案")]
    public class XT02_010 : ICourseware
    {
        #region Fields

        XT02_010UI _cwUI;

        #endregion

        #region ICourseware 成员


        public event EventHandler<TestFinishedEventArgs> TestFinished;

        protected void OnTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (TestFinished != null)
            {
                TestFinished(sender, e);
            }
        }

        public void Initialize(float score, bool isTestMode)
        {
            if (_cwUI != null)
            {
                // Detaching first stops a replaced control from still raising TestFinished through
                // this wrapper.
                _cwUI.TestFinished -= OnTestFinished;
            }

            _cwUI = null;

            _cwUI = new XT02_010UI();

            _cwUI.TestFinished += OnTestFinished;
            // Score and IsTestMode are set before the control's own Initialize runs.
            _cwUI.Score = score;
            _cwUI.IsTestMode = isTestMode;
            _cwUI.Initialize();
        }

        public FrameworkElement GetCourseware()
        {
            // Returns null until Initialize has been called.
            return _cwUI;
        }

        public void Unload()
        {
            // Shuts down the dispatcher of whichever thread calls Unload.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
        }

        #endregion
    }
}
