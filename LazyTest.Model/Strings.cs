/*
 * Holds the Chinese captions and messages shown to users by the UI and by validation. The members
 * are public static fields, not constants, so any code can reassign them at runtime.
 */
namespace LazyTest.Model
{
	public class Strings
	{
		/// <summary>
		/// Captions for the course and paper views: list, create, edit and delete.
		/// </summary>
		public static string ListCourse = "课程列表";
		public static string NewCourse = "新建课程";
		public static string EditCourse = "编辑课程";
		public static string ListPaper = "试卷列表";
		public static string NewPaper = "新建试卷";
		public static string DelPaper = "删除试卷";
		public static string EditPaper = "编辑试卷";
		/// <summary>
		/// Course and paper checks: missing names or titles, duplicates, items not found, and
		/// deletes blocked by child items.
		/// </summary>
		public static string InvalidLevel = "Level非法";
		public static string CourseNameExists = "已经存在同名课程";
		public static string CourseNotFound = "没有找到该课程";
		public static string CourseHasPapers = "该课程下已经存在一张或多张试卷，不能删除，可以先删除试卷。";
		public static string CourseNameNeeded = "需要填写课程名称";
		public static string PaperTitleExists = "该课程下已经存在同名试卷";
		public static string PaperNotFound = "没有找到该试卷";
		public static string PaperHasPrts = "该试卷下已经有大题或者题目，不能删除，除非该";
		public static string PaperTitleNeeded = "需要填写试卷标题";
		public static string CourseUIDNeeded = "需要选择课程";
		public static string NoPaperSelected = "您没有选择任何试卷";
		public static string NoCourseSelected = "没有选择任何课程";
		public static string CourseTypeNeeded = "需要选择课程类型";
		public static string InsertQstnWithoutParts = "该位置没有大题，不能添加试题;请先添加大题";
		public static string InsertQstnAtInvalidPosition = "不能在该位置添加试题";
		public static string InsertCaseAtInvalidPosition = "不能在该位置添加案例";
		public static string InsertCaseWithoutParts = "该位置没有大题，不能添加案例，请先添加大题";
		public static string PaperItemNotFound = "该试卷项不存在";
		/// <summary>
		/// Answer-format messages for each question type, grouped by the SC, MC, JM and FB
		/// prefixes, covering format, range and blank count.
		/// </summary>
		public static string SCWrongAnswerFormat = "单选题答案格式不正确";
		public static string SCAnswerOutOfRange = "单选题答案超出选项范围";
		public static string MCWrongAnswerFormat = "多选题答案数量不正确";
		public static string McAnswerOutOfRange = "多选题答案超出范围";
		public static string JMWrongAnswerFormat = "判断题答案格式不正确";
		public static string FBWrongAnswerFormat = "填空题答案格式不正确";
		public static string FbWrongAnswerLength = "填空题答案与填空数量不匹配";
		public static string QstnRtfContentNeeded = "需要输入试题内容";
		/// <summary>
		/// Limits on a paper part: blank count and correct score above 0, choice count from 3 to 6,
		/// and a required type name.
		/// </summary>
		public static string PaperPartNumOfBlanksInvalid = "填空数量必须大于0";
		public static string PaperPartNumOfChoicesInvalid = "选项数量应当在3和6指尖";
		public static string PaperPartScoreCorrectInvalid = "回答正确得分应当大于0";
		public static string PaperPartQstnTypeNameNeeded = "必须填写大题题型名称";
		public static string EditPaperContent = "编辑试卷内容";
		/// <summary>
		/// Rules for a whole paper: it can't be empty, must start with a part, and each part needs
		/// at least one question.
		/// </summary>
		public static string PapersFirstElementShouldBePart = "试卷的第一个元素必须是大题，请插入一个大题";
		public static string PaperCannotBeEmpty = "试卷不能为空";
		public static string CannotDeletePartWhenItHasQstn = "该大题下已经有试题，不能删除";
		public static string PaperPartMustHaveQstn = "任何大题必须有一个以上的试题,请添加试题或删除空的大题";
		/// <summary>
		/// Login messages for a wrong or missing user name or password.
		/// </summary>
		public static string InvalidUserNameOrPassword = "错误的用户名或密码";
		public static string PasswordNeeded = "需要输入密码";
		public static string UserNameNeeded = "需要输入用户名";
		public static string PaperPartQstnTypeLengthInvalid = "试卷类型名称应在10个字以内";
		public static string LTCourseHasNoCourse = "没有找到对应的课程资源";
		public static string InvalidPaper_PrtMissing = "试卷格式错误";

		
	}
}
