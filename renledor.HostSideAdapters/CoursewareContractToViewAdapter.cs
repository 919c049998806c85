using System;
using System.AddIn.Pipeline;
using System.Windows;
using renledor.Contracts;
using renledor.HostViews;

namespace renledor.HostSideAdapters
{
    /// <summary>
    /// The host's view of a lesson loaded as an add-in: calls go through the contract, and the
    /// lesson's TestFinished comes back as this view's event, carrying the score.
    /// </summary>
    [HostAdapter]
    public class CoursewareContractToViewAdapter : ICourseware
    {
        private readonly ICoursewareContract _contract;
        private readonly ContractHandle _handle;

        public event EventHandler<TestFinishedEventArgs> TestFinished;

        public CoursewareContractToViewAdapter(ICoursewareContract contract)
        {
            _contract = contract;
            // Keeps the add-in alive for as long as the host holds this view.
            _handle = new ContractHandle(contract);
            _contract.AddTestFinishedHandler(new TestFinishedHandler(this));
        }

        public void Initialize(float score, bool isTestMode)
        {
            _contract.Initialize(score, isTestMode);
        }

        public FrameworkElement GetCourseware()
        {
            return FrameworkElementAdapters.ContractToViewAdapter(_contract.GetCourseware());
        }

        public void Unload()
        {
            _contract.Unload();
        }

        private void OnTestFinished(float score)
        {
            if (TestFinished != null)
            {
                TestFinished(this, new HostTestFinishedEventArgs(score));
            }
        }

        /// <summary>
        /// Receives the add-in's TestFinished across the boundary.
        /// </summary>
        private class TestFinishedHandler : ContractBase, ITestFinishedHandlerContract
        {
            private readonly CoursewareContractToViewAdapter _owner;

            public TestFinishedHandler(CoursewareContractToViewAdapter owner)
            {
                _owner = owner;
            }

            public void TestFinished(float score)
            {
                _owner.OnTestFinished(score);
            }
        }
    }

    /// <summary>
    /// The host view's TestFinishedEventArgs, holding the score that came across the boundary.
    /// </summary>
    public class HostTestFinishedEventArgs : TestFinishedEventArgs
    {
        private readonly float _score;

        public HostTestFinishedEventArgs(float score)
        {
            _score = score;
        }

        public override float Score
        {
            get { return _score; }
        }
    }
}
