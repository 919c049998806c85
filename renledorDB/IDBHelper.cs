using System.Collections.Generic;
using renledorDB.Model;

namespace renledorDB
{
    /// <summary>
    /// Data-access contract for the tool. Study plans are keyed by int ID and questions by their
    /// string Code. The list methods feed overview lists, while full outline and plan text comes
    /// separately as a string from the GetById methods.
    /// </summary>
    public interface IDBHelper
    {
        /// <summary>
        /// 考试简介。
        /// </summary>
        string GetExaminationIntro();
        /// <summary>
        /// 考试科目。
        /// </summary>
        string GetExaminationSubject();
        /// <summary>
        /// 考试特点。
        /// </summary>
        string GetExaminationFeatures();
        /// <summary>
        /// 考试实施。
        /// </summary>
        string GetExaminationImplementation();
        /// <summary>
        /// 考试证书。
        /// </summary>
        string GetExaminationCertificate();

        /// <summary>
        /// 查找所有大纲项，为列表用。
        /// </summary>
        /// <returns>大纲项列表。</returns>
        IList<Outline> FindAllOutlines();
        /// <summary>
        /// 根据ID取得一个大纲项的完整内容，为详细内容页面用。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <returns>一个完整的大纲项。</returns>
        string GetOutlineContentById(int id);

        /// <summary>
        /// 获取所有学习指导，为列表用。
        /// </summary>
        /// <returns>学习指导列表。</returns>
        IList<StudyPlan> FindAllPlan();
        /// <summary>
        /// 根据ID取得一个学习指导的完整内容，为详细内容页面用。
        /// </summary>
        /// <param name="id">ID。</param>
        /// <returns>一个完整的学习指导项。</returns>
        string GetPlanContentById(int id);
        /// <summary>
        /// 设置学习指导完成状态。
        /// </summary>
        /// <param name="id">学习指导项的ID。</param>
        /// <param name="isFinish">是否学习完。</param>
        /// <returns>学习指导完成状态设置是否成功。</returns>
        bool SetStudyPlanFinishStatus(int id, bool isFinish);

        /// <summary>
        /// 获取所有试题章。
        /// </summary>
        /// <returns>试题章列表。</returns>
        IList<TestChapter> FindAllTestChapters();

        /// <summary>
        /// 获取指定试题章下的所有试题。
        /// </summary>
        /// <param name="testChapterId">试题章ID（数据库中的）。</param>
        /// <returns>指定试题章下的所有试题。</returns>
        IList<TestSubject> FindAllTestSubjectsByTestChapter(int testChapterId);
        /// <summary>
        /// 获取在模拟考试科目练习中做错的试题。
        /// </summary>
        /// <returns>模拟考试科目练习中做错的试题。</returns>
        IList<TestSubject> FindAllTestSubjectsOfWrongTest();
        /// <summary>
        /// 获取在模拟试卷考试中做错的试题。
        /// </summary>
        /// <returns>模拟试卷考试中做错的试题。</returns>
        IList<TestSubject> FindAllTestSubjectsOfWrongExam();
        /// <summary>
        /// 试题的搜索。
        /// </summary>
        /// <param name="name">搜索的关键词。</param>
        /// <returns>搜索结果。</returns>
        IList<TestSubject> FindAllTestSubjectsBySearch(string name);
        /// <summary>
        /// 设置试题测试状态。
        /// </summary>
        /// <param name="code">题号。</param>
        /// <param name="isPassing">是否通过测试。</param>
        /// <returns>设置测试状态是否成功。</returns>
        bool SetTestSubjectTestPassingStatus(string code, bool isPassing);
        /// <summary>
        /// 设置试题练习状态。
        /// </summary>
        /// <param name="code">题号。</param>
        /// <param name="isPassing">是否通过练习。</param>
        /// <returns>设置练习状态是否成功。</returns>
        bool SetTestSubjectPracticePassingStatus(string code, bool isPassing);
        /// <summary>
        /// 设置试题考试状态。
        /// </summary>
        /// <param name="code">题号。</param>
        /// <param name="isPassing">是否通过考试。</param>
        /// <returns>设置考试状态是否成功。</returns>
        bool SetTestSubjectExamPassingStatus(string code, bool isPassing);
        /// <summary>
        /// 根据试卷号获取相应试卷中的所有试题。
        /// </summary>
        /// <param name="testPaperNumber">试卷号。</param>
        /// <returns>指定试卷中的所有试题。</returns>
        IList<TestSubject> FindAllTestSubjectsByTestPaper(int testPaperNumber);
        /// <summary>
        /// 获取随机试题。
        /// </summary>
        /// <returns>随机试题。</returns>
        IList<TestSubject> FindAllTestSubjectsByRandom();
    }
}
