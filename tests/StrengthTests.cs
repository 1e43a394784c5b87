/*
 * Checks CalcStrength results for a given specification edition: tension, shear, compression and
 * flexure of a lipped channel, net rupture, holed-web kv, edition and rational-analysis factors,
 * DSM ratios, a cylinder, stainless steel, inelastic reserve, cold work and low-ductility steel.
 * Results land in sct.Strength, while CFS.strTrace holds the text of the latest call, so each
 * trace check must follow the call it tests. Expected numbers take Fy 50, Fu 65 and E 29500.
 */
using System;
using LORVIVIO.CFS;
using LORVIVIO.CFS14;
using Xunit;
using static LORVIVIO.CFS.Tests.Build;

namespace LORVIVIO.CFS.Tests
{
    public class StrengthTests
    {
        /// <summary>
        /// Specification values are cast to short, the type CalcStrength and CalcEffProperties
        /// take.
        /// </summary>
        private const short Lrfd2016 = (short)Specification.AISI2016USLRFD;

        [Fact]
        public void LippedChannelStrengthsAndTrace()
        {
            Section sct = Lipped();
            float a = sct.Prop.A;
            sct.CalcStrength(Lrfd2016);
            // Tn is yield at Fy·A, with Ωt 1.67 and φt 0.9.
            Near(50.0 * a, sct.Strength.Tn);
            Near(50.0 * a / 1.67, sct.Strength.Ta);
            Near(0.9 * 50.0 * a, sct.Strength.QTn);
            // Web h/t 120 buckles elastically: Vn = Vcr = π²·E·5.34·t³/(10.92·h); the lips yield.
            double vcr = Math.PI * Math.PI * 29500.0 * 5.34 * Math.Pow(0.05, 3) / (10.92 * 6.0);
            // 10.92 is 12(1 - 0.3²). The two 0.5 in lips yield in shear at 0.6·50 = 30 ksi, and
            // the sum is divided by Ωv 1.6.
            Near((vcr + 2.0 * 30.0 * 0.5 * 0.05) / 1.6, sct.Strength.Vay);
            // One effective-width pass at 50 ksi: web and flanges stiffened (k 4), lips whole.
            double ae = a - 0.05 * ((6.0 - EffectivePropertiesTests.Be(6.0, 0.05, 4.0, 50.0)) + 2.0 * (2.0 - EffectivePropertiesTests.Be(2.0, 0.05, 4.0, 50.0)));
            Near(ae, sct.Strength.Ae);
            Near(ae * 50.0, sct.Strength.Pno);
            // Mnxop takes the smaller of the top and bottom effective moduli.
            Near(Math.Min(sct.Strength.Sxtep, sct.Strength.Sxbep) * 50.0, sct.Strength.Mnxop);
            Assert.True(sct.Strength.Mnxop < sct.Prop.Sx * 50f);
            Near(0.9 * sct.Strength.Mnxop, sct.Strength.QMnxop);
            // Every heading and equation label must appear in the trace of this one call.
            foreach (string heading in new[] { "Axial Tension Strength", "Shear Strength", "Axial Compression Strength", "Positive Flexural Strength about X-axis", "Negative Flexural Strength about X-axis", "Positive Flexural Strength about Y-axis", "Negative Flexural Strength about Y-axis", "Bimoment Strength, C", "Eq. D2-1" })
            {
                Assert.Contains(heading, CFS.strTrace);
            }
        }

        [Fact]
        public void NetRuptureGovernsWithALargeHole()
        {
            Section sct = Of(LippedChannel(6f, 2f, 0.5f, 0.25f, 0.05f));
            sct.Part[1].Element[5].Hole = 3f;
            sct.Part[1].Element[5].Dist = 3f;
            Props(sct);
            sct.CalcStrength(Lrfd2016);
            // A 3 in hole leaves An ≈ 0.479, and 65·An ≈ 31.1 is below 50·A ≈ 31.4. So rupture
            // sets Tn, with φ 0.75.
            Near(65.0 * sct.Prop.An, sct.Strength.Tn);
            Near(0.75 * 65.0 * sct.Prop.An, sct.Strength.QTn);
        }

