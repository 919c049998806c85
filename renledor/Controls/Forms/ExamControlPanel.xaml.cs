/*
 * Runs a floating exam control window tied to an ExamBoard. It shows the current question's
 * request, counts exam minutes with a one-minute DispatcherTimer, and passes navigation, replay,
 * marking and question picking on to the board. The timer starts whenever the window becomes
 * visible. Each tick advances timeCount and the progress bar until the limit, when
 * TerminateExam(true) hands the paper in. Handing in, whether by time-out or by the button, stops
 * the timer and calls ExamBoard.TerminateExam. Window_Closing cancels every close until
 * CloseWindow sets mustClose.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using renledor.Helper;
using Entity = renledorDB.Model;

namespace renledor.Controls.Forms
{
    /// <summary>
    /// ExamControlPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ExamControlPanel : Window
    {
        /// <summary>
        /// Exam length in minutes. One timer tick is one minute, so the progress bar and the
        /// remaining-time label both count against this value.
        /// </summary>
        private const int ExamTime = 50;

        /// <summary>
        /// Started in Window_IsVisibleChanged and stopped by TerminateExam and CloseWindow.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Minutes elapsed, starting at 0. timer_Tick and btnTerminateExam_Click both compare it
        /// with ExamTime.
        /// </summary>
        private int timeCount;
        private Entity.TestSubject _testSubject;
        public Entity.TestSubject TestSubject
        {
            get
            {
                return _testSubject;
            }
            set
            {
                // Null is rejected. Assigning a subject that Equals the current one returns early,
                // so the title and request text are not rebuilt.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                if (_testSubject != null)
                {
                    if (_testSubject.Equals(value)) { return; }
                }

                _testSubject = value;
                // The title numbers the question from the board's zero-based SelectedIndex. Index
                // 2 is passed to numChanger.NumToChn as the string "3".
                this.Title = String.Format("第{0}题",this.numChanger.NumToChn((ExamBoard.SelectedIndex+1).ToString()));
                this.txtRequest.Text = value.Request;
            }
        }
        private NumFormat numChanger = new NumFormat();
        public ExamBoard ExamBoard { get; set; }

        public ExamControlPanel(ExamBoard board)
        {
            InitializeComponent();
            ExamBoard = board;

            // TimeSpan(0, 1, 0) is one minute, which is why timeCount and ExamTime are in minutes.
            timer.Interval = new TimeSpan(0, 1, 0);
            timer.Tick += timer_Tick;

            mustClose = false;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The tick that would reach ExamTime hands the paper in, so the exam ends at minute 50.
            if (timeCount < ExamTime - 1)
            {
                timeCount++;
                progressBar1.Value = timeCount;
                this.txtRemindTime.Text = String.Format("剩余{0}分钟",(ExamTime-timeCount));
                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                TerminateExam(true);
            }
        }

        private void btnInput_Click(object sender, RoutedEventArgs e)
        {
            // Builds a new menu on each click with one item per installed input language. The
            // InputLanguage object is kept in Tag for item_Click to apply.
            ContextMenu myContextMenu = new ContextMenu();
            System.Windows.Forms.InputLanguageCollection ilc = System.Windows.Forms.InputLanguage.InstalledInputLanguages;
            foreach (System.Windows.Forms.InputLanguage il in ilc)
            {
                MenuItem item = new MenuItem();
                item.Header = il.LayoutName;
                item.Tag = il;
                item.Click += new RoutedEventHandler(item_Click);
                myContextMenu.Items.Add(item);
            }
            myContextMenu.PlacementTarget = this;
            myContextMenu.IsOpen = true;
        }

        void item_Click(object sender, RoutedEventArgs e)
        {
            // The source is checked to be a MenuItem before its Tag is cast back to an
            // InputLanguage and made current.
            if (e.Source is MenuItem)
            {
                MenuItem item = e.Source as MenuItem;
                System.Windows.Forms.InputLanguage.CurrentInputLanguage = (System.Windows.Forms.InputLanguage)item.Tag;
            }
        }

        private void btnStudentBack_Click(object sender, RoutedEventArgs e)
        {
            this.studentInfoPanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnStudentInfo_Click(object sender, RoutedEventArgs e)
        {
            this.studentInfoPanel.Visibility = System.Windows.Visibility.Visible;
            this.btnStudentBack.Focus();
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            // wrapPanel's children are treated as question slots 0 to 14. Each slot that has a
            // subject is enabled and colored red if marked, green if viewed, or dark gray
            // otherwise. Marked takes precedence over viewed.
            int total = ExamBoard.TestSubjects.Count;
            for (int i = 0; i < total; i++)
            {
                var item = wrapPanel.Children[i] as TextBlock;
                item.IsEnabled = true;
                if (ExamBoard.MarkedSubjectIndex.Contains(i))
                {
                    item.Background = new SolidColorBrush(Colors.Red);
                }
                else if(ExamBoard.ViewedSubjectIndex.Contains(i))
                {
                    item.Background = new SolidColorBrush(Colors.Green);
                }
                else
                {
                    item.Background = new SolidColorBrush(Colors.DarkGray);
                }
            }
            // The remaining slots up to index 14 are grayed out and disabled. With 10 subjects,
            // slots 10 to 14 are off, and txtScore_MouseLeftButtonUp ignores them.
            for (int i = total; i <= 14; i++)
            {
                var item = wrapPanel.Children[i] as TextBlock;
                item.Background = new SolidColorBrush(Colors.DarkGray);
                item.IsEnabled = false;
            }

            this.selectorPanel.Visibility = System.Windows.Visibility.Visible;
            this.btnSelectorBack.Focus();
        }

        private void btnSelectorBack_Click(object sender, RoutedEventArgs e)
        {
            this.selectorPanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void txtScore_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBlock score = e.Source as TextBlock;
            if (!score.IsEnabled) { return; }

            // The slot number is the part of the TextBlock's Name from the ninth character on. A
            // suffix of "3" selects SelectedIndex 2, and that question is then played.
            int index = int.Parse(score.Name.Substring(8));
            ExamBoard.SelectedIndex = index - 1;
            ExamBoard.PlayCourseware(PlayMode.Play);
            this.selectorPanel.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OperateInfo info = new OperateInfo();
            info.Owner = this;
            info.ShowDialog();
        }
        /// <summary>
        /// Only CloseWindow sets this. Window_Closing cancels every close while it is false and
        /// clears it after letting one close through.
        /// </summary>
        private bool mustClose;
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //如果没有按下终止考试按钮，则取消关闭操作
            if (!mustClose) { e.Cancel = true; }
            else { mustClose = false; }
        }

        private void btnTerminateExam_Click(object sender, RoutedEventArgs e)
        {
            // Before the limit the user must confirm, and answering No leaves the exam running.
            // TerminateExam(false) may then ask a second time about unviewed or marked questions.
            if (timeCount < ExamTime && 
                MessageBox.Show("考试时间未到，您确定要交卷吗？", "结束考试", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            { return; }

            TerminateExam(false);
        }

        public void TerminateExam(bool timeEnd)
        {
            if (timeEnd)
            {
                // Stopped before the message, so no later tick hands the paper in again.
                timer.Stop();
                MessageBox.Show("考试时间到！单击“确定”按钮交卷。", "结束考试", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if(ExamBoard.ViewedSubjectIndex.Count < ExamBoard.TestSubjects.Count ||
                ExamBoard.MarkedSubjectIndex.Count > 0)
            {
               // This check applies only to a manual hand-in. It runs when fewer questions have
               // been viewed than exist, or when any question is still marked.
               if(MessageBox.Show("您还有题目未浏览或状态为标识，您确定要交卷吗？", "结束考试", 
                   MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
               { return; }
            }

            // Cancelling the prompt returns before this line, so the timer keeps running.
            timer.Stop();
            // Both the time-out path and the confirmed manual path reach this call.
            ExamBoard.TerminateExam();
        }

        /// <summary>
        /// The only way the window actually closes. It stops the timer and sets mustClose so that
        /// Window_Closing lets this one Close through.
        /// </summary>
        public void CloseWindow()
        {
            timer.Stop();
            mustClose = true;
            this.Close();
        }
        /// <summary>
        /// 重置剩余时间并启动计时器
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // timeCount is not reset here, so after hiding and showing again, counting continues
            // from the earlier value, and the label shows the time that remains.
            if (this.IsVisible)
            {
                timer.Start();
                this.txtRemindTime.Text = String.Format("剩余{0}分钟",(ExamTime-timeCount));
            }
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Navigation buttons hand off to the board's PlayCourseware. Previous and Next move
            // between questions, and Play replays the current one.
            ExamBoard.PlayCourseware(PlayMode.Previous);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            ExamBoard.PlayCourseware(PlayMode.Next);
        }

        private void btnReDo_Click(object sender, RoutedEventArgs e)
        {
            ExamBoard.PlayCourseware(PlayMode.Play);
        }

        private void btnMarkIt_Click(object sender, RoutedEventArgs e)
        {
            // Marking the same question twice adds it only once, so MarkedSubjectIndex holds
            // distinct indexes for the selector colors and for TerminateExam's check.
            if (!ExamBoard.MarkedSubjectIndex.Contains(ExamBoard.SelectedIndex))
            {
                ExamBoard.MarkedSubjectIndex.Add(ExamBoard.SelectedIndex);
            }
        }
    }

    /// <summary>
    /// 窗体序号事件参数类
    /// </summary>
    public class SelectedIndexChangedEventArgs:EventArgs
    {
        private int _selectedIndex;
        public int SelectedIndex { get { return _selectedIndex; } }
        /// <summary>
        /// The index is set once here and exposed read-only.
        /// </summary>
        public SelectedIndexChangedEventArgs(int selectedIndex)
        {
            this._selectedIndex = selectedIndex;
        }
    }
}
