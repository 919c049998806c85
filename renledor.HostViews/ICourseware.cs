using System.AddIn.Pipeline;
using System.Windows;

namespace renledor.HostViews {
    /// <summary>
    /// Abstract rather than sealed so that the host view does not fix a concrete type; the pipeline
    /// adapter supplies the implementation that carries the score across the add-in boundary.
    /// </summary>
    public abstract class TestFinishedEventArgs : System.EventArgs {

        /// <summary>
        /// Carries the result of the test that just ended, as distinct from the best earlier score
        /// that was passed to Initialize.
        /// </summary>
        public abstract float Score { get; }
    }

    /// <summary>
    /// Marks this interface as the host-side view for System.AddIn discovery, so that the pipeline
    /// can bind add-ins to it.
    /// </summary>
    [AddInBase()]
    public interface ICourseware {
        /// <summary>
        /// This event is used when the courseware is added in test mode. Once the user has finished taking
        /// the test this event should be raised by the add-in. The highest used generic is used for the event args which
        /// allows future changes to be added backwards compatible.
        /// </summary>
        event System.EventHandler<TestFinishedEventArgs> TestFinished;
        /// <summary>
        /// Intializes the add-in.
        /// </summary>
        /// <param name="score">
        /// The highest score the user got from each test he has taken from this add-in. It is up to the add-in to make sure the
        /// appropriate tests are taken into account when displaying the numbers.
        /// </param>
        /// <param name="isTestMode">
        /// True, if this add-in is getting added in a test scenario. In this case the GetCourseware function
        /// should return the java script bases RTE exam spec compliant courseware (see the exercises) and the TestFinished event
        /// should be implemented. If set to false, the GetCourseware function should return a graphical representation of the
        /// courseware and no user interaction is required as the course author takes over that part.
        /// </param>
        void Initialize(float score, bool isTestMode);

        /// <summary>
        /// This function is called when the host adds the courseware to the user interface. If the isTestMode parameter is set
        /// to true, the RTE compliant JavaScript bases courseware should be prepared and returned. If it is set
        /// to false, the courseware outline should be returned as a WPF element.
        /// </summary>
        /// <returns>
        /// Either the courseware in test mode, or the outline representation if not in test mode.
        /// </returns>
        FrameworkElement GetCourseware();
        /// <summary>
        /// Gets called when the host unloads the add-in.
        /// </summary>
        void Unload();
    }
}
