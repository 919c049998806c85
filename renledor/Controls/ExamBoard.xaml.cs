/*
 * Runs a timed exam session inside a host window. A login panel collects a seat number and an ID,
 * and a six-tick countdown on the progress bar then opens the exam panel. Each TestSubject's
 * courseware is loaded into courseContainer one at a time, with an ExamControlPanel window driving
 * navigation through PlayCourseware. Three index lists record which subjects were opened, marked
 * and finished: loading a subject clears its finished and marked state, and a TestFinished
 * notification from CoursewareHelper puts it back. Initialize must run after ParentWindow is set
 * and before login, and TerminateExam adds up finished scores and shows the end panel.
 */
namespace renledor.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using renledor.Controls.Forms;
    using renledor.Forms;
    using renledor.HostViews;
    using renledor.Properties;
    using renledorDB.Model;
    using Helper;
    using ExceptionEventArgs = renledor.Helper.ExceptionEventArgs;
    using System.ComponentModel;

    public partial class ExamBoard : UserControl
    {
        /// <summary>
        /// Shown around every courseware load in PlayCourseware and hidden in its finally block; it
        /// is created once per board and reused.
        /// </summary>
        private ProgressWindow progressWindow;
        /// <summary>
        /// Started by login; six ticks move the progress bar from 0 to its maximum of 6, and the
        /// sixth tick opens the exam.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Recreated by each Initialize and handed this board. It gets its Owner set to
        /// ParentWindow when the exam starts and is closed on termination or when the window
        /// closes.
        /// </summary>
        private ExamControlPanel controlPanel;
        /// <summary>
        /// The courseware currently shown in courseContainer, or null; TerminateCurrentCourseware
        /// unloads it before another is loaded.
        /// </summary>
        private ICourseware courseware;

        public ExamBoard()
        {
            this.InitializeComponent();
            this.progressWindow = new ProgressWindow();

            // Initialize clears these lists rather than replacing them.
            this.ViewedSubjectIndex = new List<int>();
            this.MarkedSubjectIndex = new List<int>();
            this.FinishSubjectIndex = new List<int>();

            // Keeps the seat-number box's visibility in step with the login panel and gives it
            // focus when it appears.
            this.loginPanel.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.loginPanel_IsVisibleChanged);
            this.txtZuoWei.IsVisibleChanged += (sd, de) =>
            {
                if (this.txtZuoWei.IsVisible == true)
                    this.txtZuoWei.Focus();
            };

            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Value starts at 0 after login, so the sixth tick brings it to exactly 6, about six
            // seconds after login.
            this.prgProcessing.Value++;

            if (this.prgProcessing.Value == 6d)
            {
                this.timer.Stop();

                // Setting 0 here means the Play case in PlayCourseware keeps this index and loads
                // the first subject.
                this.SelectedIndex = 0;

                this.tranPanel.Visibility = System.Windows.Visibility.Collapsed;
                this.examPanel.Visibility = System.Windows.Visibility.Visible;

                // Without a parent window the exam panel still appears, but the control panel
                // stays hidden and no courseware is loaded.
                if (this.ParentWindow != null)
                {
                    this.ParentWindow.Focus();
                    this.controlPanel.Owner = this.ParentWindow;
                    this.controlPanel.Show();
                    PlayCourseware(PlayMode.Play);
                }
            }
        }

        /// <summary>
        /// Runs for both showing and hiding; the seat box copies loginPanel.Visibility and takes
        /// focus only when it ends up visible.
        /// </summary>
        private void loginPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.txtZuoWei.Visibility = this.loginPanel.Visibility;
            if (this.txtZuoWei.IsVisible == true)
                this.txtZuoWei.Focus();
        }

        #region Properties
        /// <summary>
        /// Indexes into TestSubjects of subjects loaded at least once; the score view paints every
        /// other subject dark grey.
        /// </summary>
        public List<int> ViewedSubjectIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Within this class the list is only cleared, or has an index removed when that subject is
        /// loaded again.
        /// </summary>
        public List<int> MarkedSubjectIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Indexes of subjects that reported TestFinished since they were last loaded.
        /// TerminateExam sums the scores of exactly these, and the exam ends once every subject is
        /// in the list.
        /// </summary>
        public List<int> FinishSubjectIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before Initialize, which dereferences it to hook Closing; TerminateExam also
        /// focuses it.
        /// </summary>
        public Window ParentWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Null or empty makes PlayCourseware end the exam straight away.
        /// </summary>
        public IList<TestSubject> TestSubjects
        {
            get;
            set;
        }

        /// <summary>
        /// -1 after Initialize means no subject is loaded; the countdown sets it to 0, and Next and
        /// Previous move it by one.
        /// </summary>
        public int SelectedIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Reset to 0 by Initialize, added to by TerminateExam and shown as text in the score
        /// panel.
        /// </summary>
        public float TotalScore
        {
            get;
            set;
        }

        /// <summary>
        /// When true, finishing a subject loads the next one, and no message appears at the last
        /// subject.
        /// </summary>
        public bool AutoPlay
        {
            get;
            set;
        }
        #endregion

        #region Events
        public event EventHandler ExamFinished;

        /// <summary>
        /// Raised by both exit buttons; subscribers decide what leaving the board means.
        /// </summary>
        protected void OnExamFinished()
        {
            if (this.ExamFinished != null)
                this.ExamFinished(this, new EventArgs());
        }
        #endregion Events

        #region Initialize Exam
        /// <summary>
        /// Resets the board to the login state for a new exam. Removing the Closing handler before
        /// adding it keeps repeated calls from attaching it twice.
        /// </summary>
        public void Initialize()
        {
            this.ParentWindow.Closing -= this.ParentWindow_Closing;
            this.ParentWindow.Closing += this.ParentWindow_Closing;

            this.controlPanel = null;
            this.controlPanel = new ExamControlPanel(this);

            // These static events are removed again by the Closing handler, TerminateExam and
            // btnExit_Click.
            CoursewareHelper.TestFinished += this.CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured += this.CoursewareHelper_ExceptionOccured;

            this.ViewedSubjectIndex.Clear();
            this.MarkedSubjectIndex.Clear();
            this.FinishSubjectIndex.Clear();

            this.loginPanel.Visibility = System.Windows.Visibility.Visible;

            this.tranPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.examPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.endPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.prgProcessing.Value = 0d;

            this.TotalScore = 0;
            this.scorePanel.Visibility = System.Windows.Visibility.Collapsed;
            this.txtZuoWei.Text = string.Empty;
            this.txtID.Text = string.Empty;

            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Marshals to the UI thread through the dispatcher, so the message box appears there
        /// whichever thread raises the event.
        /// </summary>
        private void CoursewareHelper_ExceptionOccured(object sender, ExceptionEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new EventHandler<ExceptionEventArgs>(this.OnCoursewareHelperExceptionOccured), new object[] { sender, e });
        }

        private void CoursewareHelper_TestFinished(object sender, TestFinishedEventArgs e)
        {
            // Queued on the dispatcher so the index lists and panels are only touched on the UI
            // thread.
            this.Dispatcher.BeginInvoke(new EventHandler<TestFinishedEventArgs>(this.OnCoursewareHelperTestFinished), new object[] { sender, e });
        }

        private void OnCoursewareHelperExceptionOccured(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, renledor.Properties.Resources.AppTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// While the countdown or exam is showing (neither login nor end panel visible) the user
        /// must confirm. Cancel keeps the window open and skips all cleanup below.
        /// </summary>
        private void ParentWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!this.endPanel.IsVisible && !this.loginPanel.IsVisible)
            {
                if (MessageBox.Show("您确定退出考试状态吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Neither the countdown nor the panel's exam clock may tick on after the window is gone.
            this.timer.Stop();
            if (this.controlPanel != null)
                this.controlPanel.CloseWindow();
            // Unloads the current courseware and empties the container before the static handlers
            // are detached.
            TerminateCurrentCourseware();

            CoursewareHelper.TestFinished -= this.CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured -= this.CoursewareHelper_ExceptionOccured;
        }

        /// <summary>
        /// Marks the current subject finished and passed. With 3 subjects and indexes 0 and 2
        /// already finished, finishing 1 makes the count 3, so the exam ends after the message.
        /// Otherwise AutoPlay moves on with tips off, so at the last subject nothing happens
        /// instead of the end-of-list message.
        /// </summary>
        private void OnCoursewareHelperTestFinished(object sender, TestFinishedEventArgs e)
        {
            if (this.TestSubjects != null && this.TestSubjects.Count > 0)
            {
                // The Contains check keeps the list free of duplicates, so its Count can be
                // compared with the number of subjects.
                if (!this.FinishSubjectIndex.Contains(this.SelectedIndex))
                {
                    this.FinishSubjectIndex.Add(this.SelectedIndex);
                }

                this.TestSubjects[this.SelectedIndex].IsExamPassing = true;

                if (this.FinishSubjectIndex.Count == this.TestSubjects.Count)
                {
                    MessageBox.Show("恭喜您做完了全部考题！单击“确定”结束考试！", "考试完成", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    TerminateExam();
                    return;
                }
                else if (this.AutoPlay)
                {
                    PlayCourseware(PlayMode.Next, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Rejects typed input that IsValid refuses, so only digits or a lone number symbol get
        /// into the box.
        /// </summary>
        private void txtZuoWei_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !(sender as TextBox).IsValid(e.Text);
        }

        private void txtID_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !(sender as TextBox).IsValid(e.Text);
        }

        /// <summary>
        /// Catches text that arrives without typing, such as a paste, and empties the whole box
        /// rather than trimming it.
        /// </summary>
        private void txtZuoWei_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender as TextBox).IsValid((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "";
            }
        }

        private void txtID_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender as TextBox).IsValid((sender as TextBox).Text))
            {
                (sender as TextBox).Text = "";
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The seat number needs at least 2 characters; the ID needs 15 or 18.
            if (this.txtZuoWei.Text.Length < 2)
            {
                MessageBox.Show("请输入两位数字的座位号！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            else if (this.txtID.Text.Length != 15 && this.txtID.Text.Length != 18)
            {
                MessageBox.Show("请输入15位或18位数字的身份证号！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            this.loginPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.tranPanel.Visibility = System.Windows.Visibility.Visible;
            // Resets the countdown range to 0 through 6 so timer_Tick ends it after six ticks.
            this.prgProcessing.Minimum = 0;
            this.prgProcessing.Maximum = 6;
            this.prgProcessing.Value = 0;
            this.timer.Start();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            OnExamFinished();
            // TerminateExam may already have removed these handlers; removing a handler that is
            // not attached has no effect.
            CoursewareHelper.TestFinished -= this.CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured -= this.CoursewareHelper_ExceptionOccured;
        }

        private void btnExitExam_Click(object sender, RoutedEventArgs e)
        {
            // Only raises ExamFinished; the CoursewareHelper handlers are left as they are.
            OnExamFinished();
        }

        /// <summary>
        /// Colours one tile per subject: dark grey if never loaded, green if finished since its
        /// last load, red otherwise. The score shown is TotalScore as TerminateExam left it.
        /// </summary>
        private void btnViewScore_Click(object sender, RoutedEventArgs e)
        {
            if (this.TestSubjects != null && this.TestSubjects.Count > 0)
            {
                int n = this.TestSubjects.Count;
                for (int i = 0; i < n; i++)
                {
                    if (!this.ViewedSubjectIndex.Contains(i))
                    {
                        (this.wrapPanel.Children[i] as TextBlock).Background = new SolidColorBrush(Colors.DarkGray);
                    }
                    else if (this.TestSubjects[i].IsExamPassing == true)
                    {
                        (this.wrapPanel.Children[i] as TextBlock).Background = new SolidColorBrush(Colors.Green);
                    }
                    else
                    {
                        (this.wrapPanel.Children[i] as TextBlock).Background = new SolidColorBrush(Colors.Red);
                    }
                }

                // Tiles n through 14 are greyed, so wrapPanel must hold at least 15 TextBlock
                // children; with 10 subjects, tiles 10 to 14 turn grey.
                for (int i = n; i <= 14; i++)
                {
                    (this.wrapPanel.Children[i] as TextBlock).Background = new SolidColorBrush(Colors.DarkGray);
                }

                this.txtScore.Text = this.TotalScore.ToString();
                this.scorePanel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Entry point for the control panel and the countdown; it always shows a message at either
        /// end of the list.
        /// </summary>
        public void PlayCourseware(PlayMode mode)
        {
            this.PlayCourseware(mode, true);
        }

        /// <summary>
        /// Moves SelectedIndex according to mode and then loads that subject. Reaching either end
        /// returns before anything is loaded, Stop or an empty list ends the exam, and Play falls
        /// back to 0 when the index is out of range, such as -1 after Initialize.
        /// </summary>
        private void PlayCourseware(PlayMode mode, bool showTips)
        {
            if (this.TestSubjects != null && this.TestSubjects.Count > 0)
            {
                switch (mode)
                {
                    case PlayMode.Next:
                        // With 5 subjects and index 4, Next leaves the index at 4 and only shows
                        // the end-of-list message when showTips is set.
                        if (this.SelectedIndex < this.TestSubjects.Count - 1)
                        {
                            this.SelectedIndex++;
                        }
                        else
                        {
                            if (showTips)
                            {
                                MessageBox.Show(renledor.Properties.Resources.Errors_EOF, renledor.Properties.Resources.AppTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                            return;
                        }
                        break;

                    case PlayMode.Previous:
                        if (this.SelectedIndex > 0)
                        {
                            this.SelectedIndex--;
                        }
                        else
                        {
                            if (showTips)
                            {
                                MessageBox.Show(renledor.Properties.Resources.Errors_BOF, renledor.Properties.Resources.AppTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                            return;
                        }
                        break;

                    case PlayMode.Stop:
                        TerminateExam();
                        return;

                    case PlayMode.Play:
                        if (!(this.SelectedIndex >= 0 && this.SelectedIndex <= this.TestSubjects.Count - 1))
                        {
                            this.SelectedIndex = 0;
                        }
                        break;
                }
            }
            else
            {
                TerminateExam();
                return;
            }

            try
            {
                this.progressWindow.Show();
                this.progressWindow.Process();

                // Loading a subject clears its passed flag and drops it from the marked and
                // finished lists, so it counts again only after a new TestFinished.
                this.TestSubjects[this.SelectedIndex].IsExamPassing = false;
                this.controlPanel.TestSubject = this.TestSubjects[this.SelectedIndex];

                if (!this.ViewedSubjectIndex.Contains(this.SelectedIndex))
                {
                    this.ViewedSubjectIndex.Add(this.SelectedIndex);
                }
                if (this.MarkedSubjectIndex.Contains(this.SelectedIndex))
                {
                    this.MarkedSubjectIndex.Remove(this.SelectedIndex);
                }
                if (this.FinishSubjectIndex.Contains(this.SelectedIndex))
                {
                    this.FinishSubjectIndex.Remove(this.SelectedIndex);
                }

                // The old courseware is unloaded and its element removed before the new one is
                // created, so the container holds at most one.
                TerminateCurrentCourseware();

                // If GetCoursewareEx returns null, the container stays empty and courseware
                // remains null.
                this.courseware = renledor.Helper.CoursewareHelper.GetCoursewareEx(this.TestSubjects[this.SelectedIndex].SourceFile, this.TestSubjects[this.SelectedIndex].Score, true);
                if (this.courseware != null)
                {
                    this.courseContainer.Children.Add(this.courseware.GetCourseware());
                }
            }
            finally
            {
                // The progress window is hidden even when loading throws; the exception still
                // propagates to the caller.
                this.progressWindow.HideWindow();
            }
        }

        /// <summary>
        /// Clears the container and drops the reference; it is used before each load, on closing
        /// and on termination.
        /// </summary>
        private void TerminateCurrentCourseware()
        {
            this.courseContainer.Children.Clear();
            CoursewareHelper.UnloadCourseware(this.courseware);
            this.courseware = null;
        }

        /// <summary>
        /// Unloads the courseware, detaches the static handlers, closes the control panel, totals
        /// the score and shows the end panel.
        /// </summary>
        public void TerminateExam()
        {
            TerminateCurrentCourseware();

            CoursewareHelper.TestFinished -= this.CoursewareHelper_TestFinished;
            CoursewareHelper.ExceptionOccured -= this.CoursewareHelper_ExceptionOccured;

            if (this.controlPanel != null)
            {
                this.controlPanel.CloseWindow();
            }

            this.ParentWindow.Focus();

            // Adds to the current TotalScore, which Initialize resets to 0; finished subjects
            // scored 10 and 15 add 25.
            foreach (int item in this.FinishSubjectIndex)
            {
                this.TotalScore += this.TestSubjects[item].Score;
            }

            this.examPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.endPanel.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
