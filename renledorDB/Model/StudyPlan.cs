/*
 * Holds one study-guide entry: an ID, chapter and content strings, a FlowDocument held in a WPF
 * dependency property for binding, and a finished flag that tells bound views through
 * INotifyPropertyChanged when it changes.
 */
using System.Windows;
using System.Windows.Documents;
using System.ComponentModel;

namespace renledorDB.Model
{
    /// <summary>
    /// 学习指导类。
    /// </summary>
    public class StudyPlan : DependencyObject,INotifyPropertyChanged
    {
        private bool _isFinished;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes the given sender and args on to subscribers, and does nothing when none are
        /// attached.
        /// </summary>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }

        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// Registered without metadata, so XamlContent is null until assigned.
        /// </summary>
        public static readonly DependencyProperty XamlContentProperty = DependencyProperty.Register("XamlContent", typeof(FlowDocument), typeof(StudyPlan));

        /// <summary>
        /// 玩控件。
        /// </summary>
        public FlowDocument XamlContent
        {
            get { return (FlowDocument)GetValue(XamlContentProperty); }
            set { SetValue(XamlContentProperty, value); }
        }

        /// <summary>
        /// 为 XamlContent 的显示提供的。
        /// </summary>
        public string Chapter
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        public bool IsFinished
        {
            get { return _isFinished; }
            set
            {
                // Only a real change raises the event, so writing true twice notifies once.
                if (_isFinished != value)
                {
                    _isFinished = value;
                    OnPropertyChanged(this, new PropertyChangedEventArgs("IsFinished"));
                }
            }
        }
    }
}
