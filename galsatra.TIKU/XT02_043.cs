/*
 * Wraps one exercise control as a System.AddIn courseware add-in. Initialize builds a fresh
 * control with the given score and test-mode flag. GetCourseware hands that control to the host
 * and returns null before the first Initialize. OnTestFinished relays the control's finish events
 * to this object's subscribers.
 */
using System;
using System.AddIn;
using renledor.AddInViews;
using System.Windows;

namespace galsatra.TIKU
{
    [AddIn("设置部门档案")]
    public class XT02_043 : ICourseware
    {
        private XT02_043UI _cwUI;
        /// <summary>
        /// 实现ICourseware接口
        /// </summary>
        public event EventHandler<TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// 实现ICourseware接口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (TestFinished != null)
            {
                TestFinished(sender, e);
            }
        }

        /// <summary>
        /// 测试课件组件初始化，设置得分等
        /// </summary>
        /// <param name="score"></param>
        /// <param name="isTestMode"></param>
        public void Initialize(float score, bool isTestMode)
        {
            // Unhooking the replaced control stops it from still relaying finish events once a new
            // control takes over.
            if (_cwUI != null)
            {
                _cwUI.TestFinished -= new EventHandler<TestFinishedEventArgs>(OnTestFinished);
            }

            _cwUI = null;
            _cwUI = new XT02_043UI();
            // The handler is hooked before Initialize runs, so a finish event raised during the
            // control's own setup is still relayed.
            _cwUI.TestFinished += new EventHandler<TestFinishedEventArgs>(OnTestFinished);
            _cwUI.Score = score;
            _cwUI.IsTestMode = isTestMode;
            _cwUI.Initialize();
        }

        /// <summary>
        /// 实现ICourseware接口
        /// </summary>
        /// <returns></returns>
        public FrameworkElement GetCourseware()
        {
            return _cwUI;
        }

        /// <summary>
        /// 实现ICourseware接口
        /// </summary>
        public void Unload()
        {
            // Shuts down the calling thread's dispatcher (CurrentDispatcher creates one if the
            // thread has none); _cwUI and its subscription are left untouched.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
        }


    }
}
