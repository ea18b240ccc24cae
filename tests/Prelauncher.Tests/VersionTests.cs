/*
 * Checks the comparison operators of Launcher.Version on pairs where the first version is higher
 * in one part, and on two equal versions.
 */
using Xunit;
using Version = Launcher.Version;

namespace Prelauncher.Tests
{
    public class VersionTests
    {
        [Fact]
        public void OperatorsOrderByMajorThenMinorThenPatch()
        {
            // The last pair shows that a string that does not parse ranks below 0.0.0.
            string[][] pairs = { new[] { "2.0.0", "1.9.9" }, new[] { "1.2.0", "1.1.9" }, new[] { "1.1.2", "1.1.1" }, new[] { "0.0.0", "unreadable" } };
            foreach (string[] pair in pairs)
            {
                Version newer = new Version(pair[0]), older = new Version(pair[1]);
                Assert.True(newer > older && newer >= older && older < newer && older <= newer, pair[0] + " above " + pair[1]);
                Assert.False(newer < older || newer <= older || older > newer || older >= newer, pair[0] + " above " + pair[1]);
            }
            Version same = new Version("1.2.3"), twin = new Version("1.2.3");
            Assert.True(same >= twin && same <= twin);
            // Equal versions satisfy >= and <= but neither strict operator.
            Assert.False(same > twin || same < twin);
        }
    }
}
