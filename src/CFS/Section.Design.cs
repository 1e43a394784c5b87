using System;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// Design stresses and the limits that CalcStrength applies.
    /// </summary>
    internal partial class Section
    {
        /// <summary>
        /// Design yield stress in a direction. A carbon steel with Fu/Fy below 1.08 (low
        /// ductility) takes the lesser of 0.75·Fy and 60 ksi.
        /// </summary>
        public float DesignFy(StressDirections dir, Specifications spec)
        {
            float fy = Material.Fy[(int)dir];
            if (Material.IsCarbon() & Material.Fu / Material.Fy[2] < 1.08f)
            {
                fy = Math.Min(0.75f * fy, 60f);
            }
            return fy;
        }

        /// <summary>
        /// Design tensile strength; a low-ductility carbon steel takes the lesser of 0.75·Fu and
        /// 62 ksi.
        /// </summary>
        public float DesignFu(Specifications spec)
        {
            float fu = Material.Fu;
            if (Material.IsCarbon() & Material.Fu / Material.Fy[2] < 1.08f)
            {
                fu = Math.Min(0.75f * fu, 62f);
            }
            return fu;
        }

        /// <summary>
        /// Fills Stress with the design yield stresses. Where ColdWork asks for it, for a carbon
        /// steel with Fu/Fy of 1.2 or more whose every corner has Rad/t up to 7 and turns no more
        /// than 120°, the full-section Fya = C·Fyc + (1 − C)·Fy (at most Fu) replaces them all.
        /// </summary>
        public void ColdWorkStress(Specifications spec)
        {
            float fy = DesignFy(StressDirections.dirLC, spec);
            Stress.Fyat = DesignFy(StressDirections.dirLT, spec);
            Stress.Fyacn = fy;
            Stress.Fyaxpn = fy;
            Stress.Fyaxnn = fy;
            Stress.Fyaypn = fy;
            Stress.Fyaynn = fy;
            strTraceCW = string.Empty;
            float ratio = Material.Fu / Material.Fy[2];
            if (!ColdWork | !Material.IsCarbon() | ratio < 1.2f)
            {
                return;
            }
            double bc = 3.69 * ratio - 0.819 * ratio * ratio - 1.79;
            double m = 0.192 * ratio - 0.068;
            double cornerArea = 0.0;
            double cornerForce = 0.0;
            for (short i = 1; i <= nPart; i++)
            {
                float t = Part[i].Thickness;
                for (short j = 1; j <= Part[i].nElem; j++)
                {
                    Element elem = Part[i].Element[j];
                    if (elem.K == 0f)
                    {
                        continue;
                    }
                    if (elem.Rad / t > 7f | Math.Abs(elem.K * elem.Len) > 2.0 * Math.PI / 3.0 + 1E-06)
                    {
                        return;
                    }
                    cornerArea += t * elem.Len;
                    cornerForce += t * elem.Len * bc * Material.Fy[2] / Math.Pow(elem.Rad / t, m);
                }
            }
            float c = (float)(cornerArea / Prop.A);
            float fyc = (float)((cornerArea > 0.0) ? cornerForce / cornerArea : 0.0);
            float fya = Math.Min(c * fyc + (1f - c) * Material.Fy[2], Material.Fu);
            Stress.Fyat = fya;
            Stress.Fyacn = fya;
            Stress.Fyaxpn = fya;
            Stress.Fyaxnn = fya;
            Stress.Fyaypn = fya;
            Stress.Fyaynn = fya;
            strTraceCW = "Cold Work of Forming\r\n";
            strTraceCW = strTraceCW + "  C=" + Units.DisplayNone(c) + ", Fyc=" + Units.DisplayStress(fyc) + "\r\n";
            strTraceCW = strTraceCW + "  Fya=" + Units.DisplayStress(fya) + "\r\n" + "\r\n";
        }

        /// <summary>
        /// True when the section lies within the limits under which the specification's own Ω
        /// and φ apply to the action: P not 0 is compression, Mx and My pick the side in
        /// compression by their sign, all three 0 the whole section. Effective-width limits are
        /// w/t up to 500 stiffened and 60 unstiffened; DSM limits are Eo/Fy above 340 in
        /// compression and 421 in bending.
        /// </summary>
        public bool CheckLimits(short Spec, bool dsm, float P, float Mx, float My)
        {
            if (dsm)
            {
                return Material.Eo[2] / Material.Fy[2] > ((P != 0f) ? 340f : 421f);
            }
            bool whole = P != 0f | (Mx == 0f & My == 0f);
            for (short i = 1; i <= nPart; i++)
            {
                Part part = Part[i];
                for (short j = 1; j <= part.nElem; j++)
                {
                    Element elem = part.Element[j];
                    if (elem.K != 0f)
                    {
                        continue;
                    }
                    part.SectionPoint(j, 0.0, out double x1, out double y1);
                    part.SectionPoint(j, elem.Len, out double x2, out double y2);
                    bool compressed = whole | (Mx > 0f & Math.Max(y1, y2) > Prop.Ycg) | (Mx < 0f & Math.Min(y1, y2) < Prop.Ycg) | (My > 0f & Math.Max(x1, x2) > Prop.Xcg) | (My < 0f & Math.Min(x1, x2) < Prop.Xcg);
                    if (compressed & elem.Wid / part.Thickness > (part.Stiffened(j) ? 500f : 60f))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the compression flange is unstiffened for bending under a load along dir
        /// (dirY bends about X, dirX about Y); sign +1 compresses the top or the right side. The
        /// flange is the flat elements on that side of the centroid lying nearer parallel to the
        /// bending axis than across it; any of them (all false) or every one (all true) decides.
        /// </summary>
        public bool IsUnstiffened(LoadDirections dir, short sign, bool all)
        {
            bool found = false;
            bool any = false;
            bool every = true;
            for (short i = 1; i <= nPart; i++)
            {
                Part part = Part[i];
                for (short j = 1; j <= part.nElem; j++)
                {
                    Element elem = part.Element[j];
                    if (elem.K != 0f)
                    {
                        continue;
                    }
                    part.SectionPoint(j, elem.Len / 2.0, out double xm, out double ym);
                    double along = Math.Abs(Math.Cos(elem.Ang));
                    double across = Math.Abs(Math.Sin(elem.Ang));
                    double side = ym - Prop.Ycg;
                    if (dir == LoadDirections.dirX)
                    {
                        along = Math.Abs(Math.Sin(elem.Ang));
                        across = Math.Abs(Math.Cos(elem.Ang));
                        side = xm - Prop.Xcg;
                    }
                    if (along <= across | side * sign <= 0.0)
                    {
                        continue;
                    }
                    found = true;
                    any = any | !part.Stiffened(j);
                    every = every & !part.Stiffened(j);
                }
            }
            return all ? found & every : any;
        }
    }
}
