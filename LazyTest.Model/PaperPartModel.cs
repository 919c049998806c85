/*
 * Describes one part of a test paper: the question type it groups, plus the choice count, blank
 * count and scores for right and wrong answers shared by its questions. It implements IPaperItem
 * alongside QstnModel, so parts and questions can share one sequence ordered by OrderNo.
 */
using System;
using LazyTest.Db;

namespace LazyTest.Model
{
	[Serializable]
	public class PaperPartModel : IPaperItem
	{
		public PaperPartModel()
		{
			
			this.UID = Guid.NewGuid();
		}
		public PaperPartModel(QstnTypes type,
			string title,
			string qstnTypeName,
			int scoreCorrect,
			int scoreWrong,
			int numOfChoices,
			int numOfBlanks)
		{
			
			this.UID = Guid.NewGuid();
			this.Type = type;
			this.Title = title;
			this.NumOfChoices = numOfChoices;
			this.NumOfBlanks = numOfBlanks;
			this.QstnTypeName = qstnTypeName;
			this.ScoreCorrect = scoreCorrect;
			this.ScoreWrong = scoreWrong;
		}
		public string DisplayName
		{
			get
			{
				// PartNo is never set by either constructor, so it reads 0 until assigned; with
				// PartNo 2 and QstnTypeName "A" this gives "第2大题,A".
				return string.Format("第{0}大题,{1}", this.PartNo, this.QstnTypeName);
			}

		}
		public Guid UID { get; set; }
		public int PartNo { get; set; }
		public int OrderNo { get; set; }
		public QstnTypes Type { get; set; }
		public string Title { get; set; }
		public string QstnTypeName { get; set; }
		public int NumOfChoices { get; set; }
		public int NumOfBlanks { get; set; }
		public int ScoreCorrect { get; set; }
		public int ScoreWrong { get; set; }
	}
}