        [Fact]
        public void HoledWebFirstInAnOpenPartTakesItsOneNeighbour()
        {
            // 2022: kv = 4.86 - 3.63·dh/h + 0.57·a/h, a the flange beside the web: 3.045 + 0.19.
            Section sct = Of(Chain("L", 0.05f, false, Flat(6f, 3f * HalfPi), Flat(2f, 0f)));
            // The 6 in web is the first element of an open part, so element 2 is its only
            // neighbour; dh/h = 3/6 and a/h = 2/6.
            sct.Part[1].Element[1].Hole = 3f;
            sct.Part[1].Element[1].Dist = 3f;
            sct.HoleLength = 3f;
            // A spacing of 24 is well above twice the 3 in hole length.
            sct.HoleSpacing = 24f;
            Props(sct);
            sct.CalcStrength((short)Specification.AISI2022USLRFD);
            Assert.Contains("kv=3.235\t", CFS.strTrace);
        }

        [Fact]
        public void EditionsAndLimitsChooseTheFactors()
        {
            Section sct = Lipped();
            sct.CalcStrength((short)Specification.AISI2001USASD);
            // The ASD edition writes its own equation label and both factors into the trace.
            Assert.Contains("Eq. C2-1", CFS.strTrace);
            Assert.Contains("Ωt=1.67, φt=0.9\r\n", CFS.strTrace);
            // Before 2010 LRFD takes φb 0.95 where the compression flange is stiffened.
            sct.CalcStrength((short)Specification.AISI2007USLRFD);
            // Here the compression flange is stiffened, so φb is 0.95; the plain channel's flanges
            // have free edges and get 0.9.
            Near(0.95 * sct.Strength.Mnxop, sct.Strength.QMnxop);
            Section plain = Props(Of(Channel(4f, 1f, 0.1f)));
            plain.CalcStrength((short)Specification.AISI2007USLRFD);
            Near(0.9 * plain.Strength.Mnxop, plain.Strength.QMnxop);

            // Flanges of w/t 66.7 with free edges: past the limit, rational analysis.
            Section wide = Props(Of(Channel(4f, 2f, 0.03f)));
            wide.CalcStrength(Lrfd2016);
            Assert.False(wide.Strength.Qual);
            Assert.Contains("Ωt=2, φt=0.8 (rational analysis)", CFS.strTrace);
            Assert.Contains("Ωc=2, φc=0.8 (rational analysis)", CFS.strTrace);
            Near(wide.Strength.Pno / 2.0, wide.Strength.Pao);
            Assert.Contains("C element 1 w/t exceeds 60.", wide.Strength.Msg);
            wide.CalcStrength((short)Specification.AISI2016CanLSD);
            // The Canadian LSD edition keeps Ω 2 but takes φt 0.75.
            Assert.Contains("Ωt=2, φt=0.75 (rational analysis)", CFS.strTrace);
        }

        [Fact]
        public void DsmRatiosFollowTheDsmCurves()
        {
            Section sct = Lipped();
            sct.DSM.UseDSM = true;
            sct.DSM.Pcrl = 0.5f;
            sct.DSM.Mcrlxp = 0.5f;
            sct.CalcStrength(Lrfd2016);
            // 0.5^0.4 ≈ 0.758, so the curve is about 0.672, used for both compression (on A·Fy)
            // and X-axis flexure (on Sx·Fy).
            double curve = (1.0 - 0.15 * Math.Pow(0.5, 0.4)) * Math.Pow(0.5, 0.4);
            Near(curve * sct.Prop.A * 50.0, sct.Strength.Pno);
            Near(curve * sct.Prop.Sx * 50.0, sct.Strength.Mnxop);
            Assert.Contains("Eq. E3.2.1-2", CFS.strTrace);
        }

