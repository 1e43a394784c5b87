using System;
using LORVIVIO.CFS;
using LORVIVIO.CFS14;

namespace LORVIVIO.CFS.Example
{
    /// <summary>
    /// Builds a lipped channel in code, computes its properties with the licence check on and,
    /// where they were computed, its design strengths to AISI 2016 US LRFD.
    /// </summary>
    internal static class Program
    {
        private static Element Elem(float len, double ang, float k)
        {
            Element elem = default(Element);
            elem.Len = len;
            elem.Ang = (float)ang;
            elem.K = k;
            // The design rules use the flat width; a corner has none.
            elem.Wid = (k == 0f) ? len : 0f;
            return elem;
        }

        private static void Main()
        {
            // 8 in deep, 2.5 in flanges, 0.75 in lips, 0.0713 in thick, corners of 0.1875 in inside
            // radius: flat widths and centreline corners.
            float t = 0.0713f;
            float r = 0.1875f + t / 2f;
            float corner = (float)(r * Math.PI / 2.0);
            Part part = new Part();
            part.Name = "Channel";
            part.Thickness = t;
            part.nElem = 9;
            part.Element = new Element[]
            {
                default(Element),
                Elem(0.75f - r - t / 2f, Math.PI / 2.0, 0f), Elem(corner, Math.PI / 2.0, 1f / r),
                Elem(2.5f - 2f * r - t, Math.PI, 0f), Elem(corner, Math.PI, 1f / r),
                Elem(8f - 2f * r - t, 1.5 * Math.PI, 0f), Elem(corner, 1.5 * Math.PI, 1f / r),
                Elem(2.5f - 2f * r - t, 0.0, 0f), Elem(corner, 0.0, 1f / r),
                Elem(0.75f - r - t / 2f, Math.PI / 2.0, 0f),
            };
            Section sct = new Section();
            sct.nPart = 1;
            sct.Part = new Part[] { null, part };
            for (short k = 1; k <= 4; k++)
            {
                sct.Material.Fy[k] = 50f;
                sct.Material.Eo[k] = 29500f;
            }
            sct.Material.Fy[5] = 30f;
            sct.Material.Eo[5] = 29500f;
            sct.Material.Fu = 65f;

            string msg = string.Empty;
            sct.CalcProperties(ref msg);
            Console.WriteLine("CalcProperties: " + (msg.Length > 0 ? msg.Trim() : "done"));
            if (!sct.SctProp)
            {
                return;
            }
            Console.WriteLine("A=" + sct.Prop.A + " in^2, Ix=" + sct.Prop.Ix + " in^4, Sx=" + sct.Prop.Sx + " in^3, Xo=" + sct.Prop.Xo + " in, J=" + sct.Prop.J + " in^4, Cw=" + sct.Prop.Cw + " in^6");
            CFS.blnTraceEffProp = true;
            sct.CalcStrength((short)Specification.AISI2016USLRFD);
            Console.WriteLine("φTn=" + sct.Strength.QTn + " k, φVny=" + sct.Strength.QVny + " k, φPno=" + sct.Strength.QPno + " k, φMnxo=" + sct.Strength.QMnxop + " k-in");
            Console.WriteLine(CFS.strTrace);
        }
    }
}
