using System;
using renledor.AddInViews;

namespace renledor.Coursewares.Controls
{
    /// <summary>
    /// What every lesson UI offers its add-in class: the score and mode handed in by the host,
    /// and the finish that carries the result back.
    /// </summary>
    public interface ICoursewareControl
    {
        float Score { get; set; }
        bool IsTestMode { get; set; }
        void Initialize();
        event EventHandler<TestFinishedEventArgs> TestFinished;
    }

    /// <summary>
    /// The result a lesson raises. The system takes whole-number scores, so the score handed in
    /// is reported rounded.
    /// </summary>
    public class MyTestFinishedEventArgs : TestFinishedEventArgs
    {
        private readonly float _score;

        public MyTestFinishedEventArgs(float score)
        {
            _score = (float)Math.Round(score, MidpointRounding.AwayFromZero);
        }

        public override float Score
        {
            get { return _score; }
        }
    }
}
