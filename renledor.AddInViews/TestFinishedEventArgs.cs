/*
 * Abstract event data for TestFinished whose only payload is a Score supplied by subclasses.
 */
using System;

namespace renledor.AddInViews
{
    public abstract class TestFinishedEventArgs : EventArgs
    {
        public abstract float Score { get; }
    }
}
