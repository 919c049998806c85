/*
 * Declares the System.AddIn base view that add-ins implement to supply WPF courseware, configured
 * with a score and test-mode flag.
 */
using System;
using System.AddIn.Pipeline;
using System.Windows;

namespace renledor.AddInViews
{
    [AddInBase()]
    public interface ICourseware
    {
        event EventHandler<TestFinishedEventArgs> TestFinished;
        void Initialize(float score, bool isTestMode);
        FrameworkElement GetCourseware();
        void Unload();
    }
}
