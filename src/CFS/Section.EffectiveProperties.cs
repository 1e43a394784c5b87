/*
 * Works out reduced section properties for a section under an axial load P and bending moments Mx
 * and My. When the Section's DSM data has positive critical ratios, the area and each axis's
 * stiffness and moduli are scaled down by the smaller of a local and a distortional reduction
 * factor. Any of A, Ix or Iy still zero afterwards is filled in by repeatedly calling
 * EffectiveProperties.EffProp, which writes into the shared PropEff. Radii of gyration, polar and
 * principal moments and the principal angle are then derived from the mixed results. The method
 * also clears and may append to the static CFS.strTrace.
 */
using System;

namespace LORVIVIO.CFS
{
	internal partial class Section
	{
		/// <summary>
		/// Returns a new PropertiesType and leaves Prop untouched, but it does overwrite PropEff
		/// when the iterative path runs. Spec is only passed on to EffProp.
		/// </summary>
		public PropertiesType CalcEffProperties(float P, float Mx, float My, short Spec)
		{
			PropertiesType result = default(PropertiesType);
			EffectiveProperties effectiveProperties = new EffectiveProperties();
			// The yield value at index 2 of Material.Fy; the same index 2 is passed to ResetProp
			// and EffProp below.
			float fy = Material.Fy[2];
			float grossArea = Prop.A;
			CFS.strTrace = string.Empty;
			// Zero means "not yet set". The checks at the negative-moment branches and at the
			// fallback rely on this.
			result.A = 0f;
			result.Ix = 0f;
			result.Iy = 0f;
			float slenderness;
			float localMoment;
			float localLoad;
			float distortionalLoad;
			float localFactor;
			float distortionalMoment;
			float distortionalFactor;
			float previousArea;
			// This branch runs only if both critical ratios are positive. Otherwise result.A stays
			// 0 and the iterative path supplies it.
			if (DSM.UseDSM & DSM.Pcrl > 0f & DSM.Pcrd > 0f)
			{
				// Pcrl is a ratio to the gross yield load, so it is scaled by grossArea times fy
				// to give a load.
				localLoad = DSM.Pcrl * grossArea * fy;
				// A zero or negative P gives slenderness 0, which selects factor 1 in every branch
				// and avoids dividing by P.
				slenderness = ((P <= 0f) ? 0f : ((float)Math.Sqrt(P / localLoad)));
				if (Material.IsCarbon())
				{
					if (slenderness > 0.776)
					{
						// Worked example with localLoad = 100 and P = 200: the slenderness is
						// sqrt(2) = 1.414, above 0.776. The ratio is 0.5, and 0.5^0.4 = 0.758, so
						// the factor is (1 - 0.15 × 0.758) × 0.758 = 0.672.
						localFactor = (float)((1.0 - 0.15 * Math.Pow(localLoad / P, 0.4)) * Math.Pow(localLoad / P, 0.4));
					}
					else
					{
						localFactor = 1f;
					}
				}
				else if (slenderness > 0.55)
				{
					// Non-carbon materials use a lower threshold, a 0.5 exponent and a 0.95
					// coefficient, so even a small excess over 0.55 cuts the area below gross.
					localFactor = (float)((0.95 - 0.22 * Math.Pow(localLoad / P, 0.5)) * Math.Pow(localLoad / P, 0.5));
				}
				else
				{
					localFactor = 1f;
				}
				result.A = grossArea * localFactor;
				distortionalLoad = DSM.Pcrd * grossArea * fy;
				// The distortional check reuses the same P but a different critical load, so the
				// two factors can govern at different load levels.
				slenderness = ((P <= 0f) ? 0f : ((float)Math.Sqrt(P / distortionalLoad)));
				if (Material.IsCarbon())
				{
					if (slenderness > 0.561)
					{
						distortionalFactor = (float)((1.0 - 0.25 * Math.Pow(distortionalLoad / P, 0.6)) * Math.Pow(distortionalLoad / P, 0.6));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (Material.IsFerritic())
				{
					if (slenderness > 0.533)
					{
						distortionalFactor = (float)((0.9 - 0.2 * Math.Pow(distortionalLoad / P, 0.55)) * Math.Pow(distortionalLoad / P, 0.55));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (slenderness > 0.533)
				{
					distortionalFactor = (float)((0.8 - 0.15 * Math.Pow(distortionalLoad / P, 0.55)) * Math.Pow(distortionalLoad / P, 0.55));
				}
				else
				{
					distortionalFactor = 1f;
				}
				// The smaller factor governs. The area is only overwritten when the distortional
				// factor is lower than the local one.
				if (distortionalFactor < localFactor)
				{
					result.A = grossArea * distortionalFactor;
				}
			}
			// Mx >= 0 includes zero. For Mx = 0 the slenderness is 0 and the factors are 1, so the
			// full Ix, Sxt and Sxb are kept.
			if (DSM.UseDSM & DSM.Mcrlxp > 0f & DSM.Mcrdxp > 0f & Mx >= 0f)
			{
				localMoment = DSM.Mcrlxp * Prop.Sx * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(Mx) / localMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.776)
					{
						localFactor = (float)((1.0 - 0.15 * Math.Pow(localMoment / Math.Abs(Mx), 0.4)) * Math.Pow(localMoment / Math.Abs(Mx), 0.4));
					}
					else
					{
						localFactor = 1f;
					}
				}
				else if (slenderness > 0.667)
				{
					localFactor = (float)((1.0 - 0.2 * Math.Pow(localMoment / Math.Abs(Mx), 0.4)) * Math.Pow(localMoment / Math.Abs(Mx), 0.4));
				}
				else
				{
					localFactor = 1f;
				}
				// Ix and both extreme-fibre moduli are scaled by the same factor, so their ratios
				// to the gross values stay equal.
				result.Ix = Prop.Ix * localFactor;
				result.Sxt = Prop.Sxt * localFactor;
				result.Sxb = Prop.Sxb * localFactor;
				distortionalMoment = DSM.Mcrdxp * Prop.Sx * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(Mx) / distortionalMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.673)
					{
						distortionalFactor = (float)((1.0 - 0.22 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.5)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.5));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (Material.IsFerritic())
				{
					if (slenderness > 0.533)
					{
						distortionalFactor = (float)((0.9 - 0.2 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (slenderness > 0.533)
				{
					distortionalFactor = (float)((0.8 - 0.15 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55));
				}
				else
				{
					distortionalFactor = 1f;
				}
				if (distortionalFactor < localFactor)
				{
					result.Ix = Prop.Ix * distortionalFactor;
					result.Sxt = Prop.Sxt * distortionalFactor;
					result.Sxb = Prop.Sxb * distortionalFactor;
				}
			}
			// The result.Ix == 0 test stops this branch from overwriting the positive-moment
			// result when Mx is exactly 0 and the positive branch already ran. If the positive
			// ratios were zero, this branch can still handle Mx = 0.
			if (DSM.UseDSM & DSM.Mcrlxn > 0f & DSM.Mcrdxn > 0f & Mx <= 0f & result.Ix == 0f)
			{
				localMoment = DSM.Mcrlxn * Prop.Sx * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(Mx) / localMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.776)
					{
						localFactor = (float)((1.0 - 0.15 * Math.Pow(localMoment / Math.Abs(Mx), 0.4)) * Math.Pow(localMoment / Math.Abs(Mx), 0.4));
					}
					else
					{
						localFactor = 1f;
					}
				}
				else if (slenderness > 0.667)
				{
					localFactor = (float)((1.0 - 0.2 * Math.Pow(localMoment / Math.Abs(Mx), 0.4)) * Math.Pow(localMoment / Math.Abs(Mx), 0.4));
				}
				else
				{
					localFactor = 1f;
				}
				result.Ix = Prop.Ix * localFactor;
				result.Sxt = Prop.Sxt * localFactor;
				result.Sxb = Prop.Sxb * localFactor;
				distortionalMoment = DSM.Mcrdxn * Prop.Sx * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(Mx) / distortionalMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.673)
					{
						distortionalFactor = (float)((1.0 - 0.22 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.5)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.5));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (Material.IsFerritic())
				{
					if (slenderness > 0.533)
					{
						distortionalFactor = (float)((0.9 - 0.2 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (slenderness > 0.533)
				{
					distortionalFactor = (float)((0.8 - 0.15 * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(Mx), 0.55));
				}
				else
				{
					distortionalFactor = 1f;
				}
				if (distortionalFactor < localFactor)
				{
					result.Ix = Prop.Ix * distortionalFactor;
					result.Sxt = Prop.Sxt * distortionalFactor;
					result.Sxb = Prop.Sxb * distortionalFactor;
				}
			}
			// Same pattern for the other axis, using Sy, Syl and Syr with the y-direction critical
			// ratios.
			if (DSM.UseDSM & DSM.Mcrlyp > 0f & DSM.Mcrdyp > 0f & My >= 0f)
			{
				localMoment = DSM.Mcrlyp * Prop.Sy * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(My) / localMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.776)
					{
						localFactor = (float)((1.0 - 0.15 * Math.Pow(localMoment / Math.Abs(My), 0.4)) * Math.Pow(localMoment / Math.Abs(My), 0.4));
					}
					else
					{
						localFactor = 1f;
					}
				}
				else if (slenderness > 0.667)
				{
					localFactor = (float)((1.0 - 0.2 * Math.Pow(localMoment / Math.Abs(My), 0.4)) * Math.Pow(localMoment / Math.Abs(My), 0.4));
				}
				else
				{
					localFactor = 1f;
				}
				result.Iy = Prop.Iy * localFactor;
				result.Syl = Prop.Syl * localFactor;
				result.Syr = Prop.Syr * localFactor;
				distortionalMoment = DSM.Mcrdyp * Prop.Sy * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(My) / distortionalMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.673)
					{
						distortionalFactor = (float)((1.0 - 0.22 * Math.Pow(distortionalMoment / Math.Abs(My), 0.5)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.5));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (Material.IsFerritic())
				{
					if (slenderness > 0.533)
					{
						distortionalFactor = (float)((0.9 - 0.2 * Math.Pow(distortionalMoment / Math.Abs(My), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.55));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (slenderness > 0.533)
				{
					distortionalFactor = (float)((0.8 - 0.15 * Math.Pow(distortionalMoment / Math.Abs(My), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.55));
				}
				else
				{
					distortionalFactor = 1f;
				}
				if (distortionalFactor < localFactor)
				{
					result.Iy = Prop.Iy * distortionalFactor;
					result.Syl = Prop.Syl * distortionalFactor;
					result.Syr = Prop.Syr * distortionalFactor;
				}
			}
			// As with the x axis, result.Iy == 0 lets only one of the two My branches set the y
			// properties.
			if (DSM.UseDSM & DSM.Mcrlyn > 0f & DSM.Mcrdyn > 0f & My <= 0f & result.Iy == 0f)
			{
				localMoment = DSM.Mcrlyn * Prop.Sy * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(My) / localMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.776)
					{
						localFactor = (float)((1.0 - 0.15 * Math.Pow(localMoment / Math.Abs(My), 0.4)) * Math.Pow(localMoment / Math.Abs(My), 0.4));
					}
					else
					{
						localFactor = 1f;
					}
				}
				else if (slenderness > 0.667)
				{
					localFactor = (float)((1.0 - 0.2 * Math.Pow(localMoment / Math.Abs(My), 0.4)) * Math.Pow(localMoment / Math.Abs(My), 0.4));
				}
				else
				{
					localFactor = 1f;
				}
				result.Iy = Prop.Iy * localFactor;
				result.Syl = Prop.Syl * localFactor;
				result.Syr = Prop.Syr * localFactor;
				distortionalMoment = DSM.Mcrdyn * Prop.Sy * fy;
				slenderness = (float)Math.Sqrt(Math.Abs(My) / distortionalMoment);
				if (Material.IsCarbon())
				{
					if (slenderness > 0.673)
					{
						distortionalFactor = (float)((1.0 - 0.22 * Math.Pow(distortionalMoment / Math.Abs(My), 0.5)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.5));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (Material.IsFerritic())
				{
					if (slenderness > 0.533)
					{
						distortionalFactor = (float)((0.9 - 0.2 * Math.Pow(distortionalMoment / Math.Abs(My), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.55));
					}
					else
					{
						distortionalFactor = 1f;
					}
				}
				else if (slenderness > 0.533)
				{
					distortionalFactor = (float)((0.8 - 0.15 * Math.Pow(distortionalMoment / Math.Abs(My), 0.55)) * Math.Pow(distortionalMoment / Math.Abs(My), 0.55));
				}
				else
				{
					distortionalFactor = 1f;
				}
				if (distortionalFactor < localFactor)
				{
					result.Iy = Prop.Iy * distortionalFactor;
					result.Syl = Prop.Syl * distortionalFactor;
					result.Syr = Prop.Syr * distortionalFactor;
				}
			}
			// The product of inertia is only derived here when both axes came from DSM. It rotates
			// the reduced Ix and Iy by the gross section's angle Prop.Alpha.
			if (result.Ix > 0f & result.Iy > 0f)
			{
				result.Ixy = (float)(0.5 * (result.Iy - result.Ix) * Math.Tan(2f * Prop.Alpha));
			}
			// PropEff.Trace is cleared so that the trace appended below holds only the
			// effective-section run made here.
			PropEff.Trace = string.Empty;
			// Iteration is done only if at least one quantity is still unset. The EffProp results
			// fill only the gaps and never replace DSM values.
			if (result.A == 0f | result.Ix == 0f | result.Iy == 0f)
			{
				effectiveProperties.ResetProp(this, 2);
				// The loop runs at most 20 passes. Each pass recomputes PropEff from the state
				// left by the previous one.
				for (int i = 1; i <= 20; i++)
				{
					previousArea = PropEff.A;
					effectiveProperties.EffProp(this, P, Mx, My, 2, Spec);
					// The loop keeps going while EffProp asks to iterate and the area changed by
					// 0.01% or more. Example: 10.0 to 10.0005 is a change of 0.00005, which stops
					// the loop.
					if (PropEff.Iterate && Math.Abs(PropEff.A / previousArea - 1f) >= 0.0001)
					{
						continue;
					}
					break;
				}
				if (result.A == 0f)
				{
					result.A = PropEff.A;
				}
				// Ixy is taken from PropEff when either axis came from iteration, replacing any
				// value set at the Tan step above.
				if (result.Ix == 0f | result.Iy == 0f)
				{
					result.Ixy = PropEff.Ixy;
				}
				if (result.Ix == 0f)
				{
					result.Ix = PropEff.Ix;
					result.Sxt = PropEff.Sxt;
					result.Sxb = PropEff.Sxb;
				}
				if (result.Iy == 0f)
				{
					result.Iy = PropEff.Iy;
					result.Syl = PropEff.Syl;
					result.Syr = PropEff.Syr;
				}
				// The trace is added only when tracing is enabled and the section is not a
				// cylinder.
				if (CFS.blnTraceEffProp & !IsCylinder())
				{
					CFS.strTrace = CFS.strTrace + "Effective section at applied loads\r\n" + PropEff.Trace + "\r\n";
				}
			}
			// Radii of gyration come from the mixed DSM and iterated values, so A, Ix and Iy must
			// all be set by this point.
			result.Rx = (float)Math.Sqrt(result.Ix / result.A);
			result.Ry = (float)Math.Sqrt(result.Iy / result.A);
			result.Ic = result.Ix + result.Iy;
			result.Rc = (float)Math.Sqrt(result.Ic / result.A);
			// The offsets are copied from the gross properties and are not reduced.
			result.Xo = Prop.Xo;
			result.Yo = Prop.Yo;
			// Io adds A times the squared distance to the point offset by (Xo, Yo) to Ic, which is
			// Ix + Iy.
			result.Io = (float)((double)result.Ic + (double)result.A * (Math.Pow(result.Xo, 2.0) + Math.Pow(result.Yo, 2.0)));
			result.Ro = (float)Math.Sqrt(result.Io / result.A);
			// Worked example with Ix = 4, Iy = 2 and Ixy = 1: I1 = 3 + sqrt(1 + 1) = 4.414, and I2
			// = 6 - 4.414 = 1.586.
			result.I1 = (float)((result.Ix + result.Iy) / 2f + Math.Sqrt(Math.Pow(result.Iy - result.Ix, 2.0) / 4.0 + Math.Pow(result.Ixy, 2.0)));
			result.I2 = result.Ix + result.Iy - result.I1;
			// When Ix and Iy are nearly equal, the atan formula would divide by almost zero. The
			// angle is then 0 if Ixy is negligible relative to Io, otherwise ±π/4 with the
			// opposite sign to Ixy.
			if ((double)Math.Abs(result.Ix / result.Iy - 1f) < 0.0001)
			{
				if ((double)Math.Abs(result.Ixy / result.Io) < 0.0001)
				{
					result.Alpha = 0f;
				}
				else
				{
					result.Alpha = (float)(-Math.Sign(result.Ixy) * Math.PI / 4.0);
				}
			}
			else
			{
				// Worked example with the same values: atan(2 / (2 - 4)) = -π/4, and halving it
				// gives -π/8 (about -0.393). Since Ix > Iy, no shift is applied.
				result.Alpha = (float)(Math.Atan(2f * result.Ixy / (result.Iy - result.Ix)) / 2.0);
				if (result.Ix < result.Iy)
				{
					// Atan alone yields the axis of the smaller moment when Ix < Iy, so the angle
					// is turned a quarter turn to point at the other axis.
					result.Alpha = (float)((double)result.Alpha + Math.PI / 2.0);
				}
				// The shift can push the angle past π/2. Subtracting π keeps it within (-π/2,
				// π/2].
				if ((double)result.Alpha > Math.PI / 2.0)
				{
					result.Alpha = (float)((double)result.Alpha - Math.PI);
				}
			}
			// Float round-off below 1e-6 is snapped to exactly 0, so callers can test Alpha == 0.
			if ((double)Math.Abs(result.Alpha) < 1E-06)
			{
				result.Alpha = 0f;
			}
			return result;
		}
	}
}