        [Fact]
        public void CylinderTakesItsClosedForm()
        {
            Section sct = Props(Of(Chain("O", 0.05f, true, Curve(3f, 0f, 4f * HalfPi))));
            sct.CalcStrength(Lrfd2016);
            // dt is the D/t ratio built from the element's Rad plus t, and e is E/Fy = 590.
            double dt = 2.0 * (sct.Part[1].Element[1].Rad + 0.05) / 0.05;
            double e = 29500.0 / 50.0;
            Near((0.037 * e / dt + 0.667) * sct.Prop.A * 50.0, sct.Strength.Pno);
            // Flexure uses the net modulus Sxn, and ring symmetry makes the negative Y-axis
            // strength equal the positive X-axis one.
            Near((0.02 * e / dt + 0.97) * 50.0 * sct.Prop.Sxn, sct.Strength.Mnxop);
            Assert.Equal(sct.Strength.Mnxop, sct.Strength.Mnyon);
        }

        [Fact]
        public void StainlessTakesItsOwnFactors()
        {
            Section sct = Lipped();
            // Austenitic steel switches the trace to the ASCE equations, with Ω 1.8 for tension
            // and compression.
            sct.Material.Steel = SteelTypes.stlAustenitic;
            sct.CalcStrength(Lrfd2016);
            Assert.Contains("ASCE Eq. 4-1", CFS.strTrace);
            Assert.Contains("Ωt=1.8, φt=0.9\r\n", CFS.strTrace);
            Assert.Contains("Ωc=1.8, φc=0.9\r\n", CFS.strTrace);
        }

        [Fact]
        public void ReserveLiftsAStockySectionUpToZxFy()
        {
            Section sct = Lipped(0.2f);
            sct.CalcStrength(Lrfd2016);
            // Without the reserve, a fully effective section stops at Sx·Fy.
            Near(sct.Prop.Sx * 50.0, sct.Strength.Mnxop);
            sct.Reserve = true;
            sct.CalcStrength(Lrfd2016);
            // With Reserve set, Mnxop rises more than 1% over Sx·Fy but stays at or below Zx·Fy.
            Assert.True(sct.Strength.Mnxop > sct.Prop.Sx * 50f * 1.01f);
            Assert.True(sct.Strength.Mnxop <= sct.Prop.Zx * 50f);
            Assert.Contains("Local inelastic reserve", CFS.strTrace);
        }

        [Fact]
        public void ColdWorkLiftsFyaOnlyForTightCorners()
        {
            Section sct = Lipped();
            sct.ColdWork = true;
            sct.CalcStrength(Lrfd2016);
            // Fu/Fy 1.3: Bc = 3.69·1.3 - 0.819·1.3² - 1.79, m = 0.192·1.3 - 0.068, R/t = 4.5.
            double fyc = (3.69 * 1.3 - 0.819 * 1.69 - 1.79) * 50.0 / Math.Pow(4.5, 0.192 * 1.3 - 0.068);
            // c is the corners' share of the area: four quarter arcs of centreline radius 0.25,
            // times t, over A.
            double c = 4.0 * 0.25 * Math.PI / 2.0 * 0.05 / sct.Prop.A;
            Near((c * fyc + (1.0 - c) * 50.0) * sct.Prop.A, sct.Strength.Tn);
            Assert.StartsWith("Cold Work of Forming\r\n", sct.strTraceCW);

            Section loose = Lipped(0.05f, 0.5f);
            loose.ColdWork = true;
            loose.CalcStrength(Lrfd2016);
            // For this section Tn stays at Fy·A and no cold-work trace is written.
            Near(50.0 * loose.Prop.A, loose.Strength.Tn);
            Assert.Equal(string.Empty, loose.strTraceCW);
        }

        [Fact]
        public void LowDuctilitySteelLowersTn()
        {
            Section sct = Props(Of(LippedChannel(6f, 2f, 0.5f, 0.25f, 0.05f), 50f, 52f));
            sct.CalcStrength(Lrfd2016);
            // Fu 52 is only 1.04·Fy, and the expected Tn uses 0.75·50 = 37.5 ksi over the gross
            // area.
            Near(37.5 * sct.Prop.A, sct.Strength.Tn);
        }
    }
}
