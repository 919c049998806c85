using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using renledor.AddInViews;
using renledor.Contracts;

namespace renledor.AddInSideAdapters
{
    /// <summary>
    /// Hands a lesson (the add-in view) to the host through the contract, and passes the lesson's
    /// TestFinished on to every handler the host registered, with its score.
    /// </summary>
    [AddInAdapter]
    public class CoursewareViewToContractAdapter : ContractBase, ICoursewareContract
    {
        private readonly ICourseware _view;
        private readonly Dictionary<ITestFinishedHandlerContract, ContractHandle> _handlers =
            new Dictionary<ITestFinishedHandlerContract, ContractHandle>();

        public CoursewareViewToContractAdapter(ICourseware view)
        {
            _view = view;
            _view.TestFinished += View_TestFinished;
        }

        private void View_TestFinished(object sender, TestFinishedEventArgs e)
        {
            foreach (ITestFinishedHandlerContract handler in new List<ITestFinishedHandlerContract>(_handlers.Keys))
            {
                handler.TestFinished(e.Score);
            }
        }

        public void Initialize(float score, bool isTestMode)
        {
            _view.Initialize(score, isTestMode);
        }

        public INativeHandleContract GetCourseware()
        {
            return FrameworkElementAdapters.ViewToContractAdapter(_view.GetCourseware());
        }

        public void Unload()
        {
            _view.Unload();
        }

        public void AddTestFinishedHandler(ITestFinishedHandlerContract handler)
        {
            // The handle keeps the host's handler alive across the boundary while it is registered.
            _handlers[handler] = new ContractHandle(handler);
        }

        public void RemoveTestFinishedHandler(ITestFinishedHandlerContract handler)
        {
            ContractHandle handle;
            if (_handlers.TryGetValue(handler, out handle))
            {
                _handlers.Remove(handler);
                handle.Dispose();
            }
        }
    }
}
