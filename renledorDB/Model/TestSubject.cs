/*
 * Holds one test question: its code, name, the requirement text kept apart from the body, the
 * parent chapter ID, score, source file name and paper number. The three pass states are nullable
 * booleans, so each can be unset as well as passed or failed. Each of their setters raises
 * PropertyChanged only when the value really changes. All other properties are plain
 * auto-properties that raise no notification.
 */
using System.ComponentModel;

namespace renledorDB.Model
{
    /// <summary>
    /// 题目类。
    /// </summary>
    public class TestSubject : INotifyPropertyChanged
    {
        /// <summary>
        /// Null means no result is recorded for that mode, and all three fields start null.
        /// </summary>
        private bool? _isPracticePassing;
        private bool? _isTestPassing;
        private bool? _isExamPassing;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes the given sender and args on to subscribers, and does nothing when none are
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }

        /// <summary>
        /// 题代码。
        /// </summary>
        public string Code
        {
            get;
            set;
        }

        /// <summary>
        /// 题名。
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// （算作后的）要求。要求必须和正文分开，好单独着色。
        /// </summary>
        public string Request
        {
            get;
            set;
        }

        /// <summary>
        /// 给Request加前缀“要求：”。
        /// </summary>
        public string PrefixRequest
        {
            get
            {
                // Built on each read; with a null Request the concatenation yields only the prefix
                // instead of throwing.
                return "要求：" + Request;
            }
        }

        /// <summary>
        /// 父试题章的ID。
        /// </summary>
        public int TestChapterID
        {
            get;
            set;
        }

        /// <summary>
        /// 练习通过状态。
        /// </summary>
        public bool? IsPracticePassing
        {
            get { return _isPracticePassing; }
            set {
                // Lifted comparison: going from null to false or true counts as a change and
                // notifies, while null to null does not.
                if (_isPracticePassing != value)
                {
                    _isPracticePassing = value;
                    OnPropertyChanged(this, new PropertyChangedEventArgs("IsPracticePassing"));
                }
            }
        }

        /// <summary>
        /// 测试通过状态。
        /// </summary>
        public bool? IsTestPassing
        {
            get { return _isTestPassing; }
            set
            {
                // Same change-only rule as the practice state, so repeated equal writes notify
                // once.
                if (_isTestPassing != value)
                {
                    _isTestPassing = value;
                    OnPropertyChanged(this, new PropertyChangedEventArgs("IsTestPassing"));
                }
            }
        }

        /// <summary>
        /// 考试通过状态。
        /// </summary>
        public bool? IsExamPassing
        {
            get { return _isExamPassing; }
            set
            {
                // Same rule again: only a different value, null included, stores and notifies.
                if (_isExamPassing != value)
                {
                    _isExamPassing = value;
                    OnPropertyChanged(this, new PropertyChangedEventArgs("IsExamPassing"));
                }
            }
        }

        /// <summary>
        /// 考试分数。
        /// </summary>
        public float Score
        {
            get;
            set;
        }

        /// <summary>
        /// 素材文件名。
        /// </summary>
        public string SourceFile
        {
            get;
            set;
        }

        /// <summary>
        /// 所属试卷号。
        /// </summary>
        public int TestPaper
        {
            get;
            set;
        }
    }
}
