/*
 * Steps a user through a list of test subjects and loads each one as a courseware hosted in
 * gridTestContainer. Initialize sets the info image's visibility from TestMode and subscribes to
 * CoursewareHelper's static completion and error events. PlayCourseware moves SelectedIndex,
 * unloads the previous courseware and loads the new one. When CoursewareHelper reports a finished
 * test, the current subject is marked as passed, for the test or for practice depending on
 * TestMode, and AutoPlay may advance to the next one. TerminateTesting unloads the courseware,
 * unsubscribes and raises TestFinished, so Initialize must run again before another session can
 * hear completions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using renledor.Helper;
using ExceptionEventArgs = renledor.Helper.ExceptionEventArgs;
using renledor.HostViews;
using renledor.Controls;
using renledor.Forms;
using renledorDB.Model;

namespace renledor.Controls
{
    /// <summary>
    /// CoursewareTestBoard.xaml 的交互逻辑
    /// </summary>
    public partial class CoursewareTestBoard : UserControl
    {
        public event EventHandler TestFinished;
        /// <summary>
        /// Registered as a dependency property so the subject list can be supplied by binding.
        /// </summary>
        public static readonly DependencyProperty TestSubjectsProperty = 
            DependencyProperty.Register("TestSubjects", typeof(IList<TestSubject>), typeof(CoursewareTestBoard));
        /// <summary>
        /// 引发TestFinished事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnTestFinished(object sender,EventArgs e)
        {
            if (TestFinished != null)
                TestFinished(sender, e);
        }
        
        /// <summary>
        /// One progress window is created per board and reused for every load.
        /// </summary>
        private ProgressWindow progressWindow;
        private ICourseware courseware;
        /// <summary>
        /// 列表当前选中项的索引
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// 已测课件的总分
        /// </summary>
        public float TotalScore { get; set; }

        /// <summary>
        /// 自动演示下一个
        /// </summary>
        public bool AutoPlay { get; set; }

        /// <summary>
        /// True selects test mode: IsTestPassing is tracked and the info image is hidden. False
        /// selects practice mode: IsPracticePassing is tracked and the image is shown.
        /// </summary>
        public bool TestMode { get; set; }

        public IList<TestSubject> TestSubjects
        {
            get { return (IList<TestSubject>)GetValue(TestSubjectsProperty); }
            set { SetValue(TestSubjectsProperty, value); }
        }

        public CoursewareTestBoard()
        {
            InitializeComponent();
            progressWindow = new ProgressWindow();
        }

        /// <summary>
        /// 初始化测试面板
        /// </summary>
        public void Initialize()
        {
            TotalScore = 0;
            
            if (this.TestMode)
            {
                this.imgInfo.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.imgInfo.Visibility = Visibility.Visible;
            }

            // These are static events, so the board stays referenced by CoursewareHelper until
            // TerminateTesting removes the handlers. Each call to Initialize adds one more
            // subscription.
            CoursewareHelper.TestFinished += CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured += new EventHandler<ExceptionEventArgs>(CoursewareHelper_ExceptionOccured);
        }

        void CoursewareHelper_ExceptionOccured(object sender, ExceptionEventArgs e)
        {
            // BeginInvoke queues the work on the UI thread without making the raising thread wait.
            this.Dispatcher.BeginInvoke(new EventHandler<ExceptionEventArgs>(OnCoursewareHelperExceptionOccured), sender, e);
        }

        void CoursewareHelper_TestFinished(object sender, TestFinishedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new EventHandler<TestFinishedEventArgs>(OnCoursewareHelperTestFinished), sender, e);
        }

        void OnCoursewareHelperExceptionOccured(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, Properties.Resources.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        void OnCoursewareHelperTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (TestSubjects != null && TestSubjects.Count > 0)
            {
                if (TestMode)
                {
                    // SelectedIndex still points at the subject that was playing, so that subject
                    // is the one marked as passed.
                    TestSubjects[SelectedIndex].IsTestPassing = true;
                }
                else
                {
                    TestSubjects[SelectedIndex].IsPracticePassing = true;
                }

                if (AutoPlay)
                {
                    // Tips are off, so at the last subject auto-play stops silently. For example,
                    // with 3 subjects and SelectedIndex 2, nothing further happens.
                    PlayCourseware(PlayMode.Next,false);
                }
            }
        }

        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            TerminateTesting();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            PlayCourseware(PlayMode.Next);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            PlayCourseware(PlayMode.Previous);
        }

        public void PlayCourseware(PlayMode mode)
        {
            // Button-driven navigation always shows the begin-of-list and end-of-list messages.
            PlayCourseware(mode, true);
        }

        /// <summary>
        /// 播放课件
        /// </summary>
        private void PlayCourseware(PlayMode mode,bool showTips)
        {
            // An empty or missing list ends the session at once, and TestFinished is still raised.
            if (TestSubjects == null || TestSubjects.Count == 0)
            {
                TerminateTesting();
                return;
            }
            
            switch (mode)
            {
                case PlayMode.Next:

                    // With 5 subjects, index 4 cannot advance, so the current courseware keeps
                    // running and nothing is reloaded.
                    if (SelectedIndex < TestSubjects.Count - 1)
                        SelectedIndex++;
                    else
                    {
                        if(showTips)
                            MessageBox.Show(Properties.Resources.Errors_EOF, Properties.Resources.AppTitle,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    break;

                case PlayMode.Previous:

                    if (SelectedIndex > 0)
                        SelectedIndex--;
                    else
                    {
                        if(showTips)
                            MessageBox.Show(Properties.Resources.Errors_BOF, Properties.Resources.AppTitle,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    break;

                case PlayMode.Stop:

                    TerminateTesting();

                    return;

                case PlayMode.Play:

                    // Play resets an out-of-range index to 0, for example -1 becomes 0. A valid
                    // index replays the current subject.
                    if (SelectedIndex < 0 || SelectedIndex > TestSubjects.Count - 1)
                        SelectedIndex = 0;

                    break;
            }

            try
            {
                // The progress window is hidden in the finally block, so it also closes when
                // loading throws.
                progressWindow.Show();
                progressWindow.Process();
                gridTestBoard.DataContext = TestSubjects[SelectedIndex];
                if (TestMode)
                {
                    // An unset flag becomes false on first display, so null means the subject was
                    // never shown. A true set on finishing is never overwritten here.
                    if (!TestSubjects[SelectedIndex].IsTestPassing.HasValue)
                    {
                        TestSubjects[SelectedIndex].IsTestPassing = false;
                    }
                }
                else
                {
                    if (!TestSubjects[SelectedIndex].IsPracticePassing.HasValue)
                    {
                        TestSubjects[SelectedIndex].IsPracticePassing = false;
                    }
                }
                // Shows the 1-based position and the total; index 2 of 5 subjects shows 3 and 5.
                txtTitle.Text = string.Format("第{0}题/共{1}道题", SelectedIndex + 1, TestSubjects.Count);
                // The old courseware is removed before the new one is created, so the container
                // never holds two. On the first play the value passed to UnloadCourseware is null.
                TerminateCurrentCourseware();
                courseware = CoursewareHelper.GetCoursewareEx(TestSubjects[SelectedIndex].SourceFile,
                    TestSubjects[SelectedIndex].Score, this.TestMode);
                // A null courseware leaves the container empty without raising an error.
                if (courseware != null)
                    gridTestContainer.Children.Add(courseware.GetCourseware());

            }
            catch (Exception ex)
            {
                // A load failure is reported, and the board stays open on the chosen subject.
                MessageBox.Show("运行课件时发生异常:\r\n错误信息:" + ex.Message, "发生异常",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            finally
            {
                progressWindow.HideWindow();
            }
        }
        /// <summary>
        /// 结束当前课件
        /// </summary>
        private void TerminateCurrentCourseware()
        {
            // Removed from the visual tree before it is unloaded.
            gridTestContainer.Children.Clear();
            CoursewareHelper.UnloadCourseware(courseware);
            courseware = null;
        }

        /// <summary>
        /// 结束答题
        /// </summary>
        private void TerminateTesting()
        {
            // Unloading comes before unsubscribing and raising TestFinished, so listeners see an
            // empty board.
            TerminateCurrentCourseware();
            CoursewareHelper.TestFinished -= CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured -= CoursewareHelper_ExceptionOccured;
            OnTestFinished(this, new EventArgs());
            
        }
    }
}
