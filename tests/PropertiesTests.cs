/*
 * Checks gross and net properties from CalcProperties against closed forms and hand sums: area,
 * moments of inertia, section and plastic moduli, shear centre, warping and torsion constants. The
 * shapes are a lipped channel, a plain channel, a rectangular tube and a cylinder. Also checks
 * that one call reports every geometry problem it finds, and that the Cw and J overrides replace
 * the computed values with a one-time notice.
 */
using System;
using LORVIVIO.CFS;
using Xunit;
using static LORVIVIO.CFS.Tests.Build;

namespace LORVIVIO.CFS.Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void LippedChannelGrossAndNetProperties()
        {
            float h = 6f, b = 2f, d = 0.5f, r = 0.25f, t = 0.05f;
            Section sct = Of(LippedChannel(h, b, d, r, t));
            string msg = null;
            // msg starts null, and an empty string back with SctProp true means no check failed.
            sct.CalcProperties(ref msg, false);
            Assert.Equal(string.Empty, msg);
            Assert.True(sct.SctProp);
            // By pieces about the web's mid-height: web, flanges at c + r, lips centred at
            // c - d/2 and four quarter arcs, c = h/2.
            double c = h / 2.0;
            // Each quarter arc of centreline radius r, centred at height c, adds r∫(c + r·sinθ)²dθ
            // over 0 to π/2, which is the last term.
            double ix = t * h * h * h / 12.0 + 2.0 * (b * t * (c + r) * (c + r) + b * t * t * t / 12.0)
                + 2.0 * (t * d * d * d / 12.0 + t * d * (c - d / 2.0) * (c - d / 2.0))
                + 4.0 * t * r * (c * c * Math.PI / 2.0 + 2.0 * c * r + r * r * Math.PI / 4.0);
            Near(t * (h + 2.0 * b + 2.0 * d + 2.0 * Math.PI * r), sct.Prop.A);
            Near(ix, sct.Prop.Ix);
            // The extreme fibre is the outer face of a flange, at c + r + t/2 from the axis.
            Near(ix / (c + r + t / 2.0), sct.Prop.Sx);
            // Zx sums the first moments of all pieces about the mid-height axis, which is also the
            // plastic neutral axis of this symmetric shape.
            Near(t * c * c + 2.0 * b * t * (c + r) + 2.0 * t * d * (c - d / 2.0) + 4.0 * t * r * (c * Math.PI / 2.0 + r), sct.Prop.Zx);
            // Shear centre and warping constant from a fine numerical integration of the same
            // centreline (4000 straight pieces an element).
            Near(-1.93364, sct.Prop.Xo);
            Near(5.02560, sct.Prop.Cw);

            // A 1.5 in hole at the web's mid-depth takes its own share out of the net section.
            sct.Part[1].Element[5].Hole = 1.5f;
            sct.Part[1].Element[5].Dist = h / 2f;
            sct.CalcProperties(ref msg, false);
            // The hole is centred on the axis, so Ixn drops only by the hole's own t·1.5³/12, with
            // no transfer term.
            Near(sct.Prop.A - 1.5 * t, sct.Prop.An);
            Near(sct.Prop.Ix - t * 1.5 * 1.5 * 1.5 / 12.0, sct.Prop.Ixn);
        }

        [Fact]
        public void GeometryProblemsAreAllReported()
        {
            Part part = Chain("P", 0.1f, false, Flat(2f, 0f), Flat(0f, HalfPi), Flat(2f, 2f * HalfPi), Flat(1f, 0f));
            string msg = null;
            Of(part).CalcProperties(ref msg, false);
            // Element 2 has no length, and element 3 at angle π runs back against element 4 at 0.
            // Both lines come from the one call.
            Assert.Equal("P element 2 length is zero and should be removed.\r\nP elements 3 and 4 are in opposite directions.\r\n", msg);
            Section sct = Of(Chain("P", 0.1f, false, Flat(2f, 0f), Flat(1f, 0f), Flat(1f, HalfPi)));
            sct.CalcProperties(ref msg, false);
            // Two consecutive flats at angle 0 are reported as a single run, and the failure
            // leaves SctProp false.
            Assert.Equal("P elements 1 to 2 are in the same direction and must be combined.\r\n", msg);
            Assert.False(sct.SctProp);
            // A chain with no flats is reported by its part name.
            Of(Chain("E", 0.1f, false)).CalcProperties(ref msg, false);
            Assert.Equal("E has no elements.\r\n", msg);
        }

        [Fact]
        public void OverridesAndTheirNotice()
        {
            Section sct = Of(Channel(8f, 3f, 0.1f));
            sct.CwOverride = 12f;
            sct.JOverride = 1f;
            sct.GeomChange = true;
            string msg = null;
            sct.CalcProperties(ref msg, false);
            Assert.True(sct.SctProp);
            Assert.Equal("The section geometry changed since Cw and J override values were entered. Make sure the override values are still accurate.\r\n", msg);
            // After the notice, Cw and J hold the override values rather than computed ones.
            Assert.Equal(12f, sct.Prop.Cw);
            Assert.Equal(1f, sct.Prop.J);
            // The second call reports nothing, so the notice is given once after GeomChange is
            // set.
            sct.CalcProperties(ref msg, false);
            Assert.Equal(string.Empty, msg);
        }

        [Fact]
        public void PlainChannelMatchesClosedForms()
        {
            float h = 8f, b = 3f, t = 0.1f;
            Section sct = Props(Of(Channel(h, b, t)));
            Near(t * (h + 2f * b), sct.Prop.A);
            Near(t * h * h * h / 12.0 + b * t * h * h / 2.0 + b * t * t * t / 6.0, sct.Prop.Ix);
            // For h 8 and b 3: e = 27/26 ≈ 1.04 and xcg = 9/14 ≈ 0.64, so Xo ≈ -1.68, measured
            // from the centroid toward the shear centre past the web.
            double e = 3.0 * b * b / (6.0 * b + h);
            double xcg = b * b / (h + 2.0 * b);
            Near(-e - xcg, sct.Prop.Xo);
            // For these sizes Cw = 0.1·27·64·25/312 ≈ 13.8.
            Near(t * Math.Pow(b, 3) * h * h * (3.0 * b + 2.0 * h) / (12.0 * (6.0 * b + h)), sct.Prop.Cw);
        }

        [Fact]
        public void TubesMatchClosedForms()
        {
            float b = 4f, h = 6f, t = 0.1f;
            Section tube = Props(Of(Chain("T", t, true, Flat(b, 0f), Flat(h, HalfPi), Flat(b, 2f * HalfPi), Flat(h, 3f * HalfPi))));
            // This is Bredt's 4(bh)²t/(2(b + h)); for b 4, h 6 and t 0.1 it gives 11.52.
            Near(2.0 * t * b * b * h * h / (b + h), tube.Prop.J);
            // The closed cell warps far less than an open one: Cw = b²h²t(b - h)²/(24(b + h)).
            Near(b * b * h * h * t * (b - h) * (b - h) / (24.0 * (b + h)), tube.Prop.Cw);
            // Double symmetry puts the shear centre on the centroid.
            Assert.True(Math.Abs(tube.Prop.Xo) < 1E-4 & Math.Abs(tube.Prop.Yo) < 1E-4);
            float r = 3f;
            Section cyl = Props(Of(Chain("O", t, true, Curve(r, 0f, 4f * HalfPi))));
            Assert.True(cyl.IsCylinder());
            // A thin ring of centreline radius r gives Ix = πr³t.
            Near(Math.PI * r * r * r * t, cyl.Prop.Ix);
            double ri = r - t / 2.0, ro = ri + t;
            // ri and ro are the inner and outer radii, half a thickness either side of the
            // centreline.
            Near(cyl.Prop.A * 0.75 * (ro * ro + ri * ri) / (ro * ro + ro * ri + ri * ri), cyl.Prop.Avx);
        }
    }
}
