/*
 * Checks that NumToChn writes digit strings as Chinese numerals, including ten on its own and
 * fifteen as ten plus five.
 */
using renledor.Helper;
using Xunit;

namespace renledor.Tests
{
    public class NumFormatTests
    {
        [Theory]
        [InlineData("1", "一")]
        [InlineData("10", "十")]
        [InlineData("15", "十五")]
        public void NumToChnWritesTheExamQuestionNumber(string num, string chn)
        {
            Assert.Equal(chn, new NumFormat().NumToChn(num));
        }
    }
}
