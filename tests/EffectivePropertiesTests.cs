/*
 * Tests effective section properties two ways: CalcEffProperties on a whole section, with and
 * without DSM strength ratios, and EffProp after ResetProp, which fills sct.PropEff with the
 * reduced area, centroid, trace, flags and messages. Expected values come from Be, a hand form of
 * the effective-width rule, applied one element at a time.
 */
using System;
using LORVIVIO.CFS;
using LORVIVIO.CFS14;
using Xunit;
using static LORVIVIO.CFS.Tests.Build;

namespace LORVIVIO.CFS.Tests
{
    public class EffectivePropertiesTests
    {
        /// <summary>ρ·w of a plate under f1 with buckling coefficient k (E 29500).</summary>
        public static double Be(double w, double t, double k, double f1)
        {
            // For w/t 120, k 4 and f1 30: λ = 0.526·120·0.0319 ≈ 2.01, which is past 0.673. So ρ ≈
            // 0.44 and the web keeps about 2.66 of its 6 in.
            double lambda = 1.052 / Math.Sqrt(k) * (w / t) * Math.Sqrt(f1 / 29500.0);
            return (lambda > 0.673) ? (1.0 - 0.22 / lambda) / lambda * w : w;
        }

        [Fact]
        public void SlenderWebReducesTheSectionUnlessDsmRatiosAreGiven()
        {
            Section sct = Lipped();
            float p = sct.Prop.A * 50f;
            PropertiesType eff = sct.CalcEffProperties(p, 0f, 0f, (short)Specification.AISI2016USLRFD);
            Assert.True(eff.A < sct.Prop.A);
            Assert.True(eff.Ix < sct.Prop.Ix);

            // DSM: Pcrl = 0.5·Py, so the local curve gives (1 - 0.15·0.5^0.4)·0.5^0.4 of A.
            sct.DSM.UseDSM = true;
            sct.DSM.Pcrl = 0.5f;
            sct.DSM.Pcrd = 2f;
            eff = sct.CalcEffProperties(p, 0f, 0f, (short)Specification.AISI2016USLRFD);
            // 0.5^0.4 ≈ 0.758, so the effective area is about 0.672 of the gross area.
            Near(sct.Prop.A * (1.0 - 0.15 * Math.Pow(0.5, 0.4)) * Math.Pow(0.5, 0.4), eff.A);
        }

        [Fact]
        public void StockySectionStaysWhole()
        {
            Section sct = Lipped(0.2f);
            PropertiesType eff = sct.CalcEffProperties(sct.Prop.A * 50f, 0f, 0f, (short)Specification.AISI2016USLRFD);
            // Every element stays fully effective, so area and both moments of inertia come back
            // exactly unchanged.
            Assert.Equal(sct.Prop.A, eff.A);
            Assert.Equal(sct.Prop.Ix, eff.Ix);
            Assert.Equal(sct.Prop.Iy, eff.Iy);
        }

        [Fact]
        public void StiffenedWebInUniformCompressionKeepsRhoW()
        {
            Section sct = Lipped();
            EffectiveProperties effProps = new EffectiveProperties();
            effProps.ResetProp(sct, 2);
            effProps.EffProp(sct, sct.Prop.A * 30f, 0f, 0f, 2, (short)Specification.AISI2016USLRFD);
            // At 30 ksi the web (w/t 120) and the flanges (w/t 40) lose width, the lips keep it.
            double lost = 0.05 * ((6.0 - Be(6.0, 0.05, 4.0, 30.0)) + 2.0 * (2.0 - Be(2.0, 0.05, 4.0, 30.0)));
            Near(sct.Prop.A - lost, sct.PropEff.A);
            // Iterate being true and the trace line together show the web was taken as a stiffened
            // element, with k 4 at the applied stress.
            Assert.True(sct.PropEff.Iterate);
            Assert.Contains("C element 5: w/t=120, f1=30 ksi, k=4", sct.PropEff.Trace);
        }

        [Fact]
        public void WebInPureBendingKeepsB1AndB2()
        {
            // A tall narrow tube: h 12, b 1, t 0.03; its flanges stay whole at 20 ksi.
            float h = 12f, t = 0.03f;
            // Four flats turning a right angle each time close into a rectangle: two 1 in flanges
            // and two 12 in webs.
            Section sct = Props(Of(Chain("T", t, true, Flat(1f, 0f), Flat(h, HalfPi), Flat(1f, 2f * HalfPi), Flat(h, 3f * HalfPi))));
            EffectiveProperties effProps = new EffectiveProperties();
            effProps.ResetProp(sct, 2);
            // Mx = 20·Ix/(h/2) puts 20 ksi at the extreme fibre. Each web then works under a
            // stress ratio of -1, where k = 4 + 2·2³ + 2·2 = 24.
            float mx = 20f * sct.Prop.Ix / (h / 2f);
            effProps.EffProp(sct, 0f, mx, 0f, 2, (short)Specification.AISI2016USLRFD);
            double be = Be(h, t, 24.0, 20.0);
            double b1 = be / 4.0, b2 = be / 2.0;
            // With w/t 400 and k 24, λ ≈ 2.24 and be ≈ 4.84. So b1 ≈ 1.21, b2 ≈ 2.42, and each web
            // loses about 2.37 in of its 6 in compressed half.
            double lost = h / 2.0 - b1 - b2;
            double area = sct.Prop.A - 2.0 * t * lost;
            Near(area, sct.PropEff.A);
            // The lost stretch of each web runs from b1 below its top to b2 above the axis.
            Near(-2.0 * t * lost * (b2 + lost / 2.0) / area, sct.PropEff.Ycg - sct.Prop.Ycg);
        }

        [Fact]
        public void UnstiffenedElementPastWtSixtyNeedsRationalAnalysis()
        {
            Section sct = Props(Of(Channel(4f, 2f, 0.03f)));
            EffectiveProperties effProps = new EffectiveProperties();
            effProps.ResetProp(sct, 0);
            // Both 2 in flanges have free edges and w/t 66.7. One call gathers one line per
            // element, in element order.
            effProps.EffProp(sct, sct.Prop.A * 10f, 0f, 0f, 0, (short)Specification.AISI2016USLRFD);
            Assert.True(sct.PropEff.RationalAnalysis);
            Assert.Equal("C element 1 w/t exceeds 60.\r\nC element 3 w/t exceeds 60.\r\n", sct.PropEff.Msg);
        }
    }
}
