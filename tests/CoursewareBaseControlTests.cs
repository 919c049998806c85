/*
 * Checks that MyTestFinishedEventArgs rounds its score to a whole number: 59.5 becomes 60 and 59.4
 * becomes 59.
 */
using renledor.Coursewares.Controls;
using Xunit;

namespace renledor.Tests
{
    public class CoursewareBaseControlTests
    {
        [Fact]
        public void MyTestFinishedEventArgs_reports_the_score_as_a_whole_number()
        {
            Assert.Equal(60f, new MyTestFinishedEventArgs(59.5f).Score);
            Assert.Equal(59f, new MyTestFinishedEventArgs(59.4f).Score);
        }
    }
}
