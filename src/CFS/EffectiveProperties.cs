/*
 * Computes effective section properties by the effective-width method. ResetProp loads the
 * unreduced net or gross properties into Section.PropEff. Each EffProp call reads the stresses off
 * whatever PropEff holds, removes the ineffective stretch of every compressed flat element, and
 * writes the reduced section back into PropEff. Because PropEff is both input and output, a caller
 * resets it first and may repeat EffProp, feeding each result back, until Iterate is false or the
 * properties settle. Every reduction is measured against the mode's unreduced basis, not the
 * previous pass, so passes never compound.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// The effective-width method: each pass finds the width every flat element keeps under the
    /// stresses of the section as it stands, and leaves the reduced section in Section.PropEff.
    /// mode 0 works on the net section (holes taken out), mode 2 on the gross section.
    /// </summary>
    internal class EffectiveProperties
    {
        /// <summary>Puts the unreduced properties of the mode's basis into PropEff.</summary>
        public void ResetProp(Section sct, short mode)
        {
            // Unreduced writes only the twelve geometric fields, so the bookkeeping fields are
            // cleared here; otherwise a trace, message or LambdaMax from an earlier pass would
            // survive into the next one.
            Unreduced(sct, mode, ref sct.PropEff);
            sct.PropEff.Trace = string.Empty;
            sct.PropEff.Msg = string.Empty;
            sct.PropEff.Iterate = false;
            sct.PropEff.RationalAnalysis = false;
            sct.PropEff.LambdaMax = 0f;
        }

        /// <summary>
        /// Any mode other than 0 selects the gross properties, not just mode 2. Only the twelve
        /// geometric fields of eff are written, and every other field keeps its value.
        /// </summary>
        private static void Unreduced(Section sct, short mode, ref EffectivePropertiesType eff)
        {
            PropertiesType p = sct.Prop;
            if (mode == 0)
            {
                eff.A = p.An;
                eff.Ix = p.Ixn;
                eff.Iy = p.Iyn;
                eff.Ixy = p.Ixyn;
                eff.Sx = p.Sxn;
                eff.Sxt = p.Sxtn;
                eff.Sxb = p.Sxbn;
                eff.Sy = p.Syn;
                eff.Syl = p.Syln;
                eff.Syr = p.Syrn;
                eff.Xcg = p.Xcgn;
                eff.Ycg = p.Ycgn;
            }
            else
            {
                eff.A = p.A;
                eff.Ix = p.Ix;
                eff.Iy = p.Iy;
                eff.Ixy = p.Ixy;
                eff.Sx = p.Sx;
                eff.Sxt = p.Sxt;
                eff.Sxb = p.Sxb;
                eff.Sy = p.Sy;
                eff.Syl = p.Syl;
                eff.Syr = p.Syr;
                eff.Xcg = p.Xcg;
                eff.Ycg = p.Ycg;
            }
        }

        /// <summary>
        /// One pass under P (compression positive), Mx and My on the properties PropEff holds now.
        /// The stretches that flat elements lose are taken from the mode's unreduced section.
        /// </summary>
        public void EffProp(Section sct, float P, float Mx, float My, short mode, short Spec)
        {
            // Stresses for the whole pass come from the properties on entry. PropEff is rewritten
            // only after the loop, so every element in one pass sees the same stress field.
            EffectivePropertiesType now = sct.PropEff;
            EffectivePropertiesType basis = default(EffectivePropertiesType);
            Unreduced(sct, mode, ref basis);
            float E = sct.Material.Eo[2];
            string trace = string.Empty;
            string msg = string.Empty;
            bool lost = false;
            bool rational = false;
            float lambdaMax = 0f;
            // Sums over the lost stretches, about the basis centroid.
            double lostA = 0.0;
            double lostAx = 0.0;
            double lostAy = 0.0;
            double lostIx = 0.0;
            double lostIy = 0.0;
            double lostIxy = 0.0;
            for (short i = 1; i <= sct.nPart; i++)
            {
                Part part = sct.Part[i];
                double t = part.Thickness;
                for (short j = 1; j <= part.nElem; j++)
                {
                    Element elem = part.Element[j];
                    // Only elements with K equal to 0 are checked; any other element is never
                    // reduced and adds nothing to LambdaMax.
                    if (elem.K != 0f)
                    {
                        continue;
                    }
                    part.SectionPoint(j, 0.0, out double x1, out double y1);
                    part.SectionPoint(j, elem.Len, out double x2, out double y2);
                    // Linear stress at each end, compression positive: P/A plus each bending term
                    // about the current centroid, with Ixy unused. For example P = 10, A = 2 and
                    // no moments give 5 at both ends.
                    double fStart = P / now.A + Mx * (y1 - now.Ycg) / now.Ix + My * (x1 - now.Xcg) / now.Iy;
                    double fEnd = P / now.A + Mx * (y2 - now.Ycg) / now.Ix + My * (x2 - now.Xcg) / now.Iy;
                    double f1 = Math.Max(fStart, fEnd);
                    if (f1 <= 0.0)
                    {
                        continue;
                    }
                    double w = elem.Wid;
                    bool stiffened = part.Stiffened(j);
                    short limit = (short)(stiffened ? 500 : 60);
                    // Exceeding the w/t limit only sets the rational flag and adds a message; the
                    // element is still reduced as usual.
                    if (w / t > limit)
                    {
                        rational = true;
                        msg = msg + part.Name + " element " + Conversions.ToString(j) + " w/t exceeds " + Conversions.ToString(limit) + ".\r\n";
                    }
                    double psi = Math.Min(fStart, fEnd) / f1;
                    // For a stiffened element, psi = 1 (uniform compression) gives k = 4 and psi =
                    // −1 gives 4 + 16 + 4 = 24; an unstiffened element always uses 0.43.
                    double k = stiffened ? 4.0 + 2.0 * Math.Pow(1.0 - psi, 3.0) + 2.0 * (1.0 - psi) : 0.43;
                    // For example, k = 4, w/t = 100 and f1/E = 0.001 give λ = 0.526·100·0.0316 ≈
                    // 1.66.
                    double lambda = 1.052 / Math.Sqrt(k) * (w / t) * Math.Sqrt(f1 / E);
                    lambdaMax = (float)Math.Max(lambdaMax, lambda);
                    // Both formulas give 1 at λ = 0.673, so ρ is continuous there. λ = 1.66 gives
                    // (1 − 0.133)/1.66 ≈ 0.52, which keeps about half the width.
                    double rho = (lambda > 0.673) ? (1.0 - 0.22 / lambda) / lambda : 1.0;
                    double be = rho * w;
                    // The stretch lost, as distances from the end it is measured from: for a
                    // stiffened element b1 is kept at the f1 end and b2 next to the neutral axis
                    // (or at the f2 end); an unstiffened one keeps be from its supported end.
                    double from;
                    double to;
                    bool fromStart;
                    if (stiffened)
                    {
                        // Distances run from the more compressed end. At psi = 1, b1 and b2 are
                        // each be/2, and the stretch from be/2 to w − be/2 is lost. For psi < 0
                        // only the compressed length w/(1 − psi) counts, for example w/2 at psi =
                        // −1.
                        double b1 = be / (3.0 - psi);
                        double b2 = (psi <= -0.236) ? be / 2.0 : be - b1;
                        double compressed = (psi >= 0.0) ? w : w / (1.0 - psi);
                        from = b1;
                        to = compressed - b2;
                        fromStart = fStart >= fEnd;
                    }
                    else
                    {
                        from = be;
                        to = w;
                        // The stretch is measured from the element's start except for element 1 of
                        // an open part with more than one element. There it is measured from the
                        // far end, so be stays at that end.
                        fromStart = j > 1 | part.Closed | !(j < part.nElem);
                    }
                    // A fully effective element leaves nothing to remove; for example ρ = 1 makes
                    // be = w, so to equals from.
                    if (to <= from)
                    {
                        continue;
                    }
                    double s1 = Math.Max(0.0, fromStart ? from : elem.Len - to);
                    double s2 = Math.Min(elem.Len, fromStart ? to : elem.Len - from);
                    lost = true;
                    trace = trace + "  " + part.Name + " element " + Conversions.ToString(j) + ": w/t=" + Units.DisplayNone((float)(w / t)) + ", f1=" + Units.DisplayStress((float)f1) + ", k=" + Units.DisplayNone((float)k) + ", λ=" + Units.DisplayNone((float)lambda) + ", be=" + Units.DisplayLen1((float)be) + "\r\n";
                    // In the net section the hole's stretch is gone already.
                    double h1 = elem.Dist - elem.Hole / 2.0;
                    double h2 = elem.Dist + elem.Hole / 2.0;
                    // In the net mode, a hole overlapping the stretch splits it in two so the hole
                    // is not removed twice. For example, stretch 0..4 with hole 1..2 becomes 0..1
                    // and 2..4.
                    double[] stretches = (mode == 0 & elem.Hole > 0f & h1 < s2 & h2 > s1) ? new double[] { s1, Math.Min(h1, s2), Math.Max(h2, s1), s2 } : new double[] { s1, s2 };
                    for (int n = 0; n < stretches.Length; n += 2)
                    {
                        double len = stretches[n + 1] - stretches[n];
                        if (len <= 0.0)
                        {
                            continue;
                        }
                        // Each piece is a thin rectangle at its midpoint, rotated by the element
                        // angle. Its own inertia about the centroidal axes is added to the
                        // parallel-axis term.
                        part.SectionPoint(j, (stretches[n] + stretches[n + 1]) / 2.0, out double xm, out double ym);
                        double a = t * len;
                        double c = Math.Cos(elem.Ang);
                        double sn = Math.Sin(elem.Ang);
                        xm -= basis.Xcg;
                        ym -= basis.Ycg;
                        lostA += a;
                        lostAx += a * xm;
                        lostAy += a * ym;
                        lostIx += a * ym * ym + a * (len * len * sn * sn + t * t * c * c) / 12.0;
                        lostIy += a * xm * xm + a * (len * len * c * c + t * t * sn * sn) / 12.0;
                        lostIxy += a * xm * ym + a * c * sn * (len * len - t * t) / 12.0;
                    }
                }
            }
            ref EffectivePropertiesType eff = ref sct.PropEff;
            // With nothing lost the unreduced values stand exactly.
            Unreduced(sct, mode, ref eff);
            if (lost)
            {
                // Removing area shifts the centroid away from it. With basis A = 10 and 2 lost at
                // y = +3, lostAy = 6, area = 8 and dy = −6/8 = −0.75.
                double area = basis.A - lostA;
                double dx = -lostAx / area;
                double dy = -lostAy / area;
                eff.A = (float)area;
                eff.Xcg = (float)(basis.Xcg + dx);
                eff.Ycg = (float)(basis.Ycg + dy);
                // The lost inertia is taken about the basis centroid, so the remainder is moved to
                // the new centroid by subtracting area·dy². In the example that is 8·0.5625 = 4.5.
                eff.Ix = (float)(basis.Ix - lostIx - area * dy * dy);
                eff.Iy = (float)(basis.Iy - lostIy - area * dx * dx);
                eff.Ixy = (float)(basis.Ixy - lostIxy - area * dx * dy);
                // Moduli use the section's extreme coordinates Ymax, Ymin, Xmin and Xmax against
                // the shifted centroid; Sx and Sy keep the smaller side.
                eff.Sxt = eff.Ix / (sct.Ymax - eff.Ycg);
                eff.Sxb = eff.Ix / (eff.Ycg - sct.Ymin);
                eff.Sx = Math.Min(eff.Sxt, eff.Sxb);
                eff.Syl = eff.Iy / (eff.Xcg - sct.Xmin);
                eff.Syr = eff.Iy / (sct.Xmax - eff.Xcg);
                eff.Sy = Math.Min(eff.Syl, eff.Syr);
            }
            eff.Trace = trace;
            eff.Msg = msg;
            eff.Iterate = lost;
            eff.RationalAnalysis = rational;
            // LambdaMax is the largest λ of any compressed K = 0 element, including ones that kept
            // full width, so a fully effective section can still report a nonzero value.
            eff.LambdaMax = lambdaMax;
        }
    }
}
