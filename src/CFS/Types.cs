// Section's code names the specification enum Specifications; it is the CFS14 enum.
global using Specifications = LORVIVIO.CFS14.Specification;
using System;

namespace LORVIVIO.CFS
{
    /// <summary>
    /// Material directions; each value is the index into the material arrays.
    /// </summary>
    internal enum StressDirections : short
    {
        dirLT = 1,
        dirLC = 2,
        dirSH = 5,
    }

    /// <summary>
    /// Direction of a load: dirY acts along Y and bends about X, dirX acts along X and bends about Y.
    /// </summary>
    internal enum LoadDirections : short
    {
        dirX = 1,
        dirY = 2,
    }

    internal enum SteelTypes : byte
    {
        stlCarbon,
        stlAustenitic,
        stlFerritic,
    }

    /// <summary>
    /// Material values by direction (1..5): longitudinal tension, longitudinal compression,
    /// transverse tension, transverse compression, shear. Section's constructor allocates the
    /// arrays.
    /// </summary>
    internal struct MaterialType
    {
        public SteelTypes Steel;
        public float[] Fy;
        public float[] Eo;
        /// <summary>Proportional limits by direction.</summary>
        public float[] Fpr;
        public float Fu;

        /// <summary>The least yield stress of directions 1 to 4.</summary>
        public float FyMin
        {
            get { return Math.Min(Math.Min(Fy[1], Fy[2]), Math.Min(Fy[3], Fy[4])); }
        }

        public bool IsCarbon()
        {
            return Steel == SteelTypes.stlCarbon;
        }

        public bool IsStainless()
        {
            return Steel != SteelTypes.stlCarbon;
        }

        public bool IsFerritic()
        {
            return Steel == SteelTypes.stlFerritic;
        }

        /// <summary>Proportional limit over yield stress in direction k.</summary>
        public float FprFy(short k)
        {
            return Fpr[k] / Fy[k];
        }
    }

    /// <summary>
    /// Direct Strength Method inputs: elastic buckling loads as ratios to the yield load (Pcrl,
    /// Pcrd to A·Fy; the moments to S·Fy; the shears to Aw·Fy in shear).
    /// </summary>
    internal struct DSMType
    {
        public bool UseDSM;
        public float Pcrl, Pcrd;
        public float Mcrlxp, Mcrdxp, Mcrlxn, Mcrdxn;
        public float Mcrlyp, Mcrdyp, Mcrlyn, Mcrdyn;
        public float Vcrx, Vcry;

        public bool IsAllZero()
        {
            return Pcrl == 0f & Pcrd == 0f & Mcrlxp == 0f & Mcrdxp == 0f & Mcrlxn == 0f & Mcrdxn == 0f & Mcrlyp == 0f & Mcrdyp == 0f & Mcrlyn == 0f & Mcrdyn == 0f & Vcrx == 0f & Vcry == 0f;
        }
    }

    /// <summary>
    /// Section properties; the names ending in n are the net section's. Xo, Yo are measured from
    /// the centroid; Symmetry bits are set by Section.CalcProperties.
    /// </summary>
    internal struct PropertiesType
    {
        public float A, Xcg, Ycg, Ix, Iy, Ixy, Ic, Io, I1, I2, Alpha;
        public float Sx, Sxt, Sxb, Sy, Syl, Syr, Zx, Zy;
        public float Rx, Ry, R1, R2, Rc, Ro;
        public float Xo, Yo, jx, jy, Cw, J;
        public float Avx, Avy, FlatWidth, Weight;
        public byte Symmetry, SymmetryNet;
        public float An, Xcgn, Ycgn, Ixn, Iyn, Ixyn, Icn, Ion, I1n, I2n, Alphan;
        public float Sxn, Sxtn, Sxbn, Syn, Syln, Syrn, Zxn, Zyn;
        public float Rxn, Ryn, Rcn, Ron;
        public float Xon, Yon, jxn, jyn, Cwn, Jn;
    }

    /// <summary>
    /// The section as one effective-width pass leaves it, with that pass's trace and messages.
    /// </summary>
    internal struct EffectivePropertiesType
    {
        public float A, Xcg, Ycg, Ix, Iy, Ixy, Sx, Sxt, Sxb, Sy, Syl, Syr;
        public float LambdaMax;
        public bool Iterate, RationalAnalysis;
        public string Trace, Msg;
    }

    /// <summary>
    /// Design strengths: nominal (n), allowable (a) and factored (Q…n) values, with the effective
    /// properties each bending direction was found with, and the limit checks behind them.
    /// </summary>
    internal struct StrengthType
    {
        public string Msg;
        public bool Qual, PQual, MxpQual, MxnQual, MypQual, MynQual, VxQual, VyQual;
        public float Tn, Ta, QTn;
        public float Vax, QVnx, Vay, QVny;
        public float Pno, Pao, QPno, Ae;
        public float Mnxop, Maxop, QMnxop, Ixep, Sxtep, Sxbep;
        public float Mnxon, Maxon, QMnxon, Ixen, Sxten, Sxben;
        public float Mnyop, Mayop, QMnyop, Iyep, Sylep, Syrep;
        public float Mnyon, Mayon, QMnyon, Iyen, Sylen, Syren;
        public float Maxtop, QMnxtop, Maxton, QMnxton, Maytop, QMnytop, Mayton, QMnyton;
        public float Bn, Ba, QBn;
    }

    /// <summary>
    /// Design yield stresses: tension, compression, and bending about X and Y in the positive and
    /// negative sense, each raised by cold work where it is used.
    /// </summary>
    internal struct StressType
    {
        public float Fyat, Fyacn, Fyaxpn, Fyaxnn, Fyaypn, Fyaynn;
    }

    /// <summary>
    /// One element of a part. Len, Ang, K, Wid, Hole, Dist and Web are inputs (inches, radians,
    /// 1/in); Rad and the start point X, Y (part axes) are set by Part.CalcProperties.
    /// </summary>
    internal struct Element
    {
        public float Len, Ang, K, Wid, Hole, Dist;
        public short Web;
        public float Rad, X, Y;
    }
}
