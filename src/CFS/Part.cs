using System;
using System.Collections.Generic;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// A chain of elements of one thickness, open, or closed when the last element joins the
    /// first. Element 1 starts at the part's local origin and each element starts where the one
    /// before it ends. XPosition, YPosition place the part's gross centroid in section axes.
    /// </summary>
    internal class Part
    {
        public string Name;
        public short nElem;
        public Element[] Element;
        public bool Closed;
        public float Thickness;
        public float XPosition;
        public float YPosition;
        // Gross properties about the part's centroid (Xcg, Ycg in local axes); Xo, Yo from it.
        public float A, Xcg, Ycg, Ix, Iy, Ixy, SAX3, SAY3, SAXY2, SAYX2, Avx, Avy, Xo, Yo, Cw, J;
        // Net properties, holes taken out, about the net centroid; WnnMax is the largest |ωn|.
        public float An, Xcgn, Ycgn, Ixn, Iyn, Ixyn, SAX3n, SAY3n, SAXY2n, SAYX2n, Xon, Yon, Cwn, Jn, WnnMax;

        /// <summary>
        /// A straight stretch of centreline in local axes: a flat element, or a chord of a curved
        /// one, cut at the hole's ends. Area is its share of the element's area, 0 over a hole in
        /// the net section.
        /// </summary>
        internal struct Piece
        {
            public double X1, Y1, X2, Y2, Area;
            public short Elem;
        }

        private struct Result
        {
            public double A, Xcg, Ycg, Ix, Iy, Ixy, X3, Y3, XY2, YX2, Xo, Yo, Cw, J, WnMax;
        }

        /// <summary>
        /// Sets each element's Rad and start point, then the gross properties and, when blnNet is
        /// true, the net ones, by thin-walled theory on the centreline.
        /// </summary>
        public void CalcProperties(bool blnNet)
        {
            double x = 0.0;
            double y = 0.0;
            Avx = 0f;
            Avy = 0f;
            for (short j = 1; j <= nElem; j++)
            {
                ref Element elem = ref Element[j];
                elem.X = (float)x;
                elem.Y = (float)y;
                elem.Rad = (elem.K == 0f) ? 0f : 1f / Math.Abs(elem.K) - Thickness / 2f;
                Point(j, elem.Len, out x, out y);
                if (elem.Web != 1)
                {
                    Avx += (float)(elem.Wid * Thickness * Math.Abs(Math.Cos(elem.Ang)));
                    Avy += (float)(elem.Wid * Thickness * Math.Abs(Math.Sin(elem.Ang)));
                }
            }
            Result r = Integrate(Pieces(false));
            A = (float)r.A;
            Xcg = (float)r.Xcg;
            Ycg = (float)r.Ycg;
            Ix = (float)r.Ix;
            Iy = (float)r.Iy;
            Ixy = (float)r.Ixy;
            SAX3 = (float)r.X3;
            SAY3 = (float)r.Y3;
            SAXY2 = (float)r.XY2;
            SAYX2 = (float)r.YX2;
            Xo = (float)r.Xo;
            Yo = (float)r.Yo;
            Cw = (float)r.Cw;
            J = (float)r.J;
            if (blnNet)
            {
                r = Integrate(Pieces(true));
                An = (float)r.A;
                Xcgn = (float)r.Xcg;
                Ycgn = (float)r.Ycg;
                Ixn = (float)r.Ix;
                Iyn = (float)r.Iy;
                Ixyn = (float)r.Ixy;
                SAX3n = (float)r.X3;
                SAY3n = (float)r.Y3;
                SAXY2n = (float)r.XY2;
                SAYX2n = (float)r.YX2;
                Xon = (float)r.Xo;
                Yon = (float)r.Yo;
                Cwn = (float)r.Cw;
                Jn = (float)r.J;
                WnnMax = (float)r.WnMax;
            }
        }

        /// <summary>The point at distance s along element j's centreline, in local axes.</summary>
        internal void Point(short j, double s, out double x, out double y)
        {
            Element elem = Element[j];
            if (elem.K == 0f)
            {
                x = elem.X + s * Math.Cos(elem.Ang);
                y = elem.Y + s * Math.Sin(elem.Ang);
            }
            else
            {
                x = elem.X + (Math.Sin(elem.Ang + elem.K * s) - Math.Sin(elem.Ang)) / elem.K;
                y = elem.Y - (Math.Cos(elem.Ang + elem.K * s) - Math.Cos(elem.Ang)) / elem.K;
            }
        }

        /// <summary>The same point in section axes.</summary>
        internal void SectionPoint(short j, double s, out double x, out double y)
        {
            Point(j, s, out x, out y);
            x += XPosition - Xcg;
            y += YPosition - Ycg;
        }

        /// <summary>
        /// True when both ends of element j meet another element of the part (j - 1 or j + 1,
        /// wrapping round in a closed part).
        /// </summary>
        internal bool Stiffened(short j)
        {
            return (j > 1 | Closed) & (j < nElem | Closed);
        }

        /// <summary>
        /// The centreline as straight pieces: chords of at most 2° of turn for a curved element,
        /// and, for the net section, cut at each hole, whose stretch Dist ± Hole/2 carries no area.
        /// </summary>
        internal List<Piece> Pieces(bool net)
        {
            List<Piece> pieces = new List<Piece>();
            for (short j = 1; j <= nElem; j++)
            {
                Element elem = Element[j];
                int chords = (elem.K == 0f) ? 1 : Math.Max(1, (int)Math.Ceiling(Math.Abs(elem.K * elem.Len) * 90.0 / Math.PI));
                double holeStart = elem.Dist - elem.Hole / 2.0;
                double holeEnd = elem.Dist + elem.Hole / 2.0;
                List<double> stations = new List<double>();
                for (int i = 0; i <= chords; i++)
                {
                    stations.Add(elem.Len * (double)i / chords);
                }
                if (net & elem.Hole > 0f)
                {
                    stations.Add(Math.Min(Math.Max(holeStart, 0.0), elem.Len));
                    stations.Add(Math.Min(Math.Max(holeEnd, 0.0), elem.Len));
                    stations.Sort();
                }
                for (int i = 1; i < stations.Count; i++)
                {
                    double s1 = stations[i - 1];
                    double s2 = stations[i];
                    if (s2 - s1 <= 1E-09 * elem.Len)
                    {
                        continue;
                    }
                    Piece piece = default(Piece);
                    piece.Elem = j;
                    Point(j, s1, out piece.X1, out piece.Y1);
                    Point(j, s2, out piece.X2, out piece.Y2);
                    bool inHole = net & elem.Hole > 0f & (s1 + s2) / 2.0 > holeStart & (s1 + s2) / 2.0 < holeEnd;
                    piece.Area = inHole ? 0.0 : Thickness * (s2 - s1);
                    pieces.Add(piece);
                }
            }
            return pieces;
        }

        /// <summary>
        /// Area, centroid, moments and the sectorial properties of the pieces. The sectorial
        /// coordinate ω runs along the chain about the centroid (dω = u·dv − v·du); a closed part
        /// takes ω less 2·Ae·s/L. Each piece is integrated by Simpson's rule, exact for the
        /// polynomials of a straight piece.
        /// </summary>
        private Result Integrate(List<Piece> pieces)
        {
            Result r = default(Result);
            double t = Thickness;
            double ax = 0.0;
            double ay = 0.0;
            double path = 0.0;
            // omega sums u·dv − v·du round the chain: twice the area a closed part encloses.
            double omega = 0.0;
            foreach (Piece p in pieces)
            {
                r.A += p.Area;
                ax += p.Area * (p.X1 + p.X2) / 2.0;
                ay += p.Area * (p.Y1 + p.Y2) / 2.0;
                path += Math.Sqrt((p.X2 - p.X1) * (p.X2 - p.X1) + (p.Y2 - p.Y1) * (p.Y2 - p.Y1));
                omega += p.X1 * p.Y2 - p.X2 * p.Y1;
            }
            r.Xcg = ax / r.A;
            r.Ycg = ay / r.A;
            if (!Closed)
            {
                omega = 0.0;
            }
            double[] w1 = new double[pieces.Count];
            double[] w2 = new double[pieces.Count];
            double w = 0.0;
            double s = 0.0;
            double iwx = 0.0;
            double iwy = 0.0;
            double sw = 0.0;
            for (int i = 0; i < pieces.Count; i++)
            {
                Piece p = pieces[i];
                double u1 = p.X1 - r.Xcg;
                double v1 = p.Y1 - r.Ycg;
                double u2 = p.X2 - r.Xcg;
                double v2 = p.Y2 - r.Ycg;
                double um = (u1 + u2) / 2.0;
                double vm = (v1 + v2) / 2.0;
                double len = Math.Sqrt((u2 - u1) * (u2 - u1) + (v2 - v1) * (v2 - v1));
                w1[i] = w - omega * s / path;
                w += u1 * v2 - u2 * v1;
                s += len;
                w2[i] = w - omega * s / path;
                double wm = (w1[i] + w2[i]) / 2.0;
                double a = p.Area;
                r.Ix += a * Simpson(v1 * v1, vm * vm, v2 * v2);
                r.Iy += a * Simpson(u1 * u1, um * um, u2 * u2);
                r.Ixy += a * Simpson(u1 * v1, um * vm, u2 * v2);
                r.X3 += a * Simpson(u1 * u1 * u1, um * um * um, u2 * u2 * u2);
                r.Y3 += a * Simpson(v1 * v1 * v1, vm * vm * vm, v2 * v2 * v2);
                r.XY2 += a * Simpson(u1 * v1 * v1, um * vm * vm, u2 * v2 * v2);
                r.YX2 += a * Simpson(v1 * u1 * u1, vm * um * um, v2 * u2 * u2);
                iwx += a * Simpson(w1[i] * u1, wm * um, w2[i] * u2);
                iwy += a * Simpson(w1[i] * v1, wm * vm, w2[i] * v2);
                sw += a * Simpson(w1[i], wm, w2[i]);
                // A straight element's own t³ terms, so that a lone flat plate has both moments.
                if (Element[p.Elem].K == 0f)
                {
                    double c = (u2 - u1) / len;
                    double sn = (v2 - v1) / len;
                    double own = a * t * t / 12.0;
                    r.Ix += own * c * c;
                    r.Iy += own * sn * sn;
                    r.Ixy -= own * c * sn;
                }
            }
            // Shear centre: the pole about which ω has no product with u or v.
            double det = r.Ix * r.Iy - r.Ixy * r.Ixy;
            r.Xo = (r.Iy * iwy - r.Ixy * iwx) / det;
            r.Yo = -(r.Ix * iwx - r.Ixy * iwy) / det;
            for (int i = 0; i < pieces.Count; i++)
            {
                Piece p = pieces[i];
                double n1 = w1[i] - r.Xo * (p.Y1 - r.Ycg) + r.Yo * (p.X1 - r.Xcg) - sw / r.A;
                double n2 = w2[i] - r.Xo * (p.Y2 - r.Ycg) + r.Yo * (p.X2 - r.Xcg) - sw / r.A;
                r.Cw += p.Area * Simpson(n1 * n1, (n1 + n2) * (n1 + n2) / 4.0, n2 * n2);
                if (p.Area > 0.0)
                {
                    r.WnMax = Math.Max(r.WnMax, Math.Max(Math.Abs(n1), Math.Abs(n2)));
                }
            }
            if (Closed)
            {
                double perimeter = 0.0;
                for (short j = 1; j <= nElem; j++)
                {
                    perimeter += Element[j].Len;
                }
                // 4·Ae²·t/L, Ae = omega/2.
                r.J = omega * omega * t / perimeter;
            }
            else
            {
                r.J = t * t * r.A / 3.0;
            }
            return r;
        }

        private static double Simpson(double f1, double fm, double f2)
        {
            return (f1 + 4.0 * fm + f2) / 6.0;
        }
    }
}
