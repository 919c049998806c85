/*
 * Holds one outline entry: an integer ID, chapter and content strings as plain properties, and a
 * FlowDocument stored in a WPF dependency property so it can take part in binding.
 */
using System.Windows;
using System.Windows.Documents;

namespace renledorDB.Model
{
    /// <summary>
    /// 考试大纲类。
    /// </summary>
    public class Outline : DependencyObject
    {
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// Registered without metadata, so XamlContent reads as null until a document is assigned.
        /// </summary>
        public static readonly DependencyProperty XamlContentProperty = DependencyProperty.Register("XamlContent", typeof(FlowDocument), typeof(Outline));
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
    }
}
