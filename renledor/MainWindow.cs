/*
 * Drives the main window of a finance teaching program: it fills the intro document, outline grid
 * and chapter lists from DBHelper.Helper, and sends button clicks to three courseware test boards,
 * an exam dialog and a registration wizard. App.RegisteVersion gates features: while it is false,
 * chapters past the second, the searches and the exam start buttons are refused, and each refusal
 * opens Register. App.CurrentTestMode is shared state: the start handlers set it to HandByHand or
 * UnitTest, the TestFinished handlers set it back to Studing, and the tab preview handler blocks
 * tab switches in between. Closing asks for confirmation unless Register closed the window, and a
 * closed window shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using renledor.Forms;
using renledor.Helper;
using renledor.Properties;

namespace renledor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : CustomWindow.StandardWindow
    {
        /// <summary>
        /// Forces pending rendering for the element's dispatcher to run now by synchronously
        /// invoking an empty delegate at Render priority. Invoke returns only after that delegate
        /// runs, so queued work of Render priority or higher is processed first.
        /// </summary>
        public static void Refresh(DependencyObject obj)
        {
            obj.Dispatcher.Invoke(DispatcherPriority.Render, new NoArgDelegate(delegate { }));
        }

        public MainWindow()
        {
            // Named XAML elements such as pnlRegister, docIntro and the lists are only created by
            // InitializeComponent, so every statement after this depends on it running first.
            InitializeComponent();

            (Application.Current as App).RegisteVersionPropertyChanged += new App.RegisterStatusChangedEventHandler(MainWindow_RegisteVersionPropertyChanged);
            // Subscribing before reading the flag means a later change of RegisteVersion still
            // updates the panel and title through MainWindow_RegisteVersionPropertyChanged.
            this.SetUserInfo((Application.Current as App).RegisteVersion);

            // Same branch as MainWindow_RegisteVersionPropertyChanged, applied once to the state
            // at startup; an unregistered copy shows the register panel and a title with an extra
            // suffix.
            if ((Application.Current as App).RegisteVersion)
            {
                this.pnlRegister.Visibility = Visibility.Collapsed;

                this.Title = "维思七日通用友系列财务教学软件";
            }
            else
            {
                this.pnlRegister.Visibility = Visibility.Visible;

                this.Title = "维思七日通用友系列财务教学软件(未注册)";
            }

            this._captionControl.MouseMove += new MouseEventHandler(_captionControl_MouseMove);
            this._captionControl.MouseLeftButtonDown += new MouseButtonEventHandler(_captionControl_MouseLeftButtonDown);

            // GetExaminationIntro returns XAML text, and XamlReader.Parse builds objects from it;
            // the cast throws InvalidCastException if the root element is not a FlowDocument.
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationIntro());

            this.gridOutlines.DataContext = DBHelper.Helper.FindAllOutlines();

            // The chapter list is fetched twice, so the hands-on list and the unit test list each
            // get their own result object.
            lstHands.ItemsSource = DBHelper.Helper.FindAllTestChapters();
            lstUnitTest.ItemsSource = DBHelper.Helper.FindAllTestChapters();

            // Preselecting the first chapter raises SelectionChanged; an empty list is left with
            // no selection, so no subjects are loaded for it.
            if (lstHands.Items.Count > 0)
            {
                lstHands.SelectedIndex = 0;
            }

            if (lstUnitTest.Items.Count > 0)
            {
                lstUnitTest.SelectedIndex = 0;
            }
        }

        public void SetUserInfo(bool flag)
        {
        }

        /// <summary>
        /// Raised through App.RegisteVersionPropertyChanged; true hides the register panel and
        /// drops the unregistered suffix from the title, false does the reverse.
        /// </summary>
        void MainWindow_RegisteVersionPropertyChanged(bool newValue)
        {
            if (newValue)
            {
                this.pnlRegister.Visibility = Visibility.Collapsed;

                this.Title = "维思七日通用友系列财务教学软件";
            }
            else
            {
                this.pnlRegister.Visibility = Visibility.Visible;

                this.Title = "维思七日通用友系列财务教学软件(未注册)";
            }
        }

        /// <summary>
        /// Mouse events on the caption control are forwarded to the StandardWindow base, which
        /// handles the caption click and window dragging.
        /// </summary>
        void _captionControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnCaptionBarClick(sender, e);
        }

        void _captionControl_MouseMove(object sender, MouseEventArgs e)
        {
            OnWindowDragMove(sender, e);
        }

        /// <summary>
        /// Each intro button swaps docIntro's content for a different XAML document parsed from the
        /// string DBHelper returns, so only one document is shown at a time.
        /// </summary>
        private void btnIntro_Click(object sender, RoutedEventArgs e)
        {
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationIntro());
        }

        private void btnSubjects_Click(object sender, RoutedEventArgs e)
        {
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationSubject());
        }

        private void btnFeatures_Click(object sender, RoutedEventArgs e)
        {
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationFeatures());
        }

        private void btnImp_Click(object sender, RoutedEventArgs e)
        {
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationImplementation());
        }

        private void btnCert_Click(object sender, RoutedEventArgs e)
        {
            this.docIntro.Document = (FlowDocument)XamlReader.Parse(DBHelper.Helper.GetExaminationCertificate());
        }

        private void btnWeb_Click(object sender, RoutedEventArgs e)
        {
            // A URL as FileName relies on shell execution to open the page in the default browser
            // rather than run a file.
            Process p = new Process();
            p.StartInfo.FileName = "http://www.books.example";
            p.Start();
        }

        private void StandardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            App app = (App)Application.Current;
            // A zero TimeSpan closes the splash screen at once, with no fade, as soon as the main
            // window has loaded.
            app.SplashScreen.Close(TimeSpan.FromTicks(0));
        }

        private void lstOutlines_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void lstHands_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unregistered copies may use only indexes 0 and 1. Selecting index 2 shows the
            // message and starts Register, and the return skips loading subjects, so the grid
            // keeps the previous chapter's list.
            if (!(Application.Current as App).RegisteVersion && lstHands.SelectedIndex > 1)
            {
                MessageBox.Show("您的软件尚未注册，只能使用前两章的功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }
            renledorDB.Model.TestChapter testChapter = lstHands.SelectedItem as renledorDB.Model.TestChapter;
            if (testChapter != null)
            {
                // Replacing gridHands' DataContext rebinds the subject list inside it, which is
                // where lstTestSubjects gets its items.
                this.gridHands.DataContext = DBHelper.Helper.FindAllTestSubjectsByTestChapter(testChapter.ChapterID);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Moves only while a next item exists: with 5 items and SelectedIndex 4, 4 < 4 fails
            // and nothing changes; with no selection (-1) the first item is selected.
            if (lstTestSubjects.Items.Count > 0 && lstTestSubjects.SelectedIndex < lstTestSubjects.Items.Count - 1)
            {
                lstTestSubjects.SelectedIndex = lstTestSubjects.SelectedIndex + 1;
            }
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            (Application.Current as App).CurrentTestMode = TestMode.HandByHand;
            this.gridTestBoard.Visibility = Visibility.Visible;
            this.gridHands.Visibility = Visibility.Hidden;
            // The board receives the same list the user browsed plus the chosen index; both are
            // set before Initialize and PlayCourseware. The as cast yields null if the ItemsSource
            // is not an IList of TestSubject.
            this.ctrlTestBoard.TestSubjects = lstTestSubjects.ItemsSource as IList<renledorDB.Model.TestSubject>;
            this.ctrlTestBoard.SelectedIndex = lstTestSubjects.SelectedIndex;
            this.ctrlTestBoard.Initialize();
            ctrlTestBoard.PlayCourseware(PlayMode.Play);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Moves back only when the selection is past the first item, so index 0 and no
            // selection (-1) stay as they are.
            if (lstTestSubjects.Items.Count > 0 && lstTestSubjects.SelectedIndex > 0)
            {
                lstTestSubjects.SelectedIndex = lstTestSubjects.SelectedIndex - 1;
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Searching is refused entirely for unregistered copies, not just limited to two
            // chapters.
            if (!(Application.Current as App).RegisteVersion)
            {
                MessageBox.Show("您的软件尚未注册，不能使用此功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }

            this.gridHands.DataContext = DBHelper.Helper.FindAllTestSubjectsBySearch(txtSearch.Text);
        }

        private void tabControl1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only clicks whose source is a tab header are checked; setting Handled in this
            // preview handler stops the TabControl from switching tabs.
            if (e.Source is TabItem)
            {
                switch ((Application.Current as App).CurrentTestMode)
                {
                    case TestMode.HandByHand:
                        e.Handled = true;
                        MessageBox.Show("当前正在进行手把手教学，不能切换主菜单\r\n请先停止手把手教学，再进行其他操作", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    case TestMode.UnitTest:
                        e.Handled = true;
                        MessageBox.Show("当前正在进行单元测试，不能切换主菜单\r\n请先停止单元测试，再进行其他操作", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                }

                // This tab opens a web page in the browser instead of being selected, compared by
                // its header text.
                if ((e.Source as TabItem).Header.ToString() == "名师讲解")
                {
                    Process.Start("http://www.training.example");
                    e.Handled = true;
                }
            }
        }

        private void CoursewareTestBoard_TestFinished(object sender, EventArgs e)
        {
            (Application.Current as App).CurrentTestMode = TestMode.Studing;
            this.gridHands.Visibility = Visibility.Visible;
            gridTestBoard.Visibility = Visibility.Hidden;
        }

        private void lstTestSubjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object element = null;

            // The hit test checks the double click landed on an actual list item rather than on
            // empty space or the scrollbar, so a stale selection alone does not start a test.
            element = GetElementFromPoint(lstTestSubjects, e.GetPosition(lstTestSubjects));

            if (element != null && lstTestSubjects.SelectedItem != null)
            {
                btnStart_Click(sender, e);
            }
        }

        private void StandardWindow_Closed(object sender, EventArgs e)
        {
            // Closing the main window ends the whole application, including any other open
            // windows.
            Application.Current.Shutdown();
        }

        private void lstUnitTestSubjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object element = null;

            element = GetElementFromPoint(lstUnitTestSubjects, e.GetPosition(lstUnitTestSubjects));

            if (element != null && lstUnitTestSubjects.SelectedItem != null)
            {
                btnUnitTestStart_Click(sender, e);
            }
        }

        private void lstUnitTest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same two-chapter limit as lstHands_SelectionChanged, applied to the unit test
            // chapter list.
            if (!(Application.Current as App).RegisteVersion && lstUnitTest.SelectedIndex > 1)
            {
                MessageBox.Show("您的软件尚未注册，只能使用前两章的功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }
            renledorDB.Model.TestChapter testChapter = lstUnitTest.SelectedItem as renledorDB.Model.TestChapter;
            if (testChapter != null)
            {
                this.gridUnitTest.DataContext = DBHelper.Helper.FindAllTestSubjectsByTestChapter(testChapter.ChapterID);
            }
        }



        private void btnUnitTestSearch_Click(object sender, RoutedEventArgs e)
        {
            // Same registration check as btnSearch_Click, but the results go to the unit test
            // grid.
            if (!(Application.Current as App).RegisteVersion)
            {
                MessageBox.Show("您的软件尚未注册，不能使用此功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }

            this.gridUnitTest.DataContext = DBHelper.Helper.FindAllTestSubjectsBySearch(txtUnitTestSearch.Text);
        }

        private void CoursewareUnitTestBoard_TestFinished(object sender, EventArgs e)
        {
            (Application.Current as App).CurrentTestMode = TestMode.Studing;
            this.gridUnitTest.Visibility = Visibility.Visible;
            this.gridUnitTestBoard.Visibility = Visibility.Hidden;
        }

        private void btnUnitTestStart_Click(object sender, RoutedEventArgs e)
        {
            (Application.Current as App).CurrentTestMode = TestMode.UnitTest;
            this.gridUnitTestBoard.Visibility = Visibility.Visible;
            this.gridUnitTest.Visibility = Visibility.Hidden;
            this.ctrlUnitTestBoard.TestSubjects = lstUnitTestSubjects.ItemsSource as IList<renledorDB.Model.TestSubject>;
            this.ctrlUnitTestBoard.SelectedIndex = lstUnitTestSubjects.SelectedIndex;
            this.ctrlUnitTestBoard.Initialize();
            ctrlUnitTestBoard.PlayCourseware(PlayMode.Play);
        }

        private void btnWrongSubjects_Click(object sender, RoutedEventArgs e)
        {
            // Loads subjects recorded for the wrong-test list into the unit test grid; unlike the
            // search, this is not gated by registration.
            this.gridUnitTest.DataContext = DBHelper.Helper.FindAllTestSubjectsOfWrongTest();
        }

        private void btnStartWrongExam_Click(object sender, RoutedEventArgs e)
        {
            if (!(Application.Current as App).RegisteVersion)
            {
                MessageBox.Show("您的软件尚未注册，不能使用此功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }

            (Application.Current as App).CurrentTestMode = TestMode.HandByHand;
            this.gridExamTestBoard.Visibility = Visibility.Visible;
            this.gridExam.Visibility = Visibility.Hidden;
            this.ctrlExamTestBoard.TestSubjects = lstExamTestSubjects.ItemsSource as IList<renledorDB.Model.TestSubject>;
            this.ctrlExamTestBoard.SelectedIndex = lstExamTestSubjects.SelectedIndex;
            this.ctrlExamTestBoard.Initialize();
            ctrlExamTestBoard.PlayCourseware(PlayMode.Play);
        }

        private void CoursewareExamTestBoard_TestFinished(object sender, EventArgs e)
        {
            (Application.Current as App).CurrentTestMode = TestMode.Studing;
            this.gridExam.Visibility = Visibility.Visible;
            this.gridExamTestBoard.Visibility = Visibility.Hidden;
        }

        private void lstExamTestSubjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // No hit test here, unlike the other two lists: any double click while an item is
            // selected starts the exam, including the registration check in
            // btnStartWrongExam_Click.
            if (lstExamTestSubjects.SelectedItem != null)
            {
                btnStartWrongExam_Click(sender, e);
            }
        }

        private void btnStartRandomExam_Click(object sender, RoutedEventArgs e)
        {
            if (!(Application.Current as App).RegisteVersion)
            {
                MessageBox.Show("您的软件尚未注册，不能使用此功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }

            // The exam runs in a separate modal window owned by this one; ShowDialog blocks this
            // handler until it closes.
            ExamWindow examWindow = new ExamWindow();
            examWindow.TestSubjects = DBHelper.Helper.FindAllTestSubjectsByRandom();
            examWindow.Initialize();
            examWindow.Owner = this;
            examWindow.ShowDialog();
        }

        private void btnExamPaper_Click(object sender, RoutedEventArgs e)
        {
            if (!(Application.Current as App).RegisteVersion)
            {
                MessageBox.Show("您的软件尚未注册，不能使用此功能，请先注册！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Register();
                return;
            }

            // The paper id comes from the clicking button's name after its first 12 characters;
            // for example a button named btnExamPaper3 gives 3. A shorter name throws
            // ArgumentOutOfRangeException, and a non-numeric tail throws FormatException.
            int testPaperId = int.Parse((e.Source as Button).Name.Substring(12));
            ExamWindow examWindow = new ExamWindow();
            examWindow.TestSubjects = DBHelper.Helper.FindAllTestSubjectsByTestPaper(testPaperId);
            examWindow.Initialize();
            examWindow.Owner = this;
            examWindow.ShowDialog();
        }

        private void btnVirtualExam_Click(object sender, RoutedEventArgs e)
        {
            // Three exam sub-panels share one area, and each button shows one while hiding the
            // other two.
            this.gridExamPaper.Visibility = Visibility.Visible;
            this.gridRandomExam.Visibility = Visibility.Hidden;
            this.gridWrongSubjectExam.Visibility = Visibility.Hidden;
        }

        private void btnRandomExam_Click(object sender, RoutedEventArgs e)
        {
            this.gridExamPaper.Visibility = Visibility.Hidden;
            this.gridRandomExam.Visibility = Visibility.Visible;
            this.gridWrongSubjectExam.Visibility = Visibility.Hidden;
        }

        private void btnWrongSubjectExam_Click(object sender, RoutedEventArgs e)
        {
            // The wrong-subject list is reloaded each time this panel is shown, so it reflects the
            // latest recorded results.
            this.gridWrongSubjectExam.DataContext = DBHelper.Helper.FindAllTestSubjectsOfWrongExam();
            this.gridExamPaper.Visibility = Visibility.Hidden;
            this.gridRandomExam.Visibility = Visibility.Hidden;
            this.gridWrongSubjectExam.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// True means a close needs user confirmation; Register sets it to false before closing so
        /// the confirmation is skipped after a successful registration.
        /// </summary>
        bool closeByManual = true;
        private void StandardWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Choosing Cancel sets e.Cancel, which keeps the window open; with closeByManual false
            // the window closes without asking.
            if (closeByManual)
                if (MessageBox.Show("您确定要退出维思七日通财务教学软件吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
        }

        /// <summary>
        /// Runs a four-dialog chain: each step opens only if the previous ShowDialog returned true,
        /// and any cancel or false result ends the chain quietly.
        /// </summary>
        private void Register()
        {
            RegisterStep1 window = new RegisterStep1();
            window.Owner = this;
            bool? result = window.ShowDialog();
            window = null;

            if (result != null && result == true)
            {
                RegisterStep2 window1 = new RegisterStep2();
                window1.Owner = this;
                result = window1.ShowDialog();
                window1 = null;
                if (result != null && result == true)
                {
                    RegisterStep3 window3 = new RegisterStep3();
                    window3.Owner = this;
                    result = window3.ShowDialog();
                    // RegisterForm is opened only when step three both succeeded and produced
                    // RegisterInfo, which is handed over to it.
                    if (result != null && result == true && window3.RegisterInfo != null)
                    {
                        RegisterForm window2 = new RegisterForm();
                        window2.Owner = this;
                        window2.RegisterInfo = window3.RegisterInfo;
                        window2.ShowDialog();

                        // An empty SerialNumber means registration did not finish, so nothing is
                        // saved and the window stays open.
                        if (window2.RegisterInfo != null && !string.IsNullOrEmpty(window2.RegisterInfo.SerialNumber))
                        {
                            MessageBox.Show(Properties.Resources.Info_RegisterOK, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            // The four codes are written into the executable's own configuration
                            // file; each key is looked up by name and the indexer returns null for
                            // a key that is missing from appSettings.
                            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                            config.AppSettings.Settings["CustomerCode"].Value = window2.RegisterInfo.CustomerCode;
                            config.AppSettings.Settings["VerificationCode"].Value = window2.RegisterInfo.VerificationCode;
                            config.AppSettings.Settings["MachineCode"].Value = window2.RegisterInfo.MachineCode;
                            config.AppSettings.Settings["RegisterCode"].Value = window2.RegisterInfo.SerialNumber;
                            // Modified mode writes back only the changed settings.
                            config.Save(System.Configuration.ConfigurationSaveMode.Modified);
                            this.closeByManual = false;
                            // With closeByManual false this close skips the confirmation, and the
                            // Closed handler then shuts the application down.
                            this.Close();
                        }

                        window2 = null;
                    }

                    window3 = null;
                }
            }
        }

        private void btnCompIntro_Click(object sender, RoutedEventArgs e)
        {
            // Company intro and contact panels share one area and each button shows one and hides
            // the other.
            this.gridCompIntro.Visibility = Visibility.Visible;
            this.gridContractUs.Visibility = Visibility.Hidden;
        }

        private void btnContractUs_Click(object sender, RoutedEventArgs e)
        {
            this.gridCompIntro.Visibility = Visibility.Hidden;
            this.gridContractUs.Visibility = Visibility.Visible;
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            Register();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("您确定要在线升级吗？", "提示", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                // AutoUpdate.exe lies beside renledor.exe.
                System.Diagnostics.Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.exe"));

                // Environment.Exit ends the process at once, so the Closing confirmation is not
                // shown and the updater is left running on its own.
                Environment.Exit(0);
            }
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Register();
        }

        #region Private Methods

        /// <summary>
        /// Returns the data item under a point in the list, or null when the point is not inside
        /// any item container.
        /// </summary>
        private object GetElementFromPoint(ListBox box, Point point)
        {
            // InputHitTest returns the innermost element at the point, which is usually a part of
            // an item's template rather than the ListBoxItem itself.
            UIElement element = box.InputHitTest(point)
                as UIElement;

            while (true)
            {
                // When we've gone past the grid, there's no element,
                // so return null to tell the caller that.
                if (element == box)
                    return null;
                

                // If we've found something with a valid DataContext
                // that is data bound to a MyItem, we return that.
                object data = box.ItemContainerGenerator.
                    ItemFromContainer(element);
                if (!data.Equals(DependencyProperty.UnsetValue))
                    return data;

                // The null check is only here for safety;
                // we shouldn't ever hit it in this scenario.
                if (element != null)
		    element = VisualTreeHelper.GetParent(element) as UIElement;
            }
        }

        #endregion
        /// <summary>
        /// Opens a help page in the browser; Handled stops the click from bubbling to parent
        /// handlers.
        /// </summary>
        private void btnSupplier_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.training.example/help/card/");
            e.Handled = true;
        }
        /// <summary>
        /// Parameterless delegate type used by Refresh to pass an empty method to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void NoArgDelegate();
    }
}
