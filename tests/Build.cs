using System;
using LORVIVIO.CFS;
using Xunit;

// CFS.strTrace is shared state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORVIVIO.CFS.Tests
{
    /// <summary>Builds sections in code, as a caller would: centreline dimensions in inches.</summary>
    internal static class Build
    {
        public const float HalfPi = (float)(Math.PI / 2.0);

        /// <summary>A straight element, or a curved one of centreline radius r turning angle.</summary>
        public static Element Flat(float len, float ang)
        {
            Element elem = default(Element);
            elem.Len = len;
            elem.Ang = ang;
            elem.Wid = len;
            return elem;
        }

        public static Element Curve(float r, float ang, float turn)
        {
            Element elem = default(Element);
            elem.Len = r * Math.Abs(turn);
            elem.Ang = ang;
            elem.K = Math.Sign(turn) / r;
            return elem;
        }

        public static Part Chain(string name, float t, bool closed, params Element[] elems)
        {
            Part part = new Part();
            part.Name = name;
            part.Thickness = t;
            part.Closed = closed;
            part.nElem = (short)elems.Length;
            part.Element = new Element[elems.Length + 1];
            elems.CopyTo(part.Element, 1);
            return part;
        }

        /// <summary>One-part section of carbon steel: Fy in every direction, 0.6·Fy in shear.</summary>
        public static Section Of(Part part, float fy = 50f, float fu = 65f)
        {
            Section sct = new Section();
            sct.nPart = 1;
            sct.Part = new Part[] { null, part };
            for (short k = 1; k <= 5; k++)
            {
                sct.Material.Fy[k] = (k == 5) ? 0.6f * fy : fy;
                sct.Material.Eo[k] = 29500f;
                sct.Material.Fpr[k] = 0.7f * fy;
            }
            sct.Material.Fu = fu;
            return sct;
        }

        /// <summary>
        /// Lipped channel opening to the right: flat web h, flanges b, lips d (centreline), corners
        /// of centreline radius r, the chain running from the top lip's tip to the bottom one's.
        /// </summary>
        public static Part LippedChannel(float h, float b, float d, float r, float t)
        {
            float pi = (float)Math.PI;
            return Chain("C", t, false,
                Flat(d, HalfPi), Curve(r, HalfPi, HalfPi),
                Flat(b, pi), Curve(r, pi, HalfPi),
                Flat(h, 3f * HalfPi), Curve(r, 3f * HalfPi, HalfPi),
                Flat(b, 0f), Curve(r, 0f, HalfPi),
                Flat(d, HalfPi));
        }

        /// <summary>Plain channel with sharp corners: web h at x = 0, flanges b to the right.</summary>
        public static Part Channel(float h, float b, float t)
        {
            return Chain("C", t, false, Flat(b, (float)Math.PI), Flat(h, 3f * HalfPi), Flat(b, 0f));
        }

        /// <summary>The lipped channel most tests use: 6 x 2 x 0.5, r 0.25, t 0.05.</summary>
        public static Section Lipped(float t = 0.05f, float r = 0.25f)
        {
            return Props(Of(LippedChannel(6f, 2f, 0.5f, r, t)));
        }

        public static void Near(double expected, double actual, double rel = 0.001)
        {
            Assert.True(Math.Abs(actual - expected) <= rel * Math.Abs(expected), $"expected {expected}, got {actual}");
        }

        public static Section Props(Section sct)
        {
            string msg = null;
            sct.CalcProperties(ref msg, false);
            if (msg != string.Empty)
            {
                throw new InvalidOperationException(msg);
            }
            return sct;
        }
    }
}
