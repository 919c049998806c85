/*
 * A single question on a paper, holding its RTF body, RTF analysis, answer text, question type,
 * choice and blank counts, and scores. Like PaperPartModel it implements IPaperItem, so it is
 * ordered by OrderNo, while QstnNo is the separate number shown in its label.
 */
using System;
using LazyTest.Db;
using System.Runtime.Serialization.Formatters.Binary;

namespace LazyTest.Model
{
    [Serializable]
   public class QstnModel:IPaperItem
   {
        public QstnModel()
        {
            
            UID= Guid.NewGuid();
        }
        /// <summary>
        /// Choice and blank counts default to 0, and content, analysis and answer stay null until
        /// set.
        /// </summary>
        public QstnModel(QstnTypes type,  string qstnTypeName, int scoreCorrect, int scoreWrong, int numOfChoices=0,int numOfBlanks=0)
        {
            
            UID = Guid.NewGuid();
            Type = type;
            NumOfChoices = numOfChoices;
            
            NumOfBlanks = numOfBlanks;
            ScoreCorrect = scoreCorrect;
            ScoreWrong = scoreWrong;
        }

       
        public string DisplayName
      {

          get { return string.Format("第{0}题", QstnNo); }
      }
      public Guid UID { get; set; }
      public string RtfContent { get; set; }
      public string RtfAnalysis { get; set; }
      public string Answer { get; set; }
      public int OrderNo { get; set; }
      public int QstnNo { get; set; }
      public QstnTypes Type { get; set; }
      public int NumOfChoices { get; set; }
      public int ScoreCorrect { get; set; }
      public int ScoreWrong { get; set; }
      public int NumOfBlanks { get; set; }
   }
}
