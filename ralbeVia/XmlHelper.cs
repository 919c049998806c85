/*
 * Reads and updates exam-training data kept as XML files in the current user's application data
 * folder, one file per table, and implements IDBHelper over them. Every query builds a file path
 * with GetFileString, loads the whole file, selects the record elements under dataroot by table
 * name and copies their child fields into model objects. Writes go through UpdateData, which
 * reloads the file, changes the matching records and saves it again. TestSubject and StudyPlan
 * objects returned here keep handlers attached, so changing their status properties writes
 * straight back to the file.
 */
using System;
using System.Collections.Generic;
using renledorDB;
using renledorDB.Model;
using System.Xml;
using System.Windows.Documents;
using System.Windows.Markup;
using System.IO;

namespace ralbeVia
{
    public class XmlHelper : IDBHelper
    {
        //厂商名
        public static string manufacture = "dravero";
        //产品名
        public static string product = "会计电算化";

        //在当前用户应用程序数据目录下创建指定的厂商文件夹，如果已存在则不创建

        public static void CreateManufactureFolderIfNotExists()
        {   
            string m_Manufacture = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), manufacture);
            if (!Directory.Exists(m_Manufacture))
            {
                Directory.CreateDirectory(m_Manufacture);
            }
        }

        //在指定的厂商文件夹下创建指定的产品文件夹，如果已存在则不创建

        public static void CreateProductFolderIfNotExists()
        { 
            // Creating the product folder on its own would also create the manufacturer folder,
            // but GetFileString calls both methods in order anyway.
            string m_Product = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), manufacture,product);
            if (!Directory.Exists(m_Product))
            {
                Directory.CreateDirectory(m_Product);
            }
        }

        //返回数据文件的完整物理位置

        private string GetFileString(string DataName)
        {
            CreateManufactureFolderIfNotExists();
            CreateProductFolderIfNotExists();

            // For DataName "KAOTI" the result is ApplicationData\dravero\会计电算化\Data\KAOTI.z. The
            // Data subfolder is not created here, so the file has to exist there already before
            // anything can load it.
            string m_Product = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), manufacture, product);
            return Path.Combine(m_Product, "Data", DataName + ".z");
        }


        //保存Xml文档

        private bool Save(string DataName, XmlDocument doc) 
        {          
            
            // Any exception from the write is turned into false, and the Set* methods pass that
            // result on to their callers.
            try
            {
                doc.Save(GetFileString(DataName));
                return true;
            }
            catch
            {
                return false;
            }
        }

        //返回节点的InnerText

        private string GetDocString(string DataName, string ComName) 
        {
            XmlDocument m_Doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or entities
            // named in the file.
            m_Doc.XmlResolver = null;
            m_Doc.Load(GetFileString(DataName));
            // GetExaminationIntro, for example, reads /dataroot/KAOSHIJIANJIE/KAOSHIJIANJIE, the
            // first KAOSHIJIANJIE record's field of the same name.
            string docXPath = "/dataroot/" + DataName + "/" + ComName;
            return m_Doc.SelectSingleNode(docXPath).InnerText;
        }

        //返回整个XmlDocument的节点列表

        private XmlNodeList GetDocNodeList(string DataName) 
        {
            XmlDocument m_Doc = new XmlDocument();
            m_Doc.XmlResolver = null;
            m_Doc.Load(GetFileString(DataName));
            // Each record is one element named after its table directly under dataroot, and its
            // fields are child elements read by name.
            string docXPath = "/dataroot/" + DataName;
            return m_Doc.SelectNodes(docXPath);
        
        }

        //在Xml文档中更新指定数据

        private bool UpdateData(string DataName, string whereziduan, string tiaojia, string updateziduan, object updatevalue)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            // Each update reloads the file from disk and saves the whole document, so every call
            // is a full read-modify-write.
            xmldoc.Load(GetFileString(DataName));

            XmlNode xn = xmldoc.DocumentElement;
            // Walks every child of the root, not just elements named DataName, and updates every
            // record whose key matches, not only the first.
            foreach (XmlNode n in xn)
            {
                if (n.SelectSingleNode(whereziduan).InnerText == tiaojia)
                {
                    // The value is written as text, so the 1 or 0 passed by the Set* methods
                    // becomes "1" or "0".
                    n.SelectSingleNode(updateziduan).InnerText = updatevalue.ToString();
                }
            }

            return Save(DataName, xmldoc);
        }

        //返回XmlNode下某节点的InnerText

        private string GetNodeContent(XmlNode n, string NodeName)
        {
            return n.SelectSingleNode(NodeName).InnerText;
        }

        //根据不同的查询条件给方法传入整个XmlDocument的节点列表

        private void FillTestSubjectsList(XmlNodeList nodelist, ref List<TestSubject> subjects, string ziduanName, object ziduanValue)
        {
            foreach (XmlNode n in nodelist)
            {
                // An empty field name turns the filter off and adds every node, which is how the
                // random query fetches all questions.
                if (ziduanName != "")
                {
                    // The filter value is compared as text, so testChapterId 3 matches only a
                    // field whose text is exactly "3".
                    if (n.SelectSingleNode(ziduanName).InnerText == ziduanValue.ToString())
                    {
                        FillSubjectForNode(ref subjects, n);
                    }
                }
                else
                {
                    FillSubjectForNode(ref subjects, n);
                }
            }
        }

        //用查询到的数据填充TestSubjects

        private void FillSubjectForNode(ref List<TestSubject> subjects, XmlNode n)
        {
            TestSubject s = new TestSubject();
            s.Code = n.SelectSingleNode("KAOTIBIANHAO").InnerText;

            // The three status fields use "0" for false, "1" for true and "2" for null. Any other
            // text leaves the property unassigned.
            switch (n.SelectSingleNode("KAOTILIANXITONGGUO").InnerText)
            {
                case "0":
                    s.IsPracticePassing = false;
                    break;
                case "1":
                    s.IsPracticePassing = true;
                    break;
                case "2":
                    s.IsPracticePassing = null;
                    break;
            }

            switch (n.SelectSingleNode("KAOTICESHITONGGUO").InnerText)
            {
                case "0":
                    s.IsTestPassing = false;
                    break;
                case "1":
                    s.IsTestPassing = true;
                    break;
                case "2":
                    s.IsTestPassing = null;
                    break;
            }

            switch (n.SelectSingleNode("KAOTISHIJUANTONGGUO").InnerText)
            {
                case "0":
                    s.IsExamPassing = false;
                    break;
                case "1":
                    s.IsExamPassing = true;
                    break;
                case "2":
                    s.IsExamPassing = null;
                    break;
            }

            // The handler is attached after the three status properties are set, so those initial
            // assignments never reach TestSubject_PropertyChanged and rewrite the file. The
            // property names raised by the later assignments are not among the names the handler
            // acts on.
            s.PropertyChanged += TestSubject_PropertyChanged;

            s.Name = n.SelectSingleNode("KAOTIMINGCHENG").InnerText;
            s.Request = n.SelectSingleNode("KAOTIYAOQIU").InnerText;
            // float.Parse and Convert.ToInt32 read the text using the current culture and throw if
            // it is not a number.
            s.Score = float.Parse(n.SelectSingleNode("KAOTIFENSHU").InnerText);
            s.SourceFile = n.SelectSingleNode("KAOTIWENJIAN").InnerText;
            s.TestChapterID = Convert.ToInt32(n.SelectSingleNode("KAOTIZHANGJIE").InnerText);
            s.TestPaper = Convert.ToInt32(n.SelectSingleNode("DUIYINGKAOJUAN").InnerText);

            subjects.Add(s);
        }

        //当TestSubject的PropertyChanged事件触发时执行的操作

        private void TestSubject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            TestSubject subject = sender as TestSubject;

            // Code is the value matched against KAOTIBIANHAO when the new status is written.
            string subjectCode = subject.Code;

            if (e.PropertyName.Equals("IsPracticePassing"))
            {
                // Only true or false is written back, as 1 or 0; the "2" state is never produced
                // by this path.
                this.SetTestSubjectPracticePassingStatus(subjectCode, subject.IsPracticePassing.Value);
            }
            else if (e.PropertyName.Equals("IsTestPassing"))
            {
                this.SetTestSubjectTestPassingStatus(subjectCode, subject.IsTestPassing.Value);
            }
            else if (e.PropertyName.Equals("IsExamPassing"))
            {
                this.SetTestSubjectExamPassingStatus(subjectCode, subject.IsExamPassing.Value);
            }

        }

       //获取考试介绍

        public string GetExaminationIntro()
        {
            // All five introduction getters read fields of the single KAOSHIJIANJIE record.
            return GetDocString("KAOSHIJIANJIE","KAOSHIJIANJIE");
        }

        //获取考试内容

        public string GetExaminationSubject()
        {
            return GetDocString("KAOSHIJIANJIE","KAOSHIKEMU");
        }

        //获取考试特点

        public string GetExaminationFeatures()
        {
            return GetDocString("KAOSHIJIANJIE", "KAOSHITEDIAN");
        }

        //获取考试实施

        public string GetExaminationImplementation()
        {
            return GetDocString("KAOSHIJIANJIE", "KAOSHISHISHI");
        }

        //获取考试证书

        public string GetExaminationCertificate()
        {
            return GetDocString("KAOSHIJIANJIE", "KAOSHIZHENGSHU");
        }

        //获取全部大纲

        public IList<Outline> FindAllOutlines()
        {           
            XmlNodeList m_List = GetDocNodeList("KAOSHIDAGANG");
            List<Outline> Outlines = new List<Outline>();
            if (m_List.Count > 0)
            {
                Outline line;
                foreach (XmlNode n in m_List)
                {
                    line = new Outline();
                    line.Chapter = GetNodeContent(n, "ZHANGJIE");
                    //知识点
                    line.Content = GetNodeContent(n, "NEIRONG");
                    //行号
                    line.ID = Convert.ToInt32(GetNodeContent(n, "ID"));
                    //格式化内容
                    line.XamlContent = (FlowDocument)XamlReader.Parse(line.Content);


                    Outlines.Add(line);
                }
            }
            return Outlines;
        }

        //根据Id获取大纲内容

        public string GetOutlineContentById(int id)
        {
            return GetContentById("KAOSHIDAGANG", id);
        }

        //根据Id获取计划内容

        public string GetPlanContentById(int id)
        {
            return GetContentById("XUEXIJIHUA", id);
        }

        //返回ID相符的记录的NEIRONG，没有则返回空串

        private string GetContentById(string DataName, int id)
        {
            // The first record whose ID matches wins, and a missing ID gives an empty string
            // rather than an exception.
            foreach (XmlNode n in GetDocNodeList(DataName))
            {
                if (Convert.ToInt32(GetNodeContent(n, "ID")) == id)
                {
                    return GetNodeContent(n, "NEIRONG");
                }
            }
            return "";
        }

        //获取全部计划

        public IList<StudyPlan> FindAllPlan()
        {
            XmlNodeList m_List = GetDocNodeList("XUEXIJIHUA");
            List<StudyPlan> StudyPlans = new List<StudyPlan>();
            if (m_List.Count > 0)
            {
                StudyPlan plan;
                foreach (XmlNode n in m_List)
                {
                    plan = new StudyPlan();
                    plan.Chapter = GetNodeContent(n, "ZHANGJIE");
                    plan.Content = GetNodeContent(n, "NEIRONG");
                    plan.ID = Convert.ToInt32(GetNodeContent(n, "ID"));
                    plan.XamlContent = (FlowDocument)XamlReader.Parse(plan.Content);
                    // WANCHENG holds 1 or 0, as SetStudyPlanFinishStatus writes it.
                    plan.IsFinished = Convert.ToBoolean(Convert.ToInt32(GetNodeContent(n, "WANCHENG")));

                    // Subscribing after IsFinished is set keeps the initial load from writing each
                    // plan back to the file.
                    plan.PropertyChanged += StudyPlan_PropertyChanged;

                    StudyPlans.Add(plan);
                }
            }
            return StudyPlans;
        }

        //当StudyPlan中的PropertyChanged事件触发时的操作

        private void StudyPlan_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            StudyPlan plan = sender as StudyPlan;
            // Every change raised by a plan rewrites its WANCHENG field, whichever property
            // changed.
            SetStudyPlanFinishStatus(plan.ID, plan.IsFinished);
        }

        //根据知识点的Id与学习的状态设置知识点的学习状态

        public bool SetStudyPlanFinishStatus(int id, bool isFinish)
        {
            return UpdateData("XUEXIJIHUA", "ID", id.ToString(), "WANCHENG", isFinish ? 1 : 0);
        }

        //获取所有试题章节

        public IList<TestChapter> FindAllTestChapters()
        {
            List<TestChapter> ChaptList = new List<TestChapter>();
            XmlNodeList m_List = GetDocNodeList("KAOTIZHANGJIE");
            if (m_List.Count > 0)
            {
                TestChapter testchapter;
                foreach (XmlNode n in m_List)
                {
                    testchapter = new TestChapter();
                    //章节
                    testchapter.ChapterID = Convert.ToInt32(GetNodeContent(n, "ZHANGJIE"));
                    //章节名称
                    testchapter.ChapterName = GetNodeContent(n, "MINGCHENG");

                    ChaptList.Add(testchapter);
                }
            }
            return ChaptList;
        }

         //根据试题章节查询试题

        public IList<TestSubject> FindAllTestSubjectsByTestChapter(int testChapterId)
        {
            XmlNodeList m_List = GetDocNodeList("KAOTI");
            List<TestSubject> subjects = new List<TestSubject>();
            if (m_List.Count > 0)
            {
                FillTestSubjectsList(m_List, ref subjects, "KAOTIZHANGJIE", testChapterId);
            }
            return subjects;
        }

        //查询曾做错过的试题

        public IList<TestSubject> FindAllTestSubjectsOfWrongTest()
        {
            XmlNodeList m_List = GetDocNodeList("KAOTI");
            List<TestSubject> subjects = new List<TestSubject>();
            if (m_List.Count > 0)
            {
                // Only "0", meaning false, is selected, so questions whose test status is "2"
                // (null) are left out.
                FillTestSubjectsList(m_List, ref subjects, "KAOTICESHITONGGUO", "0");
            }
            return subjects;
        }

        //获取曾考错过的试题

        public IList<TestSubject> FindAllTestSubjectsOfWrongExam()
        {
            XmlNodeList m_List = GetDocNodeList("KAOTI");
            List<TestSubject> subjects = new List<TestSubject>();
            if (m_List.Count > 0)
            {
                FillTestSubjectsList(m_List, ref subjects, "KAOTISHIJUANTONGGUO", "0");
            }
            return subjects;
        }

        //根据试题名称模糊查询试题

        public IList<TestSubject> FindAllTestSubjectsBySearch(string name)
        {
            XmlNodeList m_List = GetDocNodeList("KAOTI");
            List<TestSubject> subjects = new List<TestSubject>();
            foreach (XmlNode n in m_List)
            {
                // IndexOf with an empty name returns 0, so an empty search returns every question.
                if (GetNodeContent(n, "KAOTIMINGCHENG").IndexOf(name) > -1)
                {
                    FillSubjectForNode(ref subjects, n);
                }
            }
            return subjects;
        }

        //传入试题与关卡状态获取更新的状态

        public bool SetTestSubjectTestPassingStatus(string code, bool isPassing)
        {
            // Questions are found by their KAOTIBIANHAO code. If several records share a code, all
            // of them are updated.
            return UpdateData("KAOTI", "KAOTIBIANHAO", code, "KAOTICESHITONGGUO", isPassing ? 1 : 0);
        }

        //传入试题与练习状态获取更新的状态

        public bool SetTestSubjectPracticePassingStatus(string code, bool isPassing)
        {
            return UpdateData("KAOTI", "KAOTIBIANHAO", code, "KAOTILIANXITONGGUO", isPassing ? 1 : 0);
        }

        //传入试题与考试状态获取更新的状态

        public bool SetTestSubjectExamPassingStatus(string code, bool isPassing)
        {
            return UpdateData("KAOTI", "KAOTIBIANHAO", code, "KAOTISHIJUANTONGGUO", isPassing ? 1 : 0);
        }

        //根据考卷查询试题

        public IList<TestSubject> FindAllTestSubjectsByTestPaper(int testPaperNumber)
        {
            List<TestSubject> subjects = new List<TestSubject>();
            XmlNodeList m_Subjects = GetDocNodeList("KAOTI");
            // KAOJUANKAOTI links papers to questions by KAOJUANID and KAOTIID, where KAOTIID
            // matches the question's ID field, not its code.
            XmlNodeList m_KAOJUANKAOTIList = GetDocNodeList("KAOJUANKAOTI");
            foreach (XmlNode n in m_Subjects)
            {
                foreach (XmlNode ndx in m_KAOJUANKAOTIList)
                {
                    // Results follow KAOTI order, and a question linked to the same paper twice is
                    // added twice.
                    if (GetNodeContent(ndx, "KAOJUANID").Equals(testPaperNumber.ToString()) && GetNodeContent(ndx, "KAOTIID").Equals(GetNodeContent(n, "ID")))
                    {
                        FillSubjectForNode(ref subjects, n);
                    }
                }
            }
            return subjects;
        }

        #region 随机试题获取15道题目

        //随机数生成器

        private static Random r = new Random();

        //返回15道题目

        public IList<TestSubject> FindAllTestSubjectsByRandom()
        {
            XmlNodeList m_Subjects = GetDocNodeList("KAOTI");
            int subjectCount = m_Subjects.Count;
            List<TestSubject> subjects = new List<TestSubject>();
            // With 15 or fewer questions, all of them are returned in file order, and the "0"
            // value is ignored because the field name is empty.
            if (subjectCount <= 15)
            {
                FillTestSubjectsList(m_Subjects, ref subjects, "", "0");
            }
            else
            {
                int[] rs = new int[15];
                for (int i = 0; i < rs.Length; i++)
                {
                    //第一个产生随机数
                    if (i == 0)
                    {
                        rs[i] = r.Next(0, subjectCount);
                    }
                    else
                    {
                        //判断再次产生的随机数是否重复
                        int j = 0;
                        int t = r.Next(0, subjectCount);

                        // On a clash with an earlier pick, a new number is drawn and j is set to
                        // -1, so the loop's j++ restarts the check at index 0 against all earlier
                        // picks. For example, if picks {4, 9} already exist and 9 is drawn, a new
                        // draw is checked against both 4 and 9 again.
                        for (; j < i; j++)
                        {
                            if (rs[j] == t)
                            {
                                t = r.Next(0, subjectCount);
                                j = -1;
                            }
                        }
                        rs[i] = t;
                    }
                }

                //为随机数进行排序，以便按顺移查询试题
                for (int i = 0; i < rs.Length - 1; i++)
                {
                    for (int j = i + 1; j < rs.Length; j++)
                    {
                        if (rs[j] < rs[i])
                        {
                            int temp = rs[i];
                            rs[i] = rs[j];
                            rs[j] = temp;
                        }
                    }
                }

                for (int i = 0; i < rs.Length; i++)
                {
                    // Indexes are distinct and lie in 0 to subjectCount - 1, so exactly 15
                    // different questions are added.
                    FillSubjectForNode(ref subjects, m_Subjects[rs[i]]);
                }
            }

            return subjects;
        }

        #endregion
    }
}
