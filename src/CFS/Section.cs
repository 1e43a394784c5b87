/*
 * Checks a section's material limits, hole layout and part/element geometry, then combines every
 * part's own properties into gross and net section properties stored on Prop. The checks run in
 * stages, and each stage runs only if the earlier ones left the message text empty. The material
 * and hole checks return at the first failure, while the element checks gather every problem they
 * find. SctProp is cleared at entry and set only after every property and the plastic modulus are
 * done. The GeomChange and GeomChangeDSM flags are read and cleared at the end to add warnings.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace LORVIVIO.CFS;

internal partial class Section
{
    /// <summary>
    /// Reports problems through strMsg and success through SctProp. A non-empty strMsg does not
    /// mean failure, because the two warnings at the end are added after SctProp becomes true. When
    /// blnCheckLicense is false the license check is skipped.
    /// </summary>
    public void CalcProperties(ref string strMsg, bool blnCheckLicense = true)
    {
        // The accumulators form a gross set and a net set whose names end in n. The per-part loop
        // adds to both, and after the loop they are turned into values about the section centroid.
        float angleDiff = default(float);
        float x = default(float);
        float y = default(float);
        float sumA = default(float);
        float sumAx = default(float);
        float sumAy = default(float);
        float sumAxx = default(float);
        float sumAyy = default(float);
        float sumAxy = default(float);
        float sumX3 = default(float);
        float sumY3 = default(float);
        float sumXY2 = default(float);
        float sumYX2 = default(float);
        float sumAvx = default(float);
        float sumAvy = default(float);
        float sumIx = default(float);
        float sumIy = default(float);
        float sumIxXo = default(float);
        float sumIyYo = default(float);
        float sumCw = default(float);
        float sumJ = default(float);
        float sumAn = default(float);
        float sumAnx = default(float);
        float sumAny = default(float);
        float sumAnxx = default(float);
        float sumAnyy = default(float);
        float sumAnxy = default(float);
        float sumX3n = default(float);
        float sumY3n = default(float);
        float sumXY2n = default(float);
        float sumYX2n = default(float);
        float sumIxn = default(float);
        float sumIyn = default(float);
        float sumIxnXon = default(float);
        float sumIynYon = default(float);
        float sumCwn = default(float);
        float sumJn = default(float);
        // Reset first so that every early return leaves SctProp false and strMsg holding only this
        // call's messages.
        strMsg = string.Empty;
        SctProp = false;
        if (blnCheckLicense && !CFS.CheckLicense())
        {
            strMsg += "License is no longer available.\r\n";
            return;
        }
        // Material arrays are read from index 1. Each of Fy[1..4] must stay at or below 1% of the
        // matching Eo. For example, Fy 60 with Eo 5000 gives a strain of 0.012, so the method
        // returns with this message.
        short k = 1;
        do
        {
            if ((double)Material.Fy[k] > 0.01 * (double)Material.Eo[k])
            {
                strMsg += "Yield strain exceeds 0.01.\r\n";
                return;
            }
            k++;
        }
        while (k <= 4);
        // These three checks compare against different entries: FyMin, then Fy[2]. Each one
        // returns at once, so at most one of these messages is ever reported.
        if ((double)Material.Fy[5] > 0.8 * (double)Material.FyMin)
        {
            strMsg += "Shear yield greater than 0.8Fy.\r\n";
            return;
        }
        if ((double)Material.Fu > 3.0 * (double)Material.Fy[2])
        {
            strMsg += "Tensile strength exceeds 3Fy.\r\n";
            return;
        }
        if ((double)HoleSpacing < 2.0 * (double)HoleLength)
        {
            strMsg += "Hole spacing less than twice the hole length.\r\n";
            return;
        }
        if (nPart == 0)
        {
            strMsg += "Section has no parts.\r\n";
            return;
        }
        // Checked arithmetic makes the short counters throw instead of wrapping. Parts and
        // elements are indexed from 1. Unlike the checks above, this pass keeps going and reports
        // every bad part or element.
        checked
        {
            for (short i = 1; i <= nPart; i++)
            {
                if (Part[i].nElem == 0)
                {
                    strMsg = strMsg + Part[i].Name + " has no elements.\r\n";
                }
                Part part = Part[i];
                for (short j = 1; j <= part.nElem; j++)
                {
                    if ((double)part.Element[j].Len == 0.0)
                    {
                        strMsg = strMsg + part.Name + " element " + Conversions.ToString(j) + " length is zero and should be removed.\r\n";
                    }
                    if ((double)part.Element[j].Wid < 0.0)
                    {
                        strMsg = strMsg + part.Name + " element " + Conversions.ToString(j) + " is too short.\r\n";
                    }
                    short next;
                    // A closed part wraps the last element back to element 1 for the angle test.
                    // An open part has no element after its last one, so the loop stops there.
                    if (j == part.nElem)
                    {
                        if (!part.Closed)
                        {
                            break;
                        }
                        next = 1;
                    }
                    else
                    {
                        next = (short)(j + 1);
                    }
                    // If the two angles differ by more than 2π, one turn is removed, so a
                    // difference of 3π becomes π. A result within 0.0001 of π means the elements
                    // double back on each other. For example, angles 0.5 and 0.5+π are flagged.
                    angleDiff = Math.Abs(part.Element[next].Ang - part.Element[j].Ang);
                    if ((double)angleDiff > Math.PI * 2.0)
                    {
                        angleDiff = (float)((double)angleDiff - Math.PI * 2.0);
                    }
                    if (Math.Abs(Math.PI - angleDiff) < 0.0001f)
                    {
                        strMsg = strMsg + part.Name + " elements " + Conversions.ToString(j) + " and " + Conversions.ToString(next) + " are in opposite directions.\r\n";
                    }
                }
            }
        }
        // This stage runs only when the first pass added nothing. That also guarantees every part
        // has at least one element, so Element[1] and Element[nElem] below exist.
        if (Strings.Len(strMsg) <= 0)
        {
            checked
            {
                for (short i = 1; i <= nPart; i++)
                {
                    Part part = Part[i];
                    short firstSame = 0;
                    short lastSame = 0;
                    // Finds runs of consecutive elements pointing the same way. firstSame marks
                    // where a run starts, and lastSame is set when the run breaks or reaches the
                    // last element.
                    for (short j = 1; j <= part.nElem - 1; j++)
                    {
                        // The sine of half the angle difference is near zero only when the angles
                        // match modulo 2π. Opposite directions give a sine of 1 and do not match.
                        // Both elements must have K equal to zero to count.
                        if ((Math.Abs(Math.Sin((part.Element[j].Ang - part.Element[j + 1].Ang) / 2f)) < 0.0001f) & (part.Element[j].K == 0f) & (part.Element[j + 1].K == 0f))
                        {
                            if (firstSame == 0)
                            {
                                firstSame = j;
                            }
                            if (j + 1 == part.nElem)
                            {
                                lastSame = part.nElem;
                            }
                        }
                        else if (firstSame > 0)
                        {
                            lastSame = j;
                        }
                        // Example with six elements where 2, 3 and 4 share a direction: at j=2
                        // firstSame becomes 2, j=3 also matches, and at j=4 the pair 4/5 fails, so
                        // lastSame is 4 and "2 to 4" is reported. Both markers are then reset for
                        // the next run.
                        if (lastSame > firstSame)
                        {
                            strMsg = strMsg + part.Name + " elements " + Conversions.ToString(firstSame) + " to " + Conversions.ToString(lastSame) + " are in the same direction and must be combined.\r\n";
                            firstSame = 0;
                            lastSame = 0;
                        }
                    }
                    // For closed parts, the seam pair (last element, first element) is tested
                    // separately. A run that crosses the seam is therefore reported as this pair
                    // plus any run found inside the loop.
                    if ((part.Closed && Math.Abs(Math.Sin((part.Element[part.nElem].Ang - part.Element[1].Ang) / 2f)) < 0.0001f) & (part.Element[part.nElem].K == 0f) & (part.Element[1].K == 0f))
                    {
                        strMsg = strMsg + part.Name + " elements 1 and " + Conversions.ToString(part.nElem) + " are in the same direction and must be combined.\r\n";
                    }
                }
                // Properties are computed only when neither check stage produced a message.
                if (Strings.Len(strMsg) <= 0)
                {
                    Prop.FlatWidth = 0f;
                    for (short i = 1; i <= nPart; i++)
                    {
                        Part part = Part[i];
                        // The part must compute its own properties before any of its fields below
                        // are read.
                        part.CalcProperties(true);
                        // The code uses XPosition/YPosition as the position of the part's gross
                        // centroid. Each part term is moved to the section axes with the
                        // parallel-axis rule.
                        x = part.XPosition;
                        y = part.YPosition;
                        // FlatWidth adds each part's area divided by its thickness.
                        Prop.FlatWidth += part.A / part.Thickness;
                        sumA += part.A;
                        sumAx += part.A * x;
                        sumAy += part.A * y;
                        sumAxx += part.A * x * x + part.Iy;
                        sumAyy += part.A * y * y + part.Ix;
                        sumAxy += part.A * x * y + part.Ixy;
                        // Third moments are shifted as ∫(x+X)³ = SAX3 + 3X·Iy + A·X³. The 3X²∫x
                        // term drops because the part's moments are taken about its own centroid.
                        // The mixed sums follow the same expansion using Ix and Ixy.
                        sumX3 += part.SAX3 + 3f * part.Iy * x + part.A * x * x * x;
                        sumY3 += part.SAY3 + 3f * part.Ix * y + part.A * y * y * y;
                        sumXY2 += part.SAXY2 + part.Ix * x + 2f * part.Ixy * y + part.A * x * y * y;
                        sumYX2 += part.SAYX2 + part.Iy * y + 2f * part.Ixy * x + part.A * y * x * x;
                        sumAvx += part.Avx;
                        sumAvy += part.Avy;
                        sumIx += part.Ix;
                        sumIy += part.Iy;
                        // Shear-centre offsets are weighted by each part's Ix or Iy. Dividing by
                        // sumIx or sumIy later gives a stiffness-weighted shear-centre position.
                        sumIxXo += part.Ix * (x + part.Xo);
                        sumIyYo += part.Iy * (y + part.Yo);
                        sumCw += part.Cw;
                        sumJ += part.J;
                        // The net centroid sits at the gross position shifted by Xcgn − Xcg. So
                        // the net sums use the same parallel-axis forms around that point.
                        x = part.XPosition - part.Xcg + part.Xcgn;
                        y = part.YPosition - part.Ycg + part.Ycgn;
                        sumAn += part.An;
                        sumAnx += part.An * x;
                        sumAny += part.An * y;
                        sumAnxx += part.An * x * x + part.Iyn;
                        sumAnyy += part.An * y * y + part.Ixn;
                        sumAnxy += part.An * x * y + part.Ixyn;
                        sumX3n += part.SAX3n + 3f * part.Iyn * x + part.An * x * x * x;
                        sumY3n += part.SAY3n + 3f * part.Ixn * y + part.An * y * y * y;
                        sumXY2n += part.SAXY2n + part.Ixn * x + 2f * part.Ixyn * y + part.An * x * y * y;
                        sumYX2n += part.SAYX2n + part.Iyn * y + 2f * part.Ixyn * x + part.An * y * x * x;
                        sumIxn += part.Ixn;
                        sumIyn += part.Iyn;
                        sumIxnXon += part.Ixn * (x + part.Xon);
                        sumIynYon += part.Iyn * (y + part.Yon);
                        sumCwn += part.Cwn;
                        sumJn += part.Jn;
                    }
                    Prop.A = sumA;
                    // With zero total area these float divisions give infinity or NaN rather than
                    // throwing.
                    Prop.Xcg = sumAx / sumA;
                    Prop.Ycg = sumAy / sumA;
                    // Moves the second moments from the section origin back to the section
                    // centroid: I = ΣA·y² − A·Ycg².
                    Prop.Ix = sumAyy - sumA * Prop.Ycg * Prop.Ycg;
                    Prop.Iy = sumAxx - sumA * Prop.Xcg * Prop.Xcg;
                    Prop.Ixy = sumAxy - sumA * Prop.Ycg * Prop.Xcg;
                    // Xo and Yo are the shear-centre offsets from the centroid. Io adds A times
                    // their squared distance to Ic, which gives the polar moment about the shear
                    // centre.
                    Prop.Xo = sumIxXo / sumIx - Prop.Xcg;
                    Prop.Yo = sumIyYo / sumIy - Prop.Ycg;
                    Prop.Ic = Prop.Ix + Prop.Iy;
                    Prop.Io = Prop.Ic + sumA * (Prop.Xo * Prop.Xo + Prop.Yo * Prop.Yo);
                    // Shifts the third moments back to the centroid. For x this is S − 3·Iy·Xcg −
                    // A·Xcg³, because the ∫x² term expands to Iy + A·Xcg².
                    sumX3 = sumX3 - 3f * Prop.Iy * Prop.Xcg - sumA * Prop.Xcg * Prop.Xcg * Prop.Xcg;
                    sumY3 = sumY3 - 3f * Prop.Ix * Prop.Ycg - sumA * Prop.Ycg * Prop.Ycg * Prop.Ycg;
                    sumXY2 = sumXY2 - Prop.Ix * Prop.Xcg - 2f * Prop.Ixy * Prop.Ycg - sumA * Prop.Xcg * Prop.Ycg * Prop.Ycg;
                    sumYX2 = sumYX2 - Prop.Iy * Prop.Ycg - 2f * Prop.Ixy * Prop.Xcg - sumA * Prop.Ycg * Prop.Xcg * Prop.Xcg;
                    // det is Ix·Iy − Ixy². jx and jy divide by it, then subtract the shear-centre
                    // offsets.
                    float det = (float)((double)(Prop.Ix * Prop.Iy) - (double)Prop.Ixy * (double)Prop.Ixy);
                    Prop.jy = (float)(0.5 * (((double)sumY3 + (double)sumYX2) * (double)Prop.Iy - ((double)sumX3 + (double)sumXY2) * (double)Prop.Ixy) / (double)det - (double)Prop.Yo);
                    Prop.jx = (float)(0.5 * (((double)sumX3 + (double)sumXY2) * (double)Prop.Ix - ((double)sumY3 + (double)sumYX2) * (double)Prop.Ixy) / (double)det - (double)Prop.Xo);
                    Prop.Cw = sumCw;
                    Prop.J = sumJ;
                    // A positive Cw override always replaces the summed Cw. A J override is used
                    // only when it is larger than the summed J.
                    if ((double)CwOverride > 0.0)
                    {
                        Prop.Cw = CwOverride;
                    }
                    if ((double)JOverride > (double)Prop.J)
                    {
                        Prop.J = JOverride;
                    }
                    // Principal moments are (Ix+Iy)/2 ± √(((Iy−Ix)/2)² + Ixy²). For example,
                    // Ix=10, Iy=4, Ixy=3 gives I1 = 7+4.243 = 11.243 and I2 = 2.757.
                    Prop.I1 = (float)(((double)(Prop.Ix + Prop.Iy) / 2.0 + Math.Sqrt(Math.Pow(Prop.Iy - Prop.Ix, 2.0) / 4.0 + Math.Pow(Prop.Ixy, 2.0))));
                    Prop.I2 = Prop.Ix + Prop.Iy - Prop.I1;
                    // When Ix and Iy are within 0.01% of each other, the atan form is unstable.
                    // Alpha is then 0 if Ixy is negligible, otherwise −sign(Ixy)·π/4.
                    if ((double)Math.Abs(Prop.Ix / Prop.Iy - 1f) < 0.0001)
                    {
                        if ((double)Math.Abs(Prop.Ixy / Prop.Io) < 0.0001)
                        {
                            Prop.Alpha = 0f;
                        }
                        else
                        {
                            Prop.Alpha = (float)(-Math.Sign(Prop.Ixy) * Math.PI / 4.0);
                        }
                    }
                    else
                    {
                        // Alpha ends in (−π/2, π/2]. For Ix=10, Iy=4, Ixy=3: atan(−1)/2 = −π/8,
                        // which stays as is. Swapping Ix and Iy gives π/8+π/2 = 5π/8, which is
                        // then wrapped to −3π/8.
                        Prop.Alpha = (float)(Math.Atan((double)(2f * Prop.Ixy / (Prop.Iy - Prop.Ix))) / 2.0);
                        if ((double)Prop.Ix < (double)Prop.Iy)
                        {
                            Prop.Alpha = (float)((double)Prop.Alpha + Math.PI / 2.0);
                        }
                        if ((double)Prop.Alpha > Math.PI / 2.0)
                        {
                            Prop.Alpha = (float)((double)Prop.Alpha - Math.PI);
                        }
                    }
                    // Snaps rounding noise to an exact zero angle.
                    if ((double)Math.Abs(Prop.Alpha) < 1E-06)
                    {
                        Prop.Alpha = 0f;
                    }
                    // Extents must run before the section moduli, which read Xmin, Xmax, Ymin and
                    // Ymax.
                    Extents();
                    Prop.Sxt = (float)((double)Prop.Ix / ((double)Ymax - (double)Prop.Ycg));
                    Prop.Sxb = (float)((double)Prop.Ix / ((double)Prop.Ycg - (double)Ymin));
                    // Sx keeps the smaller of the top and bottom moduli, which comes from the
                    // farther extreme fibre. Sy picks in the same way.
                    if ((double)Prop.Sxt < (double)Prop.Sxb)
                    {
                        Prop.Sx = Prop.Sxt;
                    }
                    else
                    {
                        Prop.Sx = Prop.Sxb;
                    }
                    Prop.Syl = (float)((double)Prop.Iy / ((double)Prop.Xcg - (double)Xmin));
                    Prop.Syr = (float)((double)Prop.Iy / ((double)Xmax - (double)Prop.Xcg));
                    if ((double)Prop.Syl < (double)Prop.Syr)
                    {
                        Prop.Sy = Prop.Syl;
                    }
                    else
                    {
                        Prop.Sy = Prop.Syr;
                    }
                    // Radii of gyration are √(I/A) for each moment.
                    Prop.Rx = (float)Math.Sqrt(Prop.Ix / Prop.A);
                    Prop.Ry = (float)Math.Sqrt(Prop.Iy / Prop.A);
                    Prop.R1 = (float)Math.Sqrt(Prop.I1 / Prop.A);
                    Prop.R2 = (float)Math.Sqrt(Prop.I2 / Prop.A);
                    Prop.Rc = (float)Math.Sqrt(Prop.Ic / Prop.A);
                    Prop.Ro = (float)Math.Sqrt(Prop.Io / Prop.A);
                    // Symmetry is a bit set. 1 means Io − Ic is under 1% of Ic. 2 means Ixy is
                    // under 1% of Ic. 4 is added, along with 2, when jy is small against Rx, and 8
                    // when jx is small against Ry. The jx/jy bits are tested only when bit 2
                    // holds.
                    Prop.Symmetry = 0;
                    if ((double)Prop.Io - (double)Prop.Ic < 0.01 * (double)Prop.Ic)
                    {
                        Prop.Symmetry = 1;
                    }
                    if ((double)Math.Abs(Prop.Ixy) < 0.01 * (double)Prop.Ic)
                    {
                        Prop.Symmetry = (byte)(Prop.Symmetry | 2u);
                        if ((double)Math.Abs(Prop.jy) < 0.001 * (double)Prop.Rx)
                        {
                            Prop.Symmetry = (byte)(Prop.Symmetry | 6u);
                        }
                        if ((double)Math.Abs(Prop.jx) < 0.001 * (double)Prop.Ry)
                        {
                            Prop.Symmetry = (byte)(Prop.Symmetry | 0xA);
                        }
                    }
                    Prop.Weight = (float)((double)Prop.A * 3.4 / 12000.0);
                    // The net properties repeat the gross steps using the n sums. The overrides
                    // apply in the same way, and the extreme-fibre limits are the ones Extents
                    // gave for the gross geometry.
                    Prop.An = sumAn;
                    Prop.Xcgn = sumAnx / sumAn;
                    Prop.Ycgn = sumAny / sumAn;
                    Prop.Ixn = sumAnyy - sumAn * Prop.Ycgn * Prop.Ycgn;
                    Prop.Iyn = sumAnxx - sumAn * Prop.Xcgn * Prop.Xcgn;
                    Prop.Ixyn = sumAnxy - sumAn * Prop.Xcgn * Prop.Ycgn;
                    Prop.Xon = sumIxnXon / sumIxn - Prop.Xcgn;
                    Prop.Yon = sumIynYon / sumIyn - Prop.Ycgn;
                    Prop.Icn = Prop.Ixn + Prop.Iyn;
                    Prop.Ion = Prop.Icn + Prop.An * (Prop.Xon * Prop.Xon + Prop.Yon * Prop.Yon);
                    sumX3n = sumX3n - 3f * Prop.Iyn * Prop.Xcgn - sumAn * Prop.Xcgn * Prop.Xcgn * Prop.Xcgn;
                    sumY3n = sumY3n - 3f * Prop.Ixn * Prop.Ycgn - sumAn * Prop.Ycgn * Prop.Ycgn * Prop.Ycgn;
                    sumXY2n = sumXY2n - Prop.Ixn * Prop.Xcgn - 2f * Prop.Ixyn * Prop.Ycgn - sumAn * Prop.Xcgn * Prop.Ycgn * Prop.Ycgn;
                    sumYX2n = sumYX2n - Prop.Iyn * Prop.Ycgn - 2f * Prop.Ixyn * Prop.Xcgn - sumAn * Prop.Ycgn * Prop.Xcgn * Prop.Xcgn;
                    det = (float)((double)(Prop.Ixn * Prop.Iyn) - (double)Prop.Ixyn * (double)Prop.Ixyn);
                    Prop.jyn = (float)(0.5 * (((double)sumY3n + (double)sumYX2n) * (double)Prop.Iyn - ((double)sumX3n + (double)sumXY2n) * (double)Prop.Ixyn) / (double)det - (double)Prop.Yon);
                    Prop.jxn = (float)(0.5 * (((double)sumX3n + (double)sumXY2n) * (double)Prop.Ixn - ((double)sumY3n + (double)sumYX2n) * (double)Prop.Ixyn) / (double)det - (double)Prop.Xon);
                    Prop.Cwn = sumCwn;
                    Prop.Jn = sumJn;
                    if ((double)CwOverride > 0.0)
                    {
                        Prop.Cwn = CwOverride;
                    }
                    if ((double)JOverride > (double)Prop.Jn)
                    {
                        Prop.Jn = JOverride;
                    }
                    Prop.I1n = (float)(((double)(Prop.Ixn + Prop.Iyn) / 2.0 + Math.Sqrt(Math.Pow(Prop.Iyn - Prop.Ixn, 2.0) / 4.0 + Math.Pow(Prop.Ixyn, 2.0))));
                    Prop.I2n = Prop.Ixn + Prop.Iyn - Prop.I1n;
                    if ((double)Math.Abs(Prop.Ixn / Prop.Iyn - 1f) < 0.0001)
                    {
                        if ((double)Math.Abs(Prop.Ixyn / Prop.Ion) < 0.0001)
                        {
                            Prop.Alphan = 0f;
                        }
                        else
                        {
                            Prop.Alphan = (float)(-Math.Sign(Prop.Ixyn) * Math.PI / 4.0);
                        }
                    }
                    else
                    {
                        Prop.Alphan = (float)(Math.Atan((double)(2f * Prop.Ixyn / (Prop.Iyn - Prop.Ixn))) / 2.0);
                        if ((double)Prop.Ixn < (double)Prop.Iyn)
                        {
                            Prop.Alphan = (float)((double)Prop.Alphan + Math.PI / 2.0);
                        }
                        if ((double)Prop.Alphan > Math.PI / 2.0)
                        {
                            Prop.Alphan = (float)((double)Prop.Alphan - Math.PI);
                        }
                    }
                    if ((double)Math.Abs(Prop.Alphan) < 1E-06)
                    {
                        Prop.Alphan = 0f;
                    }
                    // Net moduli use net centroids but the same Xmin, Xmax, Ymin and Ymax, since
                    // Extents is not called again.
                    Prop.Sxtn = (float)((double)Prop.Ixn / ((double)Ymax - (double)Prop.Ycgn));
                    Prop.Sxbn = (float)((double)Prop.Ixn / ((double)Prop.Ycgn - (double)Ymin));
                    if ((double)Prop.Sxtn < (double)Prop.Sxbn)
                    {
                        Prop.Sxn = Prop.Sxtn;
                    }
                    else
                    {
                        Prop.Sxn = Prop.Sxbn;
                    }
                    Prop.Syln = (float)((double)Prop.Iyn / ((double)Prop.Xcgn - (double)Xmin));
                    Prop.Syrn = (float)((double)Prop.Iyn / ((double)Xmax - (double)Prop.Xcgn));
                    if ((double)Prop.Syln < (double)Prop.Syrn)
                    {
                        Prop.Syn = Prop.Syln;
                    }
                    else
                    {
                        Prop.Syn = Prop.Syrn;
                    }
                    Prop.Rxn = (float)Math.Sqrt(Prop.Ixn / Prop.An);
                    Prop.Ryn = (float)Math.Sqrt(Prop.Iyn / Prop.An);
                    Prop.Rcn = (float)Math.Sqrt(Prop.Icn / Prop.An);
                    Prop.Ron = (float)Math.Sqrt(Prop.Ion / Prop.An);
                    // SymmetryNet uses the same bit rules as Symmetry, applied to the net values.
                    Prop.SymmetryNet = 0;
                    if ((double)Prop.Ion - (double)Prop.Icn < 0.01 * (double)Prop.Icn)
                    {
                        Prop.SymmetryNet = 1;
                    }
                    if ((double)Math.Abs(Prop.Ixyn) < 0.01 * (double)Prop.Icn)
                    {
                        Prop.SymmetryNet = (byte)(Prop.SymmetryNet | 2u);
                        if ((double)Math.Abs(Prop.jyn) < 0.001 * (double)Prop.Rxn)
                        {
                            Prop.SymmetryNet = (byte)(Prop.SymmetryNet | 6u);
                        }
                        if ((double)Math.Abs(Prop.jxn) < 0.001 * (double)Prop.Ryn)
                        {
                            Prop.SymmetryNet = (byte)(Prop.SymmetryNet | 0xA);
                        }
                    }
                    // Shear areas are the part sums, except for a cylinder. A cylinder uses
                    // 0.75·A·(ro²+ri²)/(ro²+ro·ri+ri²), taking the inner radius from the first
                    // element of part 1.
                    Prop.Avx = sumAvx;
                    Prop.Avy = sumAvy;
                    if (IsCylinder())
                    {
                        float thickness = Part[1].Thickness;
                        float innerRad = Part[1].Element[1].Rad;
                        float outerRad = innerRad + thickness;
                        // Example: ri=1 and t=1 give ro=2, so Avx = 0.75·A·5/7 ≈ 0.536·A, and Avy
                        // is the same.
                        Prop.Avx = (float)((double)Prop.A * 0.75 * ((double)outerRad * (double)outerRad + (double)innerRad * (double)innerRad) / ((double)outerRad * (double)outerRad + (double)outerRad * (double)innerRad + (double)innerRad * (double)innerRad));
                        Prop.Avy = Prop.Avx;
                    }
                    // The plastic modulus is computed after all gross and net values are set. Only
                    // then is SctProp marked true.
                    PlasticModulus();
                    SctProp = true;
                    // This warning is added after SctProp is already true. The flag is cleared so
                    // the warning shows once per geometry change while a Cw or J override is set.
                    if (GeomChange & ((double)CwOverride > 0.0 | (double)JOverride > 0.0))
                    {
                        strMsg += "The section geometry changed since Cw and J override values were entered. Make sure the override values are still accurate.\r\n";
                        GeomChange = false;
                    }
                    // This warns only if Direct Strength is in use and its values are not all
                    // zero. The flag is cleared afterwards, so the warning appears once per
                    // change.
                    if (GeomChangeDSM && DSM.UseDSM && !DSM.IsAllZero())
                    {
                        strMsg += "The section geometry or material changed since Direct Strength values were entered. The Direct Strength values may need to be updated.\r\n";
                        GeomChangeDSM = false;
                    }
                }
            }
        }
    }
}
