using System;

namespace renledor.Helper
{
    /// <summary>
    /// Carries the exception CoursewareHelper met while loading a courseware.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
