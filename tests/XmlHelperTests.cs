/*
 * Each test gets its own XmlHelper and its own copy of the data, so a write in one test cannot
 * affect another. Assertions read the XML back directly, or through a new XmlHelper, to prove that
 * writes reached the disk. The constructor stops early if ApplicationData does not resolve to the
 * temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ralbeVia;
using Xunit;

namespace renledor.Tests
{
    /// <summary>
    /// XmlHelper over a fresh copy of the shipped data files (renledor/Data) for each test, in a
    /// temporary ApplicationData folder: Mono takes that folder from XDG_CONFIG_HOME.
    /// </summary>
    [Collection("ApplicationData")]
    public class XmlHelperTests : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can restore the previous setting; it is null when the variable was
        /// unset.
        /// </summary>
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string data;
        /// <summary>
        /// Field initializers run before the constructor body sets XDG_CONFIG_HOME, so this
        /// instance exists before the temporary folder takes effect.
        /// </summary>
        readonly XmlHelper db = new XmlHelper();

        public XmlHelperTests()
        {
            // The copy goes under the manufacture and product folders that XmlHelper names, so it
            // sits at the path built from the helper's own constants.
            data = Path.Combine(home, XmlHelper.manufacture, XmlHelper.product, "Data");
            Directory.CreateDirectory(data);
            // Only the *.z files are copied from the Data folder in the test output directory.
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"), "*.z"))
                File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            // Stop here rather than touch the real user's folder.
            Assert.Equal(home, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(home, true);
        }

        /// <summary>
        /// Reads a plan's WANCHENG value straight from XUEXIJIHUA.z by ID, without XmlHelper; an ID
        /// with no matching plan gives a null node and a NullReferenceException.
        /// </summary>
        string Finished(int planId)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(data, "XUEXIJIHUA.z"));
            return doc.SelectSingleNode("/dataroot/XUEXIJIHUA[ID='" + planId + "']/WANCHENG").InnerText;
        }

        [Fact]
        public void FindAllTestChapters_lists_the_seven_chapters()
        {
            var chapters = db.FindAllTestChapters();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, chapters.Select(c => c.ChapterID));
            // Index 1 is chapter 2, the chapter that the subject tests below query.
            Assert.Equal("系统管理", chapters[1].ChapterName);
        }

        [Fact]
        public void FindAllTestSubjectsByTestChapter_gives_the_chapters_lessons_untried()
        {
            var subjects = db.FindAllTestSubjectsByTestChapter(2);
            Assert.Equal(new[] { "增加操作员", "建立账套", "设置操作员权限" }, subjects.Select(s => s.Name));
            Assert.Equal("galsatra.TIKU.XT01_001", subjects[0].SourceFile);
            // A freshly copied file holds no stored results, so all three passing flags read null.
            Assert.All(subjects, s => Assert.True(s.TestChapterID == 2 && s.IsPracticePassing == null && s.IsTestPassing == null && s.IsExamPassing == null));
        }

        [Fact]
        public void FindAllTestSubjectsBySearch_matches_part_of_the_name_and_a_miss_gives_an_empty_list()
        {
            Assert.Equal(new[] { "XT01_001", "XT01_003" }, db.FindAllTestSubjectsBySearch("操作员").Select(s => s.Code));
            Assert.Empty(db.FindAllTestSubjectsBySearch("没有这道题"));
        }

        [Fact]
        public void Wrong_lists_hold_only_the_subjects_stored_as_failed()
        {
            // XT01_002 is stored as passed, so it must not appear. XT01_003 fails only the exam,
            // so it appears only in the exam list.
            db.SetTestSubjectTestPassingStatus("XT01_001", false);
            db.SetTestSubjectTestPassingStatus("XT01_002", true);
            db.SetTestSubjectExamPassingStatus("XT01_003", false);

            Assert.Equal(new[] { "XT01_001" }, db.FindAllTestSubjectsOfWrongTest().Select(s => s.Code));
            Assert.Equal(new[] { "XT01_003" }, db.FindAllTestSubjectsOfWrongExam().Select(s => s.Code));
        }

        [Fact]
        public void Setting_a_loaded_subjects_flag_writes_it_to_the_file()
        {
            var subject = db.FindAllTestSubjectsByTestChapter(2)[0];
            subject.IsPracticePassing = true;
            subject.IsExamPassing = false;

            // A new XmlHelper reloads from disk, which proves the setters wrote through; the test
            // flag was never touched and stays null.
            var fresh = new XmlHelper().FindAllTestSubjectsByTestChapter(2)[0];
            Assert.True(fresh.IsPracticePassing);
            Assert.False(fresh.IsExamPassing);
            Assert.Null(fresh.IsTestPassing);
        }

        [Fact]
        public void FindAllTestSubjectsByTestPaper_gives_each_of_the_eight_papers_at_most_15_subjects_worth_100()
        {
            for (int paper = 1; paper <= 8; paper++)
            {
                var subjects = db.FindAllTestSubjectsByTestPaper(paper);
                // Every paper from 1 to 8 must hold between 1 and 15 subjects.
                Assert.InRange(subjects.Count, 1, 15);
                Assert.All(subjects, s => Assert.Equal(paper, s.TestPaper));
                Assert.Equal(100f, subjects.Sum(s => s.Score));
            }
        }

        [Fact]
        public void FindAllTestSubjectsByRandom_gives_15_distinct_subjects()
        {
            // Distinct on Code shows that the draw repeats no subject within one call.
            Assert.Equal(15, db.FindAllTestSubjectsByRandom().Select(s => s.Code).Distinct().Count());
        }

        [Fact]
        public void Intro_outline_and_plan_text_come_back_as_stored()
        {
            Assert.StartsWith("<FlowDocument", db.GetExaminationIntro());
            Assert.Contains("工资项目与公式", db.GetOutlineContentById(5));
            Assert.Contains("注意工资公式", db.GetPlanContentById(5));
            // An ID with no outline gives an empty string, not null or an exception.
            Assert.Equal("", db.GetOutlineContentById(99));
        }

        [Fact]
        public void SetStudyPlanFinishStatus_writes_1_or_0()
        {
            // Plan 3 is read as well, so the write must change only the matching plan.
            Assert.True(db.SetStudyPlanFinishStatus(2, true));
            Assert.Equal("1", Finished(2));
            Assert.Equal("0", Finished(3));
            db.SetStudyPlanFinishStatus(2, false);
            Assert.Equal("0", Finished(2));
        }
    }
}
