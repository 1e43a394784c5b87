using System;
using LORVIVIO.CFS;
using Xunit;
using static LORVIVIO.CFS.Tests.Build;

namespace LORVIVIO.CFS.Tests
{
    public class PropertiesTests
    {
        private static void Near(double expected, double actual, double rel = 0.001)
        {
            Assert.True(Math.Abs(actual - expected) <= rel * Math.Abs(expected), $"expected {expected}, got {actual}");
        }

        [Fact]
        public void PlainChannelMatchesClosedForms()
        {
            float h = 8f, b = 3f, t = 0.1f;
            Section sct = Props(Of(Channel(h, b, t)));
            Near(t * (h + 2f * b), sct.Prop.A);
            Near(t * h * h * h / 12.0 + b * t * h * h / 2.0 + b * t * t * t / 6.0, sct.Prop.Ix);
            double e = 3.0 * b * b / (6.0 * b + h);
            double xcg = b * b / (h + 2.0 * b);
            Near(-e - xcg, sct.Prop.Xo);
            Near(t * Math.Pow(b, 3) * h * h * (3.0 * b + 2.0 * h) / (12.0 * (6.0 * b + h)), sct.Prop.Cw);
        }

        [Fact]
        public void TubesMatchClosedForms()
        {
            float b = 4f, h = 6f, t = 0.1f;
            Section tube = Props(Of(Chain("T", t, true, Flat(b, 0f), Flat(h, HalfPi), Flat(b, 2f * HalfPi), Flat(h, 3f * HalfPi))));
            Near(2.0 * t * b * b * h * h / (b + h), tube.Prop.J);
            float r = 3f;
            Section cyl = Props(Of(Chain("O", t, true, Curve(r, 0f, 4f * HalfPi))));
            Assert.True(cyl.IsCylinder());
            Near(Math.PI * r * r * r * t, cyl.Prop.Ix);
        }
    }
}
