using System;
using System.Collections.Generic;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// The section's inputs and results, and the geometry steps of CalcProperties.
    /// </summary>
    internal partial class Section
    {
        public MaterialType Material;
        public DSMType DSM;
        public PropertiesType Prop;
        public EffectivePropertiesType PropEff;
        public StrengthType Strength;
        public StressType Stress;
        /// <summary>Parts 1 to nPart.</summary>
        public short nPart;
        public Part[] Part;
        /// <summary>Length of the holes along the member and their spacing (centre to centre).</summary>
        public float HoleLength;
        public float HoleSpacing;
        /// <summary>Cw used instead of the computed one when above 0; J when above the computed J.</summary>
        public float CwOverride;
        public float JOverride;
        /// <summary>Set by the caller when geometry or material changes after overrides or DSM values were entered.</summary>
        public bool GeomChange;
        public bool GeomChangeDSM;
        /// <summary>Lets CalcStrength use the inelastic reserve capacity in bending.</summary>
        public bool Reserve;
        /// <summary>Lets CalcStrength use the strength increase from cold work of forming.</summary>
        public bool ColdWork;
        /// <summary>True once CalcProperties has computed every property.</summary>
        public bool SctProp;
        /// <summary>Outermost points of the section, in section axes.</summary>
        public float Xmin;
        public float Xmax;
        public float Ymin;
        public float Ymax;
        /// <summary>The cold-work block of the trace, set by ColdWorkStress.</summary>
        public string strTraceCW = string.Empty;

        public Section()
        {
            Material.Fy = new float[6];
            Material.Eo = new float[6];
            Material.Fpr = new float[6];
        }

        /// <summary>
        /// Sets Xmin, Xmax, Ymin and Ymax from every centreline, half the thickness either side
        /// included.
        /// </summary>
        public void Extents()
        {
            Xmin = float.MaxValue;
            Xmax = float.MinValue;
            Ymin = float.MaxValue;
            Ymax = float.MinValue;
            for (short i = 1; i <= nPart; i++)
            {
                Part part = Part[i];
                float dx = part.XPosition - part.Xcg;
                float dy = part.YPosition - part.Ycg;
                foreach (Part.Piece p in part.Pieces(false))
                {
                    double len = Math.Sqrt((p.X2 - p.X1) * (p.X2 - p.X1) + (p.Y2 - p.Y1) * (p.Y2 - p.Y1));
                    float halfX = (float)(part.Thickness / 2.0 * Math.Abs(p.Y2 - p.Y1) / len);
                    float halfY = (float)(part.Thickness / 2.0 * Math.Abs(p.X2 - p.X1) / len);
                    Xmin = Math.Min(Xmin, (float)Math.Min(p.X1, p.X2) + dx - halfX);
                    Xmax = Math.Max(Xmax, (float)Math.Max(p.X1, p.X2) + dx + halfX);
                    Ymin = Math.Min(Ymin, (float)Math.Min(p.Y1, p.Y2) + dy - halfY);
                    Ymax = Math.Max(Ymax, (float)Math.Max(p.Y1, p.Y2) + dy + halfY);
                }
            }
        }

        /// <summary>A cylinder is one closed part holding a single curved element.</summary>
        public bool IsCylinder()
        {
            return nPart == 1 && Part[1].Closed && Part[1].nElem == 1 && Part[1].Element[1].K != 0f;
        }

        /// <summary>
        /// Plastic moduli, gross and net: Z = ∫|distance| dA about the axis that halves the area.
        /// </summary>
        public void PlasticModulus()
        {
            Prop.Zx = PlasticModulus(false, true);
            Prop.Zy = PlasticModulus(false, false);
            Prop.Zxn = PlasticModulus(true, true);
            Prop.Zyn = PlasticModulus(true, false);
        }

        private float PlasticModulus(bool net, bool aboutX)
        {
            // Each piece's area is spread evenly between the coordinates of its ends.
            List<double[]> spans = new List<double[]>();
            double total = 0.0;
            double lo = double.MaxValue;
            double hi = double.MinValue;
            for (short i = 1; i <= nPart; i++)
            {
                Part part = Part[i];
                double shift = aboutX ? part.YPosition - part.Ycg : part.XPosition - part.Xcg;
                foreach (Part.Piece p in part.Pieces(net))
                {
                    double c1 = (aboutX ? p.Y1 : p.X1) + shift;
                    double c2 = (aboutX ? p.Y2 : p.X2) + shift;
                    spans.Add(new double[] { Math.Min(c1, c2), Math.Max(c1, c2), p.Area });
                    total += p.Area;
                    lo = Math.Min(lo, Math.Min(c1, c2));
                    hi = Math.Max(hi, Math.Max(c1, c2));
                }
            }
            // Bisection for the axis with half the area on either side.
            for (short k = 1; k <= 100; k++)
            {
                double axis = (lo + hi) / 2.0;
                double below = 0.0;
                foreach (double[] span in spans)
                {
                    if (span[1] - span[0] < 1E-12)
                    {
                        below += (span[0] < axis) ? span[2] : 0.0;
                    }
                    else
                    {
                        below += span[2] * Math.Min(1.0, Math.Max(0.0, (axis - span[0]) / (span[1] - span[0])));
                    }
                }
                if (below < total / 2.0)
                {
                    lo = axis;
                }
                else
                {
                    hi = axis;
                }
            }
            double c = (lo + hi) / 2.0;
            double z = 0.0;
            foreach (double[] span in spans)
            {
                if (c <= span[0])
                {
                    z += span[2] * ((span[0] + span[1]) / 2.0 - c);
                }
                else if (c >= span[1])
                {
                    z += span[2] * (c - (span[0] + span[1]) / 2.0);
                }
                else
                {
                    z += span[2] * (Math.Pow(span[1] - c, 2.0) + Math.Pow(c - span[0], 2.0)) / (2.0 * (span[1] - span[0]));
                }
            }
            return (float)z;
        }
    }
}
