/*
 * Plain holder pairing a chapter's numeric ID with its name; neither property raises change
 * notifications.
 */
namespace renledorDB.Model
{
    /// <summary>
    /// 考核章类。
    /// </summary>
    public class TestChapter
    {
        public int ChapterID
        {
            get;
            set;
        }

        /// <summary>
        /// 章名。
        /// </summary>
        public string ChapterName
        {
            get;
            set;
        }
    }
}
