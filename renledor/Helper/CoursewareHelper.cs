using System;
using System.AddIn.Hosting;
using System.IO;
using renledor.HostViews;

namespace renledor.Helper
{
    /// <summary>
    /// Loads a lesson through System.AddIn from the Pipeline folder beside the program, each in its
    /// own application domain, and passes its TestFinished on to the boards.
    /// </summary>
    public static class CoursewareHelper
    {
        public static event EventHandler<TestFinishedEventArgs> TestFinished;
        public static event EventHandler<ExceptionEventArgs> ExceptionOccured;

        /// <summary>
        /// The add-in whose full class name is sourceFile, initialized; null after raising
        /// ExceptionOccured when it cannot be found or loaded.
        /// </summary>
        public static ICourseware GetCoursewareEx(string sourceFile, float score, bool isTestMode)
        {
            try
            {
                string pipeline = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pipeline");
                AddInStore.Update(pipeline);
                foreach (AddInToken token in AddInStore.FindAddIns(typeof(ICourseware), pipeline))
                {
                    if (token.AddInFullName == sourceFile)
                    {
                        ICourseware courseware = token.Activate<ICourseware>(AddInSecurityLevel.FullTrust);
                        courseware.TestFinished += Courseware_TestFinished;
                        courseware.Initialize(score, isTestMode);
                        return courseware;
                    }
                }
                throw new FileNotFoundException("找不到课件：" + sourceFile);
            }
            catch (Exception ex)
            {
                if (ExceptionOccured != null)
                    ExceptionOccured(null, new ExceptionEventArgs(ex));
                return null;
            }
        }

        public static void UnloadCourseware(ICourseware courseware)
        {
            if (courseware == null)
                return;
            courseware.TestFinished -= Courseware_TestFinished;
            courseware.Unload();
            AddInController.GetAddInController(courseware).Shutdown();
        }

        private static void Courseware_TestFinished(object sender, TestFinishedEventArgs e)
        {
            if (TestFinished != null)
                TestFinished(sender, e);
        }
    }
}
