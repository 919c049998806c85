using System.AddIn.Contract;
using System.AddIn.Pipeline;

namespace renledor.Contracts
{
    /// <summary>
    /// The courseware as it crosses the add-in boundary: the lesson's UI travels as a native
    /// handle contract, and the end of a test reaches the host through a handler it registers.
    /// </summary>
    [AddInContract]
    public interface ICoursewareContract : IContract
    {
        void Initialize(float score, bool isTestMode);
        INativeHandleContract GetCourseware();
        void Unload();
        void AddTestFinishedHandler(ITestFinishedHandlerContract handler);
        void RemoveTestFinishedHandler(ITestFinishedHandlerContract handler);
    }

    /// <summary>
    /// The host side's receiver of TestFinished, called with the score of the test that ended.
    /// </summary>
    public interface ITestFinishedHandlerContract : IContract
    {
        void TestFinished(float score);
    }
}
