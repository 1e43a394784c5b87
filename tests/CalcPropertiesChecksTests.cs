/*
 * Checks that CalcProperties stops at the first failed input check and reports only that check's
 * message. Called without the second argument, it stops at the licence message and leaves SctProp
 * false.
 */
using LORVIVIO.CFS;
using Xunit;
using static LORVIVIO.CFS.Tests.Build;

namespace LORVIVIO.CFS.Tests
{
    public class CalcPropertiesChecksTests
    {
        [Fact]
        public void LicenceRefusalStopsEverything()
        {
            Section sct = Of(Channel(8f, 3f, 0.1f));
            string msg = null;
            sct.CalcProperties(ref msg);
            Assert.Equal("License is no longer available.\r\n", msg);
            Assert.False(sct.SctProp);
        }

        [Fact]
        public void EachEarlyCheckGivesItsOwnMessage()
        {
            string msg = null;
            Section sct = Of(Channel(8f, 3f, 0.1f));
            // msg is reused across these calls, and each expected value holds exactly one message,
            // so every call replaces msg rather than appending to it.
            sct.Material.Eo[3] = 4000f;
            sct.CalcProperties(ref msg, false);
            Assert.Equal("Yield strain exceeds 0.01.\r\n", msg);

            sct = Of(Channel(8f, 3f, 0.1f));
            // With Fy at 50, a shear yield of 41 is over 0.8·50 = 40.
            sct.Material.Fy[5] = 41f;
            sct.CalcProperties(ref msg, false);
            Assert.Equal("Shear yield greater than 0.8Fy.\r\n", msg);

            // A tensile strength of 151 is over 3·50 = 150.
            sct = Of(Channel(8f, 3f, 0.1f), 50f, 151f);
            sct.CalcProperties(ref msg, false);
            Assert.Equal("Tensile strength exceeds 3Fy.\r\n", msg);

            sct = Of(Channel(8f, 3f, 0.1f));
            sct.HoleLength = 4f;
            // A spacing of 7.9 is just under 2·4 = 8.
            sct.HoleSpacing = 7.9f;
            sct.CalcProperties(ref msg, false);
            Assert.Equal("Hole spacing less than twice the hole length.\r\n", msg);

            sct = Of(Channel(8f, 3f, 0.1f));
            sct.nPart = 0;
            sct.CalcProperties(ref msg, false);
            Assert.Equal("Section has no parts.\r\n", msg);
            Assert.False(sct.SctProp);
        }
    }
}
