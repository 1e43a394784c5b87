/*
 * Computes every nominal and design strength of a section and records each step in the shared
 * CFS.strTrace string. It first picks equation labels for the edition and material, runs the
 * cold-work adjustment, reads the design stresses and sets qualification flags through
 * CheckLimits. Tension follows. A cylinder is then handled in closed form; any other section gets
 * element or DSM shear, DSM or effective-width compression, four bending directions and bimoment.
 * Every result is stored as an Ω-divided and a φ-multiplied value, with the rational-analysis pair
 * replacing Ω and φ wherever a limit fails. Section.PropEff is scratch space for every
 * EffectiveProperties pass and keeps whatever the last bending pass left in it.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LORVIVIO.CFS
{
    internal partial class Section
    {
        /// <summary>
        /// Computes every design strength of the section for the given specification code: tension,
        /// shear in both axes, axial compression, positive and negative bending about X and Y, and
        /// bimoment. Results go into Strength, and a readable calculation trace goes into
        /// CFS.strTrace. Spec is narrowed with a checked byte cast further down, so a value outside
        /// 0..255 throws an OverflowException there.
        /// </summary>
        public void CalcStrength(short Spec)
        {
            // The locals are shared by all stages: vn, vy, vcr, lambda, fy, mn, factor and the Ω/φ
            // pairs each hold a different quantity per stage, and each stage assigns them before
            // reading them.
            short partIndex;
            short elemIndex;
            float angle;
            float thick;
            float width;
            short iter;
            float prevModulus;
            float elasticMod;
            float shearCoef;
            float fyRef;
            float fy;
            float fyLT;
            float fyMin;
            float fyShear;
            float fyShearRef;
            float fuDesign;
            float dHole;
            float diameter;
            float limit;
            float propRatio;
            float factor;
            float vn;
            float vy;
            float vcr;
            float qs;
            float omegaRA;
            float phiRA;
            float omegaT;
            float phiT;
            float omegaV;
            float phiV;
            float omegaC;
            float phiC;
            float omegaB;
            float phiBDsm;
            float phiBxp;
            float phiBxn;
            float phiByp;
            float phiByn;
            float omegaBend;
            float phiBend;
            float omegaBi;
            float phiBi;
            float lambda;
            string msg;
            float tn;
            float pn;
            float pne;
            float pcrl;
            float pynet;
            float mn;
            float my;
            float mnReserve;
            float mcrl;
            float mynet;
            float cyl;

            // The eq strings are labels only; they appear in the trace next to each result and
            // never affect a number.
            string eqTensionYield;
            string eqTensionRupture;
            string eqCompression;
            string eqFlexure;
            string eqShear;
            string eqShear1;
            string eqShear2;
            string eqShear3;
            string eqShear4;
            string eqQs1;
            string eqQs2;
            string eqHoleVy;
            string eqHoleVcr;
            string eqHoleKv;
            string eqComp;
            string eqFlex;
            string eqDsmComp2;
            string eqDsmComp1;
            string eqDsmCompNet;
            string eqDsmFlex2;
            string eqDsmFlex1;
            string eqDsmFlexNet;
            string eqCylFlex;
            string eqCylFlex1;
            string eqCylFlex2;
            string eqCylFlex3;
            string eqCylMn;
            string eqCylComp;
            string eqCylArea;
            string stressLabel;
            // eqMne and eqReserve start empty because only the stainless, 2010/2012, 2016/2018 and
            // final branches assign them. Other editions print an empty label if the plastic cap
            // acts.
            string eqMne = string.Empty;
            string eqReserve = string.Empty;

            // savedEff holds PropEff while a reserve check reruns the effective-width pass, so the
            // strength-pass properties can be put back.
            EffectivePropertiesType savedEff;

            // One EffectiveProperties instance serves every pass; the class keeps no fields, so
            // all state lives in PropEff.
            EffectiveProperties effProps = new EffectiveProperties();
            // These labels are assigned only by the branches that use them, so they start empty
            // for every other edition.
            eqShear4 = string.Empty;
            eqHoleVy = string.Empty;
            eqHoleVcr = string.Empty;
            eqHoleKv = string.Empty;
            // Stainless is tested before any edition, so a stainless material takes the ASCE
            // labels whatever Spec says.
            bool stainless = Material.IsStainless();
            if (stainless)
            {
                eqTensionYield = "ASCE Eq. 4-1";
                eqTensionRupture = "ASCE Eq. 4-7";
                eqShear1 = "ASCE Eq. 7-1";
                eqShear2 = "ASCE Eq. 7-2";
                eqShear3 = "ASCE Eq. 7-3";
                eqShear4 = "ASCE Eq. 7-4";
                eqQs1 = string.Empty;
                eqQs2 = "ASCE Eq. 7-14";
                eqCompression = "ASCE Eq. 5-13";
                eqFlexure = "ASCE Eq. 6-24";
                eqCylMn = "ASCE Eq. 6-39";
                eqCylFlex1 = "ASCE Eq. 6-40";
                eqCylFlex2 = "ASCE Eq. 6-41";
                eqCylFlex3 = "ASCE Eq. 6-42";
                eqCylComp = "ASCE Eq. 5-13";
                eqCylArea = "ASCE Eq. 5-20";
                eqMne = "ASCE Eq. 6-21";
                eqReserve = "ASCE Eq. 6-30";
            }
            else if (CFS.IsSpec1999(Spec))
            {
                // Editions are tested in order and the first match wins; a Spec that matches none
                // reaches the last branch.
                eqTensionYield = "Eq. C2-1";
                eqTensionRupture = "Eq. C2-2";
                eqShear1 = "Eq. C3.2.1-1";
                eqShear2 = "Eq. C3.2.1-2";
                eqShear3 = "Eq. C3.2.1-3";
                eqQs1 = "Eq. C3.2.2-1";
                eqQs2 = "Eq. C3.2.2-2";
                eqCompression = "Eq. C4-1";
                eqFlexure = "Eq. C3.1.1-1";
                eqCylMn = "Eq. C6.1-1";
                eqCylFlex1 = "Eq. C6.1-1";
                eqCylFlex2 = "Eq. C6.1-2";
                eqCylFlex3 = "Eq. C6.1-3";
                eqCylComp = "Eq. C6.2-1";
                eqCylArea = "Eq. C6.2-7";
            }
            else if (CFS.IsSpec2001(Spec))
            {
                // Only the tension labels depend on IsSpecCan here and in the 2004 and 2007
                // branches. The 2001 and 2004 branches otherwise assign identical labels.
                if (CFS.IsSpecCan(Spec))
                {
                    eqTensionYield = "Eq. C2.1-1";
                    eqTensionRupture = "Eq. C2.2-1";
                }
                else
                {
                    eqTensionYield = "Eq. C2-1";
                    eqTensionRupture = "Eq. C2-2";
                }

                eqShear1 = "Eq. C3.2.1-2";
                eqShear2 = "Eq. C3.2.1-3";
                eqShear3 = "Eq. C3.2.1-4";
                eqQs1 = "Eq. C3.2.2-1";
                eqQs2 = "Eq. C3.2.2-2";
                eqCompression = "Eq. C4-1";
                eqFlexure = "Eq. C3.1.1-1";
                eqCylMn = "Eq. C6.1-1";
                eqCylFlex1 = "Eq. C6.1-2";
                eqCylFlex2 = "Eq. C6.1-3";
                eqCylFlex3 = "Eq. C6.1-4";
                eqCylComp = "Eq. C6.2-1";
                eqCylArea = "Eq. C6.2-7";
            }
            else if (CFS.IsSpec2004(Spec))
            {
                if (CFS.IsSpecCan(Spec))
                {
                    eqTensionYield = "Eq. C2.1-1";
                    eqTensionRupture = "Eq. C2.2-1";
                }
                else
                {
                    eqTensionYield = "Eq. C2-1";
                    eqTensionRupture = "Eq. C2-2";
                }

                eqShear1 = "Eq. C3.2.1-2";
                eqShear2 = "Eq. C3.2.1-3";
                eqShear3 = "Eq. C3.2.1-4";
                eqQs1 = "Eq. C3.2.2-1";
                eqQs2 = "Eq. C3.2.2-2";
                eqCompression = "Eq. C4-1";
                eqFlexure = "Eq. C3.1.1-1";
                eqCylMn = "Eq. C6.1-1";
                eqCylFlex1 = "Eq. C6.1-2";
                eqCylFlex2 = "Eq. C6.1-3";
                eqCylFlex3 = "Eq. C6.1-4";
                eqCylComp = "Eq. C6.2-1";
                eqCylArea = "Eq. C6.2-7";
            }
            else if (CFS.IsSpec2007(Spec))
            {
                if (CFS.IsSpecCan(Spec))
                {
                    eqTensionYield = "Eq. C2.1-1";
                    eqTensionRupture = "Eq. C2.2-1";
                }
                else
                {
                    eqTensionYield = "Eq. C2-1";
                    eqTensionRupture = "Eq. C2-2";
                }

                eqShear1 = "Eq. C3.2.1-2";
                eqShear2 = "Eq. C3.2.1-3";
                eqShear3 = "Eq. C3.2.1-4a";
                // From 2007 on, eqQs1 is empty, so a qs that reaches its cap of 1 prints no label.
                eqQs1 = string.Empty;
                eqQs2 = "Eq. C3.2.2-1";
                eqCompression = "Eq. C4.1-1";
                eqFlexure = "Eq. C3.1.1-1";
                eqCylMn = "Eq. C3.1.3-1";
                eqCylFlex1 = "Eq. C3.1.3-2";
                eqCylFlex2 = "Eq. C3.1.3-3";
                eqCylFlex3 = "Eq. C3.1.3-4";
                eqCylComp = "Eq. C4.1-1";
                eqCylArea = "Eq. C4.1.5-2";
            }
            else if (CFS.IsSpec2010(Spec) | CFS.IsSpec2012(Spec))
            {
                eqTensionYield = "Eq. C2.1-1";
                eqTensionRupture = "Eq. C2.2-1";
                eqShear1 = "Eq. C3.2.1-2";
                eqShear2 = "Eq. C3.2.1-3";
                eqShear3 = "Eq. C3.2.1-4a";
                eqQs1 = string.Empty;
                eqQs2 = "Eq. C3.2.2-1";
                eqCompression = "Eq. C4.1-1";
                eqFlexure = "Eq. C3.1.1-1";
                eqCylMn = "Eq. C3.1.3-1";
                eqCylFlex1 = "Eq. C3.1.3-2";
                eqCylFlex2 = "Eq. C3.1.3-3";
                eqCylFlex3 = "Eq. C3.1.3-4";
                eqCylComp = "Eq. C4.1-1";
                eqCylArea = "Eq. C4.1.5-2";
                eqMne = "1.2.2-5";
                eqReserve = "1.2.2-10";
            }
            else if (CFS.IsSpec2016(Spec) | CFS.IsSpec2018(Spec))
            {
                eqTensionYield = "Eq. D2-1";
                eqTensionRupture = "Eq. D3-1";
                eqShear1 = "Eq. G2.1-1";
                eqShear2 = "Eq. G2.1-2";
                eqShear3 = "Eq. G2.1-3";
                eqQs1 = string.Empty;
                eqQs2 = "Eq. G3-1";
                eqCompression = "Eq. E3.1-1";
                eqFlexure = "Eq. F3.1-1";
                eqCylMn = "Eq. F2.3-1";
                eqCylFlex1 = "Eq. F2.3-2";
                eqCylFlex2 = "Eq. F2.3-3";
                eqCylFlex3 = "Eq. F2.3-4";
                eqCylComp = "Eq. E3.1-1";
                eqCylArea = "Eq. E3.1.1.1-2";
                eqMne = "Eq. F2.4.2-1";
                eqReserve = "Eq. F3.2.3-1";
            }
            else
            {
                // The last branch leaves eqShear3, both qs labels and eqCylMn empty. It is the
                // only branch that sets the hole-shear labels, which the element shear path uses
                // from 2022.
                eqTensionYield = "Eq. D2-1";

                eqTensionRupture = "Eq. D3-1";
                eqShear1 = "Eq. G2.1-1";
                eqShear2 = "Eq. G2.1-2";
                eqShear3 = string.Empty;
                eqQs1 = string.Empty;
                eqQs2 = string.Empty;
                eqHoleVy = "Eq. G3-2";
                eqHoleVcr = "Eq. G3-6";
                eqHoleKv = "Eq. G3-8";
                eqCompression = "Eq. E3.1-1";
                eqFlexure = "Eq. F3.1-1";
                eqCylMn = string.Empty;
                eqCylFlex1 = "Eq. F2.2.3-1";
                eqCylFlex2 = "Eq. F3.3-2";
                eqCylFlex3 = "Eq. F3.3-4";
                eqCylComp = "Eq. E3.1-1";
                eqCylArea = "Eq. E3.3-2";
                eqMne = "Eq. F2.2.2-1";
                eqReserve = "Eq. F3.2.1-1";
            }

            // The DSM labels start from a default set, with the two net-section labels tagged
            // 2012. They are replaced for stainless, 2012, 2016/2018 and 2022, and every other
            // edition keeps the defaults.
            eqDsmComp1 = "Eq. 1.2.1-5";
            eqDsmComp2 = "Eq. 1.2.1-6";
            eqDsmCompNet = "Eq. 1.2.1-9 (2012)";
            eqDsmFlex1 = "Eq. 1.2.2-5";
            eqDsmFlex2 = "Eq. 1.2.2-6";
            eqDsmFlexNet = "Eq. 1.2.2-16 (2012)";
            // Stainless is tested first again, so it overrides every edition's DSM labels.
            if (stainless)
            {
                eqDsmComp1 = "ASCE Eq. 5-14";
                eqDsmComp2 = "ASCE Eq. 5-15";
                eqDsmCompNet = "ASCE Eq. 5-18";
                eqDsmFlex1 = "ASCE Eq. 6-25";
                eqDsmFlex2 = "ASCE Eq. 6-26";
                eqDsmFlexNet = "ASCE Eq. 6-29";
            }
            else if (CFS.IsSpec2012(Spec))
            {
                eqDsmComp1 = "Eq. 1.2.1-5";
                eqDsmComp2 = "Eq. 1.2.1-6";
                eqDsmCompNet = "Eq. 1.2.1-9";
                eqDsmFlex1 = "Eq. 1.2.2-7";
                eqDsmFlex2 = "Eq. 1.2.2-8";
                eqDsmFlexNet = "Eq. 1.2.2-16";
            }
            else if (CFS.IsSpec2016(Spec) | CFS.IsSpec2018(Spec))
            {
                eqDsmComp1 = "Eq. E3.2.1-1";
                eqDsmComp2 = "Eq. E3.2.1-2";
                eqDsmCompNet = "Eq. E3.2.2-2";
                eqDsmFlex1 = "Eq. F3.2.1-1";
                eqDsmFlex2 = "Eq. F3.2.1-2";
                eqDsmFlexNet = "Eq. F3.2.2-2";
            }
            else if (CFS.IsSpec2022(Spec))
            {
                eqDsmComp1 = "Eq. E3.2-1";
                eqDsmComp2 = "Eq. E3.2-2";
                eqDsmCompNet = "Eq. E3.2-5";
                eqDsmFlex1 = "Eq. F3.2-1";
                eqDsmFlex2 = "Eq. F3.2-2";
                eqDsmFlexNet = "Eq. F3.2-5";
            }

            // Editions from 2016 on, and stainless, label the nominal buckling stress Fn in the
            // trace; older editions label it Fc.
            stressLabel = (CFS.SpecYear(Spec) >= 2016 | stainless) ? "Fn" : "Fc";
            // The trace is cleared here, and every later step only appends to it. The cold-work
            // trace, when enabled, comes first.
            CFS.strTrace = string.Empty;
            // ColdWorkStress runs before DesignFy, DesignFu and every Stress field read below.
            ColdWorkStress((Specifications)checked((byte)Spec));
            if (CFS.blnTraceColdWork)
            {
                CFS.strTrace += strTraceCW;
            }

            // elasticMod and fyRef both come from index 2 of the material arrays. fyRef scales
            // each DSM buckling value, as in Pcrl·A·fyRef, while fy is the design stress compared
            // with it.
            elasticMod = Material.Eo[2];
            fyRef = Material.Fy[2];
            // fyLC is used only to form fyMin; fyLT also feeds the stainless extreme-fibre moments
            // further down.
            float fyLC = DesignFy(StressDirections.dirLC, (Specifications)checked((byte)Spec));
            fyLT = DesignFy(StressDirections.dirLT, (Specifications)checked((byte)Spec));
            // fyMin is the smaller of the longitudinal compression and tension design stresses.
            // Plastic caps, reserve moments and bimoment all use it.
            fyMin = (float)CFS.Min(fyLC, fyLT);
            // fyShear sets the shear yield force; fyShearRef, from index 5, scales the DSM shear
            // values Vcrx and Vcry.
            fyShear = DesignFy(StressDirections.dirSH, (Specifications)checked((byte)Spec));
            fyShearRef = Material.Fy[5];
            // fuDesign serves net-section rupture and the stainless cylinder ductility limit.
            fuDesign = DesignFu((Specifications)checked((byte)Spec));
            // These are the rational-analysis factors. Any check below that falls outside the
            // specification limits replaces the local Ω and φ with this pair.
            omegaRA = 2f;
            phiRA = 0.8f;
            // Under LSD, carbon-steel rational analysis uses φ 0.75. Stainless keeps 0.8.
            if (CFS.IsSpecLSD(Spec) & !stainless)
            {
                phiRA = 0.75f;
            }

            // Strength.Msg is cleared here and only appended to afterwards, by the D/t, web,
            // shear-limit and compression checks.
            Strength.Msg = string.Empty;
            // Qual covers the section as a whole. The P and M flags below rerun CheckLimits for
            // one action each: 1 selects compression, and ±1 in the X or Y slot selects the
            // bending direction and sign. DSM limits are used only when DSM is enabled and that
            // buckling value is positive.
            Strength.Qual = CheckLimits(Spec, false, 0f, 0f, 0f);
            // useDsm is reused for each action below and again for the shear decision further
            // down.
            bool useDsm = DSM.UseDSM & DSM.Pcrl > 0f;
            Strength.PQual = CheckLimits(Spec, useDsm, 1f, 0f, 0f);
            useDsm = DSM.UseDSM & DSM.Mcrlxp > 0f;
            Strength.MxpQual = CheckLimits(Spec, useDsm, 0f, 1f, 0f);
            useDsm = DSM.UseDSM & DSM.Mcrlxn > 0f;
            Strength.MxnQual = CheckLimits(Spec, useDsm, 0f, -1f, 0f);
            useDsm = DSM.UseDSM & DSM.Mcrlyp > 0f;
            Strength.MypQual = CheckLimits(Spec, useDsm, 0f, 0f, 1f);
            useDsm = DSM.UseDSM & DSM.Mcrlyn > 0f;
            Strength.MynQual = CheckLimits(Spec, useDsm, 0f, 0f, -1f);
            // DSM shear in Y qualifies only if positive and negative X bending both qualify. A
            // direction without its own DSM moment is checked here under DSM rules instead of
            // reusing its flag.
            if ((DSM.UseDSM & DSM.Vcry > 0f))
            {
                // VyQual starts true and is ANDed with each X-bending qualification, so a single
                // failure clears it.
                Strength.VyQual = true;
                if (DSM.Mcrlxp > 0f)
                {
                    Strength.VyQual = Strength.VyQual & Strength.MxpQual;
                }
                else
                {
                    // The forced DSM check feeds VyQual only; MxpQual itself keeps the value found
                    // above.
                    Strength.VyQual = Strength.VyQual & CheckLimits(Spec, true, 0f, 1f, 0f);
                }

                if (DSM.Mcrlxn > 0f)
                {
                    Strength.VyQual = Strength.VyQual & Strength.MxnQual;
                }
                else
                {
                    Strength.VyQual = Strength.VyQual & CheckLimits(Spec, true, 0f, -1f, 0f);
                }
            }

            // This mirrors the vertical case: horizontal DSM shear depends on the two Y bending
            // qualifications.
            if ((DSM.UseDSM & DSM.Vcrx > 0f))
            {
                Strength.VxQual = true;
                if (DSM.Mcrlyp > 0f)
                {
                    Strength.VxQual = Strength.VxQual & Strength.MypQual;
                }
                else
                {
                    Strength.VxQual = Strength.VxQual & CheckLimits(Spec, true, 0f, 0f, 1f);
                }

                if (DSM.Mcrlyn > 0f)
                {
                    Strength.VxQual = Strength.VxQual & Strength.MynQual;
                }
                else
                {
                    Strength.VxQual = Strength.VxQual & CheckLimits(Spec, true, 0f, 0f, -1f);
                }
            }
            // Axial tension

            CFS.strTrace += "Axial Tension Strength\r\n";
            // Each tension factor is made no less conservative than rational analysis when the
            // general limits fail. Max keeps the larger Ω and Min keeps the smaller φ. For
            // example, a stainless Ωt of 1.8 becomes 2, and φt 0.9 becomes 0.8 (0.75 under LSD for
            // carbon steel).
            omegaT = stainless ? 1.8f : 1.67f;
            phiT = 0.9f;
            if (!Strength.Qual)
            {
                omegaT = (float)CFS.Max(omegaT, omegaRA);
                phiT = (float)CFS.Min(phiT, phiRA);
            }

            // Gross-section yield sets all three tension values first; rupture below can only
            // lower each of them.
            tn = Stress.Fyat * Prop.A;
            Strength.Tn = tn;
            // Ta divides by Ω and QTn multiplies by φ; every strength below is stored as the same
            // pair.
            Strength.Ta = tn / omegaT;
            Strength.QTn = phiT * tn;
            // The yield trace prints the gross-area values even when rupture later governs.
            CFS.strTrace = CFS.strTrace + "  Ag=" + Units.DisplayLen2(Prop.A) + ", Fy=" + Units.DisplayStress(Stress.Fyat) + "\r\n";
            CFS.strTrace = CFS.strTrace + "  Tn=" + Units.DisplayForce(tn) + "\t" + eqTensionYield + "\r\n";
            // "(rational analysis)" is printed only when both factors equal the rational-analysis
            // pair. It also appears when the base factors happen to coincide with those values.
            CFS.strTrace = CFS.strTrace + "  Ωt=" + Conversions.ToString(omegaT) + ", φt=" + Conversions.ToString(phiT) + (omegaT == omegaRA & phiT == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
            // Rupture gets its own factors, so Ta and QTn may come from a different limit than Tn.
            // The same Qual override is applied again.
            omegaT = stainless ? 2.15f : 2f;
            phiT = 0.75f;
            if (!Strength.Qual)
            {
                omegaT = (float)CFS.Max(omegaT, omegaRA);
                phiT = (float)CFS.Min(phiT, phiRA);
            }

            // Net-section rupture is compared separately for Tn, Ta and QTn, because the two
            // limits use different factors. For example, a yield Tn of 100 with Ωt 1.67 gives Ta
            // 59.9, and a rupture Tn of 110 with Ωt 2 gives Ta 55. Tn stays 100 while Ta becomes
            // 55.
            tn = fuDesign * Prop.An;
            if (tn < Strength.Tn)
            {
                Strength.Tn = tn;
            }

            if (tn / omegaT < Strength.Ta)
            {
                Strength.Ta = tn / omegaT;
            }

            if (phiT * tn < Strength.QTn)
            {
                Strength.QTn = phiT * tn;
            }

            CFS.strTrace = CFS.strTrace + "  An=" + Units.DisplayLen2(Prop.An) + ", Fu=" + Units.DisplayStress(fuDesign) + "\r\n";
            // The rupture Tn is printed even when yield governed, because tn still holds the
            // rupture value.
            CFS.strTrace = CFS.strTrace + "  Tn=" + Units.DisplayForce(tn) + "\t" + eqTensionRupture + "\r\n";
            CFS.strTrace = CFS.strTrace + "  Ωt=" + Conversions.ToString(omegaT) + ", φt=" + Conversions.ToString(phiT) + (omegaT == omegaRA & phiT == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
            float fcrElastic, cyRatio, cyLimit, myCyl, mcrCyl;
            // A cylinder is handled in closed form, with no per-element or effective-width pass.
            // Its diameter is taken as 2·(radius + thickness) from element 1 of part 1, and the
            // same Vn serves both shear axes.
            if (IsCylinder())
            {
                // The tube's thickness and radius come from part 1, element 1 only.
                thick = this.Part[1].Thickness;
                diameter = 2f * (this.Part[1].Element[1].Rad + thick);
                // Vn is the full yield force Avx·fyShear with no buckling reduction, and it also
                // serves the Y direction.
                vn = Prop.Avx * fyShear;
                // PropEff is reset to gross properties before the cylinder formulas scale
                // PropEff.A and read PropEff.Sx.
                effProps.ResetProp(this, 0);
                if (stainless)
                {
                    // These are the stainless tube factors. All three pairs are replaced together
                    // when the D/t limit below is exceeded.
                    omegaV = 1.8f;
                    phiV = 0.9f;
                    omegaC = 1.9f;
                    phiC = 0.85f;
                    omegaBend = 1.7f;
                    phiBend = 0.95f;
                    // A stainless tube whose D/t exceeds 0.881·E/Fy falls outside the
                    // specification range, so shear, compression and bending all switch to the
                    // rational-analysis factors.
                    if ((diameter / thick > 0.88101 * elasticMod / Stress.Fyacn))
                    {
                        Strength.Msg = Strength.Msg + "D/t exceeds 0.881E/Fy.\r\n";
                        omegaV = omegaRA;
                        phiV = phiRA;
                        omegaC = omegaRA;
                        phiC = phiRA;
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    CFS.strTrace += "Shear Strength\r\n";
                    CFS.strTrace = CFS.strTrace + "  Av=" + Units.DisplayLen2(Prop.Avx) + ", Fy=" + Units.DisplayStress(fyShear) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Vn=" + Units.DisplayForce(vn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ωv=" + Conversions.ToString(omegaV) + ", φv=" + Conversions.ToString(phiV) + (omegaV == omegaRA & phiV == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                    // propRatio comes from Material.FprFy(2) and is printed as C in the trace.
                    propRatio = Material.FprFy(2);
                    // This is the stainless reduction factor. It blends the E/Fy over D/t term
                    // with the proportional-limit ratio C, and it is capped at 1. With C = 0, E/Fy
                    // = 1000 and D/t = 100, it gives 10/8.93 = 1.12, which the cap reduces to 1.
                    factor = (float)(((1f - propRatio) * (elasticMod / Stress.Fyacn) / (diameter / thick) + 5.882 * propRatio) / (8.93d - 3.048 * propRatio));
                    // With the cap, compression never exceeds Fyacn times the gross area.
                    if (factor > 1f)
                    {
                        factor = 1f;
                    }

                    // Only A is scaled. PropEff.Ix, Sx and the other moduli keep what ResetProp
                    // loaded with mode 0, which are the net properties.
                    PropEff.A = factor * Prop.A;
                    // Compression is Fyacn times the scaled area, with no other buckling check on
                    // this path.
                    pn = Stress.Fyacn * PropEff.A;
                    // Pno is set inside each branch, while Pao and QPno are set after both
                    // branches with the final Ωc and φc.
                    Strength.Pno = pn;
                    CFS.strTrace += "Axial Compression Strength\r\n";
                    CFS.strTrace = CFS.strTrace + "  Fy=" + Units.DisplayStress(Stress.Fyacn) + ", C=" + Units.DisplayNone(propRatio) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Kc=" + Units.DisplayNone(factor) + "\t" + eqCylFlex3 + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ae=Ao=" + Units.DisplayLen2(PropEff.A) + "\t" + eqCylArea + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Pn=" + Units.DisplayForce(pn) + "\t" + eqCylComp + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ωc=" + Conversions.ToString(omegaC) + ", φc=" + Conversions.ToString(phiC) + (omegaC == omegaRA & phiC == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                    // Tube bending uses the positive-X design stress Fyaxpn throughout.
                    fy = Stress.Fyaxpn;
                    propRatio = Material.FprFy(2);
                    // This is the same factor evaluated with the bending yield stress. Reaching 1
                    // selects the fully-yielding equation; a value below 1 selects the reduced
                    // one.
                    factor = (float)(((1f - propRatio) * (elasticMod / fy) / (diameter / thick) + 5.882 * propRatio) / (8.93d - 3.048 * propRatio));
                    if (factor < 1f)
                    {
                        // eqCylMn is reassigned to the matching flexure label, so the printed
                        // label follows the branch taken.
                        eqCylMn = eqCylFlex2;
                    }
                    else
                    {
                        factor = 1f;
                        eqCylMn = eqCylFlex1;
                    }

                    // For example, factor 0.9 with Fy 50 and Sx 2 gives Mn = 90.
                    mn = factor * fy * PropEff.Sx;
                    // The stainless reserve is tried only for a tube that reached full yield and
                    // only with Reserve on. cyRatio is the smallest of the slenderness expression,
                    // the ductility limit (0.24 instead of 0.1 for ferritic steel) and 15. It
                    // counts only above 1.
                    if ((factor == 1f & Reserve))
                    {
                        // fcrElastic is 0.328·E·t/D, and cyRatio falls as fyMin/fcrElastic grows,
                        // so thinner tubes get less reserve.
                        fcrElastic = (float)(0.328 * elasticMod * thick / diameter);
                        cyRatio = (float)(0.121 / Math.Pow(fyMin / fcrElastic, 1.25));
                        cyLimit = (float)(0.1 * (1f - fyMin / fuDesign) * elasticMod / fyMin);
                        if (Material.IsFerritic())
                        {
                            cyLimit = (float)(0.24 * (1f - fyMin / fuDesign) * elasticMod / fyMin);
                        }

                        // With cyRatio at or below 1, the elastic Mn stands.
                        cyRatio = (float)CFS.Min(cyRatio, cyLimit, 15d);
                        if (cyRatio > 1f)
                        {
                            // For example, cyRatio = 2 gives fyMin·(Sx + 0.75·(Zx − Sx)). Gross
                            // moduli are used here, not net moduli.
                            mn = (float)(fyMin * (Prop.Sx + (1d - 1d / Math.Pow(cyRatio, 2d)) * (Prop.Zx - Prop.Sx)));
                            // This path runs only for stainless, whose branch always sets
                            // eqReserve.
                            eqCylMn = eqReserve;
                        }
                    }

                    CFS.strTrace += "Flexural Strength\r\n";
                    CFS.strTrace = CFS.strTrace + "  Fy=" + Units.DisplayStress(fy) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Sf=" + Units.DisplayLen3(PropEff.Sx) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Mn=" + Units.DisplayMoment(mn) + "\t" + eqCylMn + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                }
                else
                {
                    // The carbon-steel factors depend on LSD and, for shear, on the 1999 edition.
                    // The D/t check below can replace all three pairs.
                    omegaV = 1.6f;
                    phiV = CFS.IsSpecLSD(Spec) ? 0.8f : 0.95f;
                    if (CFS.IsSpec1999(Spec))
                    {
                        omegaV = 1.5f;
                        phiV = 1f;
                    }

                    omegaC = 1.8f;
                    phiC = CFS.IsSpecLSD(Spec) ? 0.8f : 0.85f;
                    omegaBend = 1.67f;
                    phiBend = CFS.IsSpecLSD(Spec) ? 0.9f : 0.95f;
                    // For carbon steel the limit is D/t of 0.441·E/Fy. Beyond it, every factor
                    // falls back to rational analysis.
                    if ((diameter / thick > 0.44101 * elasticMod / Stress.Fyacn))
                    {
                        Strength.Msg = Strength.Msg + "D/t exceeds 0.441E/Fy.\r\n";
                        omegaV = omegaRA;
                        phiV = phiRA;
                        omegaC = omegaRA;
                        phiC = phiRA;
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    CFS.strTrace += "Shear Strength\r\n";
                    CFS.strTrace = CFS.strTrace + "  Av=" + Units.DisplayLen2(Prop.Avx) + ", Fy=" + Units.DisplayStress(fyShear) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Vn=" + Units.DisplayForce(vn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ωv=" + Conversions.ToString(omegaV) + ", φv=" + Conversions.ToString(phiV) + (omegaV == omegaRA & phiV == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                    // Carbon-steel compression factor, capped at 1. For example, E/Fy = 1000 and
                    // D/t = 100 give 0.037·10 + 0.667 = 1.037, which becomes 1.
                    factor = (float)(0.037 * (elasticMod / Stress.Fyacn) / (diameter / thick) + 0.667);
                    if (factor > 1f)
                    {
                        factor = 1f;
                    }

                    // As in the stainless path, only PropEff.A is scaled from the gross area.
                    PropEff.A = factor * Prop.A;
                    pn = Stress.Fyacn * PropEff.A;
                    Strength.Pno = pn;
                    CFS.strTrace += "Axial Compression Strength\r\n";
                    CFS.strTrace = CFS.strTrace + "  Fn=" + Units.DisplayStress(Stress.Fyacn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Kc=" + Units.DisplayNone(factor) + "\t" + eqCylFlex3 + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ae=Ao=" + Units.DisplayLen2(PropEff.A) + "\t" + eqCylArea + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Pn=" + Units.DisplayForce(pn) + "\t" + eqCylComp + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Ωc=" + Conversions.ToString(omegaC) + ", φc=" + Conversions.ToString(phiC) + (omegaC == omegaRA & phiC == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                    // Fyaxpn sets both the D/t band limits and Mn.
                    fy = Stress.Fyaxpn;
                    if (CFS.SpecYear(Spec) < 2022)
                    {
                        // Before 2022, bending uses three D/t bands. The bounds are (1/14)·E/Fy
                        // and about 0.3175·E/Fy. For example, E/Fy = 1000 and D/t = 50 fall under
                        // 71.4, which gives factor 1.25.
                        if (diameter / thick <= 0.07142857142857142 * elasticMod / fy)
                        {
                            factor = 1.25f;
                            eqCylFlex = eqCylFlex1;
                        }
                        else if (diameter / thick <= 0.31752577319587627d * elasticMod / fy)
                        {
                            // The middle band meets both neighbours. At the lower bound it gives
                            // 0.02·14 + 0.97 = 1.25, and at the upper bound about 1.033, matching
                            // 0.328/0.3175.
                            factor = (float)(0.02 * (elasticMod / fy) / (diameter / thick) + 0.97);
                            eqCylFlex = eqCylFlex2;
                        }
                        else
                        {
                            // The slender band falls off as 1/(D/t). For example, E/Fy = 1000 and
                            // D/t = 400 give 0.328·2.5 = 0.82.
                            factor = (float)(0.328 * (elasticMod / fy) / (diameter / thick));
                            eqCylFlex = eqCylFlex3;
                        }

                        // The pre-2022 moment uses PropEff.Sx, while the 2022 branch uses Prop.Sx
                        // and Prop.I1.
                        mn = factor * fy * PropEff.Sx;
                    }
                    else
                    {
                        // From 2022, bending compares the elastic critical moment with My =
                        // 1.25·Sx·Fy instead of comparing D/t. At Mcr ≥ 3.67·My the result is My;
                        // down to 0.826·My it is 0.776·My + 0.061·Mcr; below that it is Mcr
                        // itself.
                        myCyl = (float)(1.25 * Prop.Sx * fy);
                        // mcrCyl is 0.656·t·E·I1/D² with Prop.I1. For example, Mcr = 2·My gives
                        // 0.776 + 0.122 = 0.898·My.
                        mcrCyl = (float)(0.656d * thick * elasticMod * Prop.I1 / Math.Pow(diameter, 2d));
                        if (mcrCyl >= 3.67 * myCyl)
                        {
                            // At or above 3.67·My the tube reaches the full 1.25·Sx·Fy.
                            mn = myCyl;
                            eqCylFlex = eqCylFlex1;
                        }
                        else if (mcrCyl >= 0.826d * myCyl)
                        {
                            // The bands meet: at 3.67·My this formula gives about 1.0·My, and at
                            // 0.826·My it gives about 0.826·My.
                            mn = (float)(0.776 * myCyl + 0.061d * mcrCyl);
                            eqCylFlex = eqCylFlex2;
                        }
                        else
                        {
                            mn = mcrCyl;
                            eqCylFlex = eqCylFlex3;
                        }
                    }

                    CFS.strTrace += "Flexural Strength\r\n";
                    if (CFS.IsSpec1999(Spec))
                    {
                        // The 1999 trace prints Fyaxpn rather than a factored stress.
                        CFS.strTrace = CFS.strTrace + "  Fy=" + Units.DisplayStress(Stress.Fyaxpn) + "\r\n";
                        CFS.strTrace = CFS.strTrace + "  Mn=" + Units.DisplayMoment(mn) + "\t" + eqCylFlex + "\r\n";
                    }
                    else if (CFS.SpecYear(Spec) < 2022)
                    {
                        // The trace shows the stress as factor·Fy, so the printed stress and Mn
                        // agree only when PropEff.Sx is the modulus used above.
                        CFS.strTrace = CFS.strTrace + "  " + stressLabel + "=" + Units.DisplayStress(factor * Stress.Fyaxpn) + "\t" + eqCylFlex + "\r\n";
                        CFS.strTrace = CFS.strTrace + "  Mn=" + Units.DisplayMoment(mn) + "\t" + eqCylMn + "\r\n";
                    }
                    else
                    {
                        // From 2022, factor is not set for bending, so only Mn is printed.
                        CFS.strTrace = CFS.strTrace + "  Mn=" + Units.DisplayMoment(mn) + "\t" + eqCylFlex + "\r\n";
                    }

                    CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                }

                // A cylinder is axisymmetric, so one Mn and one set of effective properties are
                // stored for all four bending directions.
                Strength.Vax = vn / omegaV;
                // One Vn feeds both shear directions, and only the D/t check changes its factors.
                Strength.QVnx = phiV * vn;
                Strength.Vay = vn / omegaV;
                Strength.QVny = phiV * vn;
                // Pao and QPno use the Ωc and φc left by the material branch and the D/t check;
                // the cylinder path never consults PQual or Qual.
                Strength.Pao = pn / omegaC;
                Strength.QPno = phiC * pn;
                Strength.Ae = PropEff.A;
                Strength.Maxop = mn / omegaBend;
                Strength.QMnxop = phiBend * mn;
                Strength.Ixep = PropEff.Ix;
                Strength.Sxtep = PropEff.Sxt;
                Strength.Sxbep = PropEff.Sxb;
                Strength.Maxon = mn / omegaBend;
                Strength.QMnxon = phiBend * mn;
                Strength.Ixen = PropEff.Ix;
                Strength.Sxten = PropEff.Sxt;
                Strength.Sxben = PropEff.Sxb;
                Strength.Mayop = mn / omegaBend;
                Strength.QMnyop = phiBend * mn;
                Strength.Iyep = PropEff.Iy;
                Strength.Sylep = PropEff.Syl;
                Strength.Syrep = PropEff.Syr;
                Strength.Mayon = mn / omegaBend;
                Strength.QMnyon = phiBend * mn;
                Strength.Iyen = PropEff.Iy;
                Strength.Sylen = PropEff.Syl;
                Strength.Syren = PropEff.Syr;
                // One Mn serves all four directions; apart from the D/t check, nothing alters the
                // bending factors here.
                Strength.Mnxop = mn;
                Strength.Mnxon = mn;
                Strength.Mnyop = mn;
                Strength.Mnyon = mn;
                // The extreme-fibre yield moment uses Fyaxpn in every direction, and the cylinder
                // carries no bimoment strength.
                mn = Stress.Fyaxpn * PropEff.Sx;
                // These extreme-fibre values share omegaBend and phiBend with the strengths above,
                // including any D/t override.
                Strength.Maxtop = mn / omegaBend;
                Strength.QMnxtop = phiBend * mn;
                Strength.Maxton = mn / omegaBend;
                Strength.QMnxton = phiBend * mn;
                Strength.Maytop = mn / omegaBend;
                Strength.QMnytop = phiBend * mn;
                Strength.Mayton = mn / omegaBend;
                Strength.QMnyton = phiBend * mn;
                Strength.Ba = 0f;
                Strength.QBn = 0f;
            }
            else
            {
                // Every non-cylindrical section takes this path: shear, compression, four bending
                // directions and bimoment, in that order.
                CFS.strTrace += "Shear Strength\r\n";
                // A web area under 0.1% of the gross area is treated as having no web in that
                // direction. It only adds a message; the calculation continues.
                if (Prop.Avy < Prop.A / 1000f)
                {
                    Strength.Msg = Strength.Msg + "Section contains no web elements for vertical shear.\r\n";
                }
                if (Prop.Avx < Prop.A / 1000f)
                {
                    Strength.Msg = Strength.Msg + "Section contains no web elements for horizontal shear.\r\n";
                }

                // kv stays 5.34 for every element; only the 2022 hole rule builds a separate
                // kvHole.
                shearCoef = 5.34f;
                // The totals start at zero because the element loop only adds to them.
                Strength.Vax = 0f;
                Strength.Vay = 0f;
                Strength.QVnx = 0f;
                Strength.QVny = 0f;
                // Per-element shear is skipped only when the Direct Strength Method can replace it
                // in both directions: 2016 or later or stainless, DSM enabled, and both Vcry and
                // Vcrx positive. If only one direction has DSM data, the element summation still
                // runs for both, and the DSM block below then overwrites just that direction's
                // totals.
                useDsm = ((CFS.SpecYear(Spec) >= 2016 | stainless) & DSM.UseDSM & DSM.Vcry > 0f & DSM.Vcrx > 0f);
                // bnTotal starts at 0 and stays 0 when no part has a positive WnnMax.
                float bimoment, bnTotal = default;
                string eqBimoment;
                float holeA;
                float holeB;
                float holeC;
                short adjIndex;

                float adjLen = default;
                Part part;
                if (!useDsm)
                {
                    for (partIndex = 1; partIndex <= nPart; partIndex++)
                    {
                        // Every element of a part shares the part thickness.
                        thick = this.Part[partIndex].Thickness;
                        for (elemIndex = 1; elemIndex <= this.Part[partIndex].nElem; elemIndex++)
                        {
                            ref Element elem = ref this.Part[partIndex].Element[elemIndex];
                            width = elem.Wid;
                            angle = elem.Ang;
                            // dHole is the element's own hole depth. HoleLength and HoleSpacing
                            // are section members, so every holed element uses the same length and
                            // spacing.
                            dHole = elem.Hole;
                            // Only elements whose Web flag is not 1 add to the shear totals.
                            if (this.Part[partIndex].Element[elemIndex].Web != 1)
                            {
                                CFS.strTrace = CFS.strTrace + "  " + this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + "\r\n";
                                // For example, fyShear 30, h 10 and t 0.1 give Vy = 30.
                                vy = fyShear * width * thick;
                                // This is the elastic plate shear buckling force:
                                // π²·E·kv·t³/(12(1−ν²)·h), with 10.92 = 12·(1 − 0.3²) and kv
                                // starting at 5.34.
                                vcr = (float)(Math.PI * Math.PI * elasticMod * shearCoef * thick * thick * thick / (10.92 * width));
                                // λ = √(Vy/Vcr) selects the band. For example, Vy = 4·Vcr gives λ
                                // = 2.
                                lambda = (float)Math.Sqrt(vy / vcr);
                                if (stainless)
                                {
                                    omegaV = 1.8f;
                                    phiV = 0.9f;
                                    // Stainless uses four bands. Past λ 2.184 the strength is the
                                    // elastic buckling force itself.
                                    if (lambda <= 0.53)
                                    {
                                        // Up to λ 0.53 the stainless web reaches its full yield
                                        // force.
                                        vn = vy;
                                        eqShear = eqShear1;
                                    }
                                    else if (lambda <= 0.79)
                                    {
                                        // For example, λ = 0.6 gives (1 − 0.761·0.07)·Vy ≈
                                        // 0.947·Vy. This band and the next both give about 0.80·Vy
                                        // at λ = 0.79.
                                        vn = (float)((1d - 0.761 * (lambda - 0.53)) * vy);
                                        eqShear = eqShear2;
                                    }
                                    else if (lambda <= 2.184)
                                    {
                                        // For example, λ = 1 gives (5.02 − 1.227)/(1.62 + 4.357) ≈
                                        // 0.635 of Vy.
                                        vn = (float)((5.02d - 1.227 * lambda) / (1.62d + 4.357 * lambda) * vy);
                                        eqShear = eqShear3;
                                    }
                                    else
                                    {
                                        vn = vcr;
                                        eqShear = eqShear4;
                                    }
                                }
                                else if (CFS.IsSpec1999(Spec))
                                {
                                    // The 1999 edition bands on h/t against √(E·kv·0.6/Fy) instead
                                    // of on λ, and its Ω and φ change with the band.
                                    if ((width / thick <= 0.96 * Math.Sqrt(elasticMod * shearCoef * 0.6d / fyShear)))
                                    {
                                        // Only the 1999 path varies Ω and φ by band: 1.5 and 1.0
                                        // when the web yields, and 1.67 and 0.9 otherwise.
                                        vn = vy;
                                        omegaV = 1.5f;
                                        phiV = 1f;
                                        eqShear = eqShear1;
                                    }
                                    else if ((width / thick <= 1.415 * Math.Sqrt(elasticMod * shearCoef * 0.6d / fyShear)))
                                    {
                                        // This band's Vn has no width term, so within it the
                                        // strength depends only on t, kv, Fy and E.
                                        vn = (float)(0.64d * thick * thick * Math.Sqrt(shearCoef * fyShear / 0.6d * elasticMod));
                                        omegaV = 1.67f;
                                        phiV = 0.9f;
                                        eqShear = eqShear2;
                                    }
                                    else
                                    {
                                        // Above the upper bound, Vn is the elastic buckling force
                                        // computed before the branches.
                                        vn = vcr;
                                        omegaV = 1.67f;
                                        phiV = 0.9f;
                                        eqShear = eqShear3;
                                    }
                                }
                                else if (CFS.SpecYear(Spec) < 2022)
                                {
                                    omegaV = 1.6f;
                                    phiV = CFS.IsSpecLSD(Spec) ? 0.8f : 0.95f;
                                    // Pre-2022 carbon steel uses three λ bands, all with Ω 1.6.
                                    if (lambda <= 0.815)
                                    {
                                        vn = vy;
                                        eqShear = eqShear1;
                                    }
                                    else if (lambda <= 1.227)
                                    {
                                        // For example, λ = 1 means Vcr = Vy and gives 0.815·Vy.
                                        vn = (float)(0.815d * Math.Sqrt(vcr * vy));
                                        eqShear = eqShear2;
                                    }
                                    else
                                    {
                                        // Past λ 1.227, Vn equals Vcr. For example, λ = 1.5 gives
                                        // Vy/2.25 ≈ 0.444·Vy.
                                        vn = vcr;
                                        eqShear = eqShear3;
                                    }
                                }
                                else
                                {
                                    omegaV = 1.67f;
                                    phiV = CFS.IsSpecLSD(Spec) ? 0.75f : 0.9f;
                                    // In 2022 and later, holes only count when deeper than 0.5625
                                    // or deeper than 70% of the flat width. The yield force is
                                    // reduced only once dh/h passes 0.1, through a cubic in the
                                    // excess whose coefficients depend on Lh/dh.
                                    if (dHole > 0.5625d | dHole / width > 0.7d)
                                    {
                                        // The cubic's coefficients are quadratics in Lh/dh; Lh/dh
                                        // = 1 gives about −1.046, −1.520 and 1.647.
                                        holeA = (float)(-0.173d - 0.925d * HoleLength / dHole + 0.0524d * Math.Pow(HoleLength / dHole, 2d));
                                        holeB = (float)(-3.41d + 1.99 * HoleLength / dHole - 0.0995d * Math.Pow(HoleLength / dHole, 2d));
                                        holeC = (float)(2.68d - 1.08d * HoleLength / dHole + 0.0466d * Math.Pow(HoleLength / dHole, 2d));
                                        if (dHole / width > 0.1d)
                                        {
                                            // With those coefficients, dh/h = 0.2 puts 0.1 into
                                            // the cubic and scales Vy by about 0.882.
                                            vy = (float)(vy * (1d + holeA * (dHole / width - 0.1d) + holeB * Math.Pow(dHole / width - 0.1d, 2d) + holeC * Math.Pow(dHole / width - 0.1d, 3d)));
                                        }

                                        // This trace line is written for every qualifying hole,
                                        // even when dh/h ≤ 0.1 left Vy unchanged.
                                        CFS.strTrace = CFS.strTrace + "    Vyh=" + Units.DisplayForce(vy) + "\t" + eqHoleVy + "\r\n";
                                        // kv for the holed web uses the shorter of the two
                                        // neighbouring element lengths. On a closed part, the
                                        // first and last elements count as neighbours of each
                                        // other. A missing neighbour adds nothing.
                                        adjLen = 0f;
                                        adjIndex = (short)(elemIndex > 1 ? elemIndex - 1 : 0);
                                        if ((elemIndex == 1 & this.Part[partIndex].Closed))
                                        {
                                            adjIndex = this.Part[partIndex].nElem;
                                        }

                                        if (adjIndex > 0)
                                        {
                                            adjLen = this.Part[partIndex].Element[adjIndex].Len;
                                        }

                                        adjIndex = (short)(elemIndex < this.Part[partIndex].nElem ? elemIndex + 1 : 0);
                                        if ((elemIndex == this.Part[partIndex].nElem & this.Part[partIndex].Closed))
                                        {
                                            adjIndex = 1;
                                        }

                                        if (adjIndex > 0)
                                        {
                                            // A zero adjLen is read as no length found yet, so a
                                            // neighbour of zero length cannot pull the minimum
                                            // down.
                                            adjLen = adjLen == 0f ? this.Part[partIndex].Element[adjIndex].Len : (float)CFS.Min(adjLen, this.Part[partIndex].Element[adjIndex].Len);
                                        }

                                        // For example, dh/h = 0.5 with adjLen equal to h gives
                                        // 4.86 − 1.815 + 0.57 = 3.615.
                                        float kvHole = (float)(4.86d - 3.63d * dHole / width + 0.57d * adjLen / width);
                                        CFS.strTrace = CFS.strTrace + "    kv=" + Units.DisplayNone(kvHole) + "\t" + eqHoleKv + "\r\n";
                                        // The hole-length reduction is clamped to the range 0..1
                                        // before it is squared. For example, (Lh − dh) = 0.5·h
                                        // gives 0.8² = 0.64.
                                        float holeReduce = (float)Math.Pow(CFS.Min(CFS.Max(1D - 0.4D * (HoleLength - dHole) / width, 0d), 1d), 2d);
                                        // The holed critical force can only lower Vcr, never raise
                                        // it. λ is then recomputed from the reduced values.
                                        vcr = (float)CFS.Min(vcr, holeReduce * (Math.PI * Math.PI * elasticMod * kvHole * thick * thick * thick / (10.92 * width)));
                                        CFS.strTrace = CFS.strTrace + "    Vcrh=" + Units.DisplayForce(vcr) + "\t" + eqHoleVcr + "\r\n";
                                        lambda = (float)Math.Sqrt(vy / vcr);
                                    }

                                    // λ ≤ 0.587 keeps the full yield force. Beyond it Vn follows
                                    // the power curve; for example λ = 2 gives Vcr/Vy = 0.25 and
                                    // about 0.365·Vy.
                                    if (lambda <= 0.587)
                                    {
                                        vn = vy;
                                        eqShear = eqShear1;
                                    }
                                    else
                                    {
                                        // For example, Vcr/Vy = 1 gives (1 − 0.25)·1·Vy = 0.75·Vy.
                                        vn = (float)((1d - 0.25 * Math.Pow(vcr / vy, 0.65)) * Math.Pow(vcr / vy, 0.65) * vy);
                                        eqShear = eqShear2;
                                    }
                                }

                                // Outside the 2022 carbon rules, a large hole scales Vn by qs =
                                // (h/2 − dh/2)/(54t), capped at 1. For example, h = 10, dh = 4 and
                                // t = 0.05 give 3/2.7 = 1.11, so qs = 1.
                                if ((stainless | CFS.SpecYear(Spec) < 2022) & (dHole > 0.5625f | dHole / width > 0.7f))
                                {
                                    // From 2022, carbon steel takes holes through Vyh and Vcrh
                                    // instead, so qs never applies there. For example, h = 6, dh =
                                    // 4 and t = 0.05 give 1/2.7 ≈ 0.37, cutting Vn to about a
                                    // third.
                                    qs = (width / 2f - dHole / 2f) / (54f * thick);
                                    if (qs > 1f)
                                    {
                                        qs = 1f;
                                    }

                                    // qs multiplies the Vn of whichever band was chosen, not Vy.
                                    vn *= qs;
                                    // The label is eqQs1 when the cap acted and eqQs2 otherwise;
                                    // either may be empty for some editions.
                                    CFS.strTrace = CFS.strTrace + "    qs=" + Units.DisplayNone(qs) + "\t" + (qs == 1f ? eqQs1 : eqQs2) + "\r\n";
                                }

                                // The limit checks that follow can only switch to
                                // rational-analysis factors, never back. Each message is added
                                // once per message text, so repeated elements do not duplicate it.
                                if (!Strength.Qual)
                                {
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // An h/t above 200 adds the message and switches this element's
                                // factors, but keeps its Vn.
                                if (width / thick > 200f)
                                {
                                    msg = this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + " h/t exceeds 200.";
                                    // Strings.InStr returns 0 when msg is not yet part of
                                    // Strength.Msg.
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    // The trace line is written for every offending element, even
                                    // when the message was already present.
                                    CFS.strTrace += "    h/t exceeds 200 (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // The dh/h limit is 0.7, raised to 0.8 for carbon steel from 2022.
                                limit = 0.7f;
                                if (Material.IsCarbon() & CFS.SpecYear(Spec) >= 2022)
                                {
                                    limit = 0.8f;
                                }

                                // This ratio is checked for every element; one with Hole 0 gives 0
                                // and passes.
                                if (dHole / width > limit)
                                {
                                    msg = this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + " dh/h exceeds " + Conversions.ToString(limit) + ".";
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    CFS.strTrace = CFS.strTrace + "    dh/h exceeds " + Conversions.ToString(limit) + " (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // Stainless and pre-2022 editions check the absolute hole size and
                                // slot length, while 2022 carbon steel checks the Lh/dh ratio
                                // instead.
                                if (stainless | CFS.SpecYear(Spec) < 2022)
                                {
                                    // A round hole (dh equal to Lh) is limited to a depth of 6,
                                    // and a slotted one to 2.5.
                                    limit = dHole == HoleLength ? 6f : 2.5f;
                                    if (dHole > limit)
                                    {
                                        // The hole-size messages carry no element name, so one
                                        // message covers every element that fails.
                                        msg = "Hole depth greater than " + Units.DisplayLen1(limit) + ".";
                                        if (Strings.InStr(Strength.Msg, msg) == 0)
                                        {
                                            Strength.Msg = Strength.Msg + msg + "\r\n";
                                        }

                                        CFS.strTrace = CFS.strTrace + "    Hole size greater than " + Units.DisplayLen1(limit) + " (rational analysis)\r\n";
                                        omegaV = omegaRA;
                                        phiV = phiRA;
                                    }

                                    // Slotted holes, where dh differs from Lh, deeper than 0.5625
                                    // also have a length limit of 4.5.
                                    if (dHole > 0.5625f & !(dHole == HoleLength) & HoleLength > 4.5f)
                                    {
                                        msg = "Hole length greater than " + Units.DisplayLen1(4.5f) + ".";
                                        if (Strings.InStr(Strength.Msg, msg) == 0)
                                        {
                                            Strength.Msg = Strength.Msg + msg + "\r\n";
                                        }

                                        CFS.strTrace = CFS.strTrace + "    Hole length greater than " + Units.DisplayLen1(4.5f) + " (rational analysis)\r\n";
                                        omegaV = omegaRA;
                                        phiV = phiRA;
                                    }
                                }
                                else if (dHole > 0.5625f & HoleLength < dHole)
                                {
                                    // From 2022 for carbon steel, a hole deeper than 0.5625 must
                                    // have Lh/dh between 1 and 3; each element can add only one of
                                    // the two messages.
                                    msg = this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + " Lh/dh less than 1.";
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    CFS.strTrace += "    Lh/dh less than 1 (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }
                                else if (dHole > 0.5625f & HoleLength > 3f * dHole)
                                {
                                    msg = this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + " Lh/dh exceeds 3.";
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    CFS.strTrace += "    Lh/dh exceeds 3 (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // The clear spacing HoleSpacing − HoleLength is checked for every
                                // deep hole under every edition.
                                if (dHole > 0.5625d & HoleSpacing - HoleLength < 18f)
                                {
                                    msg = "Clear distance between holes less than " + Units.DisplayLen1(18f) + ".";
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    CFS.strTrace = CFS.strTrace + "    Clear distance between holes less than " + Units.DisplayLen1(18f) + " (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // Dist/Len may differ from 0.5 by at most 0.02 before the hole
                                // counts as off mid-depth.
                                if (dHole > 0.5625d & Math.Abs(this.Part[partIndex].Element[elemIndex].Dist / this.Part[partIndex].Element[elemIndex].Len - 0.5d) > 0.02d)
                                {
                                    msg = this.Part[partIndex].Name + " element " + Conversions.ToString(elemIndex) + " hole not at mid-depth.";
                                    if (Strings.InStr(Strength.Msg, msg) == 0)
                                    {
                                        Strength.Msg = Strength.Msg + msg + "\r\n";
                                    }

                                    CFS.strTrace += "    Hole not at mid-depth (rational analysis)\r\n";
                                    omegaV = omegaRA;
                                    phiV = phiRA;
                                }

                                // The printed Vn already includes any qs or hole reduction.
                                CFS.strTrace = CFS.strTrace + "    Vn=" + Units.DisplayForce(vn) + " at " + Units.DisplayAngle(angle) + "\t" + eqShear + "\r\n";
                                CFS.strTrace = CFS.strTrace + "    Ωv=" + Conversions.ToString(omegaV) + ", φv=" + Conversions.ToString(phiV) + (omegaV == omegaRA & phiV == phiRA ? " (rational analysis)" : "") + "\r\n";
                                // Each element's strength is resolved into both axes with |cos|
                                // and |sin| of its angle and added to the totals. An inclined web
                                // therefore counts toward both Vax and Vay.
                                Strength.Vax = (float)(Strength.Vax + vn / omegaV * Math.Abs(Math.Cos(angle)));
                                Strength.QVnx = (float)(Strength.QVnx + phiV * vn * Math.Abs(Math.Cos(angle)));
                                // For example, a web at 90° adds all of its strength to Vay, and
                                // one at 45° adds about 0.707 of it to each total.
                                Strength.Vay = (float)(Strength.Vay + vn / omegaV * Math.Abs(Math.Sin(angle)));
                                Strength.QVny = (float)(Strength.QVny + phiV * vn * Math.Abs(Math.Sin(angle)));
                            }
                        }
                    }

                    // Elements whose Web flag is 1 leave no trace line, and the block ends with a
                    // blank line.
                    CFS.strTrace += "\r\n";
                }

                // DSM vertical shear replaces whatever the element summation put into Vay and
                // QVny.
                if ((CFS.SpecYear(Spec) >= 2016 | stainless) & DSM.UseDSM & DSM.Vcry > 0f)
                {
                    CFS.strTrace += "  Vertical Shear - Direct Strength Method\r\n";
                    // The DSM path works on the whole web area Avy, so neither holes nor
                    // per-element limits are applied. Vcr is DSM.Vcry scaled by Avy·fyShearRef.
                    vy = Prop.Avy * fyShear;
                    vcr = DSM.Vcry * Prop.Avy * fyShearRef;
                    CFS.strTrace = CFS.strTrace + "    Aw=" + Units.DisplayLen2(Prop.Avy) + ", Vy=" + Units.DisplayForce(vy) + ", Vcr=" + Units.DisplayForce(vcr) + "\r\n";
                    // A non-positive Vcr gives λ = 0, so the full yield force is taken.
                    if (vcr > 0f)
                    {
                        lambda = (float)Math.Sqrt(vy / vcr);
                    }
                    else
                    {
                        lambda = 0f;
                    }

                    // The bands match the element path for stainless, pre-2022 carbon and later
                    // carbon steel.
                    if (stainless)
                    {
                        omegaV = 1.8f;
                        phiV = 0.9f;
                        if (lambda <= 0.53)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else if (lambda <= 0.79)
                        {
                            vn = (float)((1d - 0.761 * (lambda - 0.53)) * vy);
                            eqShear = eqShear2;
                        }
                        else if (lambda <= 2.184)
                        {
                            vn = (float)((5.02d - 1.227 * lambda) / (1.62d + 4.357 * lambda) * vy);
                            eqShear = eqShear3;
                        }
                        else
                        {
                            vn = vcr;
                            eqShear = eqShear4;
                        }
                    }
                    else if (CFS.SpecYear(Spec) < 2022)
                    {
                        omegaV = 1.6f;
                        phiV = CFS.IsSpecLSD(Spec) ? 0.8f : 0.95f;
                        if (lambda <= 0.815)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else if (lambda <= 1.227)
                        {
                            vn = (float)(0.815d * Math.Sqrt(vcr * vy));
                            eqShear = eqShear2;
                        }
                        else
                        {
                            vn = vcr;
                            eqShear = eqShear3;
                        }
                    }
                    else
                    {
                        omegaV = 1.67f;
                        phiV = CFS.IsSpecLSD(Spec) ? 0.75f : 0.9f;
                        if (lambda <= 0.587)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else
                        {
                            vn = (float)((1d - 0.25 * Math.Pow(vcr / vy, 0.65)) * Math.Pow(vcr / vy, 0.65) * vy);
                            eqShear = eqShear2;
                        }
                    }

                    // Failing the combined vertical qualification leaves Vn unchanged and switches
                    // only Ω and φ to rational analysis.
                    if (!Strength.VyQual)
                    {
                        omegaV = omegaRA;
                        phiV = phiRA;
                    }

                    // Vay and QVny are replaced, not added to, so any element-loop total for this
                    // direction is discarded.
                    Strength.Vay = vn / omegaV;
                    Strength.QVny = phiV * vn;
                    CFS.strTrace = CFS.strTrace + "    Vn=" + Units.DisplayForce(vn) + "\t" + eqShear + "\r\n";
                    CFS.strTrace = CFS.strTrace + "    Ωv=" + Conversions.ToString(omegaV) + ", φv=" + Conversions.ToString(phiV) + (omegaV == omegaRA & phiV == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                }

                if ((CFS.SpecYear(Spec) >= 2016 | stainless) & DSM.UseDSM & DSM.Vcrx > 0f)
                {
                    // Horizontal shear uses Avx, Vcrx and VxQual the same way and replaces Vax and
                    // QVnx.
                    CFS.strTrace += "  Horizontal Shear - Direct Strength Method\r\n";
                    vy = Prop.Avx * fyShear;
                    vcr = DSM.Vcrx * Prop.Avx * fyShearRef;
                    CFS.strTrace = CFS.strTrace + "    Aw=" + Units.DisplayLen2(Prop.Avx) + ", Vy=" + Units.DisplayForce(vy) + ", Vcr=" + Units.DisplayForce(vcr) + "\r\n";
                    if (vcr > 0f)
                    {
                        lambda = (float)Math.Sqrt(vy / vcr);
                    }
                    else
                    {
                        lambda = 0f;
                    }

                    if (stainless)
                    {
                        omegaV = 1.8f;
                        phiV = 0.9f;
                        if (lambda <= 0.53)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else if (lambda <= 0.79)
                        {
                            vn = (float)((1d - 0.761 * (lambda - 0.53)) * vy);
                            eqShear = eqShear2;
                        }
                        else if (lambda <= 2.184)
                        {
                            vn = (float)((5.02d - 1.227 * lambda) / (1.62d + 4.357 * lambda) * vy);
                            eqShear = eqShear3;
                        }
                        else
                        {
                            vn = vcr;
                            eqShear = eqShear4;
                        }
                    }
                    else if (CFS.SpecYear(Spec) < 2022)
                    {
                        omegaV = 1.6f;
                        phiV = CFS.IsSpecLSD(Spec) ? 0.8f : 0.95f;
                        if (lambda <= 0.815)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else if (lambda <= 1.227)
                        {
                            vn = (float)(0.815d * Math.Sqrt(vcr * vy));
                            eqShear = eqShear2;
                        }
                        else
                        {
                            vn = vcr;
                            eqShear = eqShear3;
                        }
                    }
                    else
                    {
                        omegaV = 1.67f;
                        phiV = CFS.IsSpecLSD(Spec) ? 0.75f : 0.9f;
                        if (lambda <= 0.587)
                        {
                            vn = vy;
                            eqShear = eqShear1;
                        }
                        else
                        {
                            vn = (float)((1d - 0.25 * Math.Pow(vcr / vy, 0.65)) * Math.Pow(vcr / vy, 0.65) * vy);
                            eqShear = eqShear2;
                        }
                    }

                    // VxQual decides the factors here, just as VyQual does for vertical shear.
                    if (!Strength.VxQual)
                    {
                        omegaV = omegaRA;
                        phiV = phiRA;
                    }

                    Strength.Vax = vn / omegaV;
                    Strength.QVnx = phiV * vn;
                    CFS.strTrace = CFS.strTrace + "    Vn=" + Units.DisplayForce(vn) + "\t" + eqShear + "\r\n";
                    CFS.strTrace = CFS.strTrace + "    Ωv=" + Conversions.ToString(omegaV) + ", φv=" + Conversions.ToString(phiV) + (omegaV == omegaRA & phiV == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                }

                // These are the base compression, bending and bimoment factors, set once per
                // material and design method. The bending paths below copy them into omegaBend and
                // phiBend before any override.
                if (stainless)
                {
                    // Stainless uses 1.8 and 0.9 throughout, including DSM bending and bimoment.
                    omegaC = 1.8f;
                    phiC = 0.9f;
                    omegaB = 1.8f;
                    phiBDsm = 0.9f;
                    phiBxp = 0.9f;
                    phiBxn = 0.9f;
                    phiByp = 0.9f;
                    phiByn = 0.9f;
                    omegaBi = 1.8f;
                    phiBi = 0.9f;
                }
                else if (CFS.IsSpecLSD(Spec))
                {
                    omegaC = 1.8f;
                    phiC = 0.8f;
                    omegaB = 1.67f;
                    phiBDsm = 0.9f;
                    // Under LSD before 2016, DSM bending uses φ 0.85 while the effective-width
                    // path keeps 0.9.
                    if (CFS.SpecYear(Spec) < 2016)
                    {
                        phiBDsm = 0.85f;
                    }

                    phiBxp = 0.9f;
                    phiBxn = 0.9f;
                    phiByp = 0.9f;
                    phiByn = 0.9f;
                    omegaBi = 1.67f;
                    phiBi = 0.9f;
                }
                else
                {
                    omegaC = 1.8f;
                    phiC = 0.85f;
                    omegaB = 1.67f;
                    phiBDsm = 0.9f;
                    phiBxp = 0.9f;
                    phiBxn = 0.9f;
                    phiByp = 0.9f;
                    phiByn = 0.9f;
                    // Before 2010, the carbon-steel LRFD φ rises to 0.95 for each bending
                    // direction where IsUnstiffened returns false.
                    if (CFS.SpecYear(Spec) < 2010)
                    {
                        // X-axis bending is tested with dirY and Y-axis bending with dirX, each
                        // with the sign of its moment direction.
                        if (!IsUnstiffened(LoadDirections.dirY, 1, false))
                        {
                            phiBxp = 0.95f;
                        }

                        if (!IsUnstiffened(LoadDirections.dirY, -1, false))
                        {
                            phiBxn = 0.95f;
                        }

                        if (!IsUnstiffened(LoadDirections.dirX, 1, false))
                        {
                            phiByp = 0.95f;
                        }

                        if (!IsUnstiffened(LoadDirections.dirX, -1, false))
                        {
                            phiByn = 0.95f;
                        }
                    }

                    omegaBi = 1.67f;
                    phiBi = 0.9f;
                }

                // Compression uses the Fyacn design stress on both the DSM and the effective-width
                // path.
                fy = Stress.Fyacn;
                // Axial compression

                CFS.strTrace += "Axial Compression Strength\r\n";
                // DSM compression: pn equals Pne up to the yield-plateau λ (0.776 for carbon, 0.55
                // for stainless) and follows the local-buckling curve beyond it. For example,
                // Pcrl/Pne = 1 gives (1 − 0.15)·Pne = 0.85·Pne.
                if ((DSM.UseDSM & DSM.Pcrl > 0f))
                {
                    // Pne is the squash load A·fy; λ ≤ 0.776 means Pcrl/Pne is at least about
                    // 1.66.
                    pne = Prop.A * fy;
                    pcrl = DSM.Pcrl * Prop.A * fyRef;
                    lambda = (float)Math.Sqrt(pne / pcrl);
                    if (stainless)
                    {
                        if (lambda <= 0.55)
                        {
                            pn = pne;
                            eqComp = eqDsmComp1;
                        }
                        else
                        {
                            // For stainless, Pcrl/Pne = 1 gives (0.95 − 0.22)·Pne = 0.73·Pne.
                            pn = (float)((0.95d - 0.22 * Math.Pow(pcrl / pne, 0.5d)) * Math.Pow(pcrl / pne, 0.5d) * pne);
                            eqComp = eqDsmComp2;
                        }
                    }
                    else if (lambda <= 0.776)
                    {
                        pn = pne;
                        eqComp = eqDsmComp1;
                    }
                    else
                    {
                        pn = (float)((1d - 0.15 * Math.Pow(pcrl / pne, 0.4d)) * Math.Pow(pcrl / pne, 0.4d) * pne);
                        eqComp = eqDsmComp2;
                    }

                    // The result is capped at net-section yield An·Fy. The trace shows Pynet only
                    // when it is below Pne.
                    pynet = Prop.An * fy;
                    if (pn > pynet)
                    {
                        pn = pynet;
                        // When the cap governs, the label switches to the net-section one.
                        eqComp = eqDsmCompNet;
                    }

                    // The effective area is back-computed as pn/fy, so Strength.Ae is reported for
                    // the DSM path too.
                    PropEff.A = pn / fy;
                    CFS.strTrace = CFS.strTrace + "  Pne=" + Units.DisplayForce(pne) + (pynet < pne ? ", Pynet=" + Units.DisplayForce(pynet) : "") + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Pcrl=" + Units.DisplayForce(pcrl) + "\r\n";
                }
                else
                {
                    // Mode 0 loads the net properties, so both this pass and the resulting Ae
                    // start from the net area An.
                    effProps.ResetProp(this, 0);
                    // After the reset, PropEff.A holds the gross area, so the effective-width pass
                    // runs at the full gross stress.
                    effProps.EffProp(this, PropEff.A * fy, 0f, 0f, 0, Spec);
                    // Only the compression pass copies PropEff.Msg into Strength.Msg; the bending
                    // passes below do not.
                    Strength.Msg = Strength.Msg + PropEff.Msg;
                    if (CFS.blnTraceEffProp)
                    {
                        CFS.strTrace += PropEff.Trace;
                    }

                    // For example, Ae 1.6 and Fy 50 give Pn = 80.
                    pn = PropEff.A * fy;
                    eqComp = eqCompression;
                    // EffProp sets RationalAnalysis when any compressed element exceeds its w/t
                    // limit.
                    if (PropEff.RationalAnalysis)
                    {
                        omegaC = omegaRA;
                        phiC = phiRA;
                    }

                    // This line labels the stress Fn whatever stressLabel holds.
                    CFS.strTrace = CFS.strTrace + "  Ae=" + Units.DisplayLen2(PropEff.A) + ", Fn=" + Units.DisplayStress(fy) + "\r\n";
                }

                // A failed compression qualification overrides the factors even when the
                // effective-width pass stayed within limits.
                if (!Strength.PQual)
                {
                    omegaC = omegaRA;
                    phiC = phiRA;
                }

                // Strength.Ae reports PropEff.A from whichever compression path ran.
                Strength.Pno = pn;
                Strength.Pao = pn / omegaC;
                Strength.QPno = phiC * pn;
                Strength.Ae = PropEff.A;
                CFS.strTrace = CFS.strTrace + "  Pn=" + Units.DisplayForce(pn) + "\t" + eqComp + "\r\n";
                CFS.strTrace = CFS.strTrace + "  Ωc=" + Conversions.ToString(omegaC) + ", φc=" + Conversions.ToString(phiC) + (omegaC == omegaRA & phiC == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                // Each bending direction reads its own design stress and starts from omegaB and
                // that direction's φ.
                fy = Stress.Fyaxpn;
                // The factors are reset at the start of each direction, so an override in one
                // direction never carries into the next.
                omegaBend = omegaB;
                phiBend = phiBxp;
                CFS.strTrace += "Positive Flexural Strength about X-axis\r\n";
                if ((DSM.UseDSM & DSM.Mcrlxp > 0f))
                {
                    // DSM bending always uses phiBDsm, which replaces the direction-specific φ
                    // chosen above.
                    phiBend = phiBDsm;
                    // My uses the gross Sx and Mynet the net Sxn, so the net section affects DSM
                    // bending only through the Mynet cap.
                    my = Prop.Sx * fy;
                    mynet = Prop.Sxn * fy;
                    // λl = √(My/Mcrl). The carbon plateau 0.776 corresponds to Mcrl/My of about
                    // 1.66, and the stainless 0.667 to about 2.25.
                    mcrl = DSM.Mcrlxp * Prop.Sx * fyRef;
                    lambda = (float)Math.Sqrt(my / mcrl);
                    if (stainless)
                    {
                        if (lambda <= 0.667)
                        {
                            mn = my;
                            eqFlex = eqDsmFlex1;
                        }
                        else
                        {
                            // For stainless, Mcrl/My = 1 gives (1 − 0.2)·My = 0.8·My.
                            mn = (float)((1d - 0.2 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                            eqFlex = eqDsmFlex2;
                        }
                    }
                    else if (lambda <= 0.776)
                    {
                        mn = my;
                        eqFlex = eqDsmFlex1;
                    }
                    else
                    {
                        // For carbon steel, Mcrl/My = 1 gives 0.85·My.
                        mn = (float)((1d - 0.15 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                        eqFlex = eqDsmFlex2;
                    }

                    // The DSM strength is capped at net-section yield, and the cap's label
                    // replaces the curve's.
                    if (mn > mynet)
                    {
                        mn = mynet;
                        eqFlex = eqDsmFlexNet;
                    }

                    // The effective properties are scaled in proportion to Mn/My, so later
                    // interaction checks see moduli consistent with the DSM strength.
                    PropEff.Sx = mn / fy;
                    // Ix, Sxt and Sxb are scaled from the gross Prop values by the same ratio.
                    // Their ratios to one another stay unchanged, and the centroid fields of
                    // PropEff are not touched.
                    PropEff.Ix = Prop.Ix * PropEff.Sx / Prop.Sx;
                    PropEff.Sxt = Prop.Sxt * PropEff.Sx / Prop.Sx;
                    PropEff.Sxb = Prop.Sxb * PropEff.Sx / Prop.Sx;
                    CFS.strTrace = CFS.strTrace + "  My=" + Units.DisplayMoment(my) + (mynet < my ? ", Mynet=" + Units.DisplayMoment(mynet) : "") + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + "\r\n";
                    // The DSM reserve path is entered only when the net-section cap governed (mn
                    // equal to mynet). The slenderness is recomputed with fyMin instead of the
                    // axis yield stress.
                    if ((mn == mynet & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        // λ is recomputed from the gross Sx and fyMin, while the reserve itself
                        // uses the net Sxn and Zxn.
                        lambda = (float)Math.Sqrt(Prop.Sx * fyMin / mcrl);
                        // For example, λ = 0.5 with carbon steel gives cyl ≈ 1.552 and Mn = (Sxn +
                        // 0.356·(Zxn − Sxn))·fyMin.
                        cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                        if (cyl > 9f)
                        {
                            // Because of the cap, the reserve never exceeds (Sxn + (8/9)·(Zxn −
                            // Sxn))·fyMin.
                            cyl = 9f;
                        }

                        // Inelastic reserve interpolates between the net elastic and net plastic
                        // moduli. For example, cyl = 4 gives Sxn + 0.75·(Zxn − Sxn), times fyMin.
                        // It replaces mn only if it is larger.
                        mnReserve = (Prop.Sxn + (1f - 1f / cyl) * (Prop.Zxn - Prop.Sxn)) * fyMin;
                        if (mnReserve > mn)
                        {
                            mn = mnReserve;
                            eqFlex = eqReserve;
                            CFS.strTrace = CFS.strTrace + "  Mp=" + Units.DisplayMoment(Prop.Zxn * fyMin) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                        }
                    }
                }
                else
                {
                    // PropEff.Sx starts at the net Sxn, so the first pass is loaded with Sxn·fy.
                    effProps.ResetProp(this, 0);
                    // The effective section depends on the stress, and the stress depends on the
                    // effective modulus. So EffProp is repeated with the last Sx·fy, up to 10
                    // passes, until Sx changes by less than 0.1% or EffProp clears Iterate. If it
                    // never converges, the tenth result is used.
                    iter = 1;
                    do
                    {
                        // prevModulus keeps the modulus that produced this pass's moment.
                        prevModulus = PropEff.Sx;
                        // A positive moment argument selects positive bending about X. The
                        // negative case below passes the same magnitude with a minus sign.
                        effProps.EffProp(this, 0f, PropEff.Sx * fy, 0f, 0, Spec);
                        // For example, Sx going from 10.00 to 9.995 changes by 0.05% and stops the
                        // loop.
                        if ((!PropEff.Iterate | Math.Abs(PropEff.Sx / prevModulus - 1f) < 0.001f))
                        {
                            break;
                        }

                        iter++;
                    }
                    while (iter <= 10);
                    // Mn is the last pass's effective modulus times Fyaxpn.
                    mn = PropEff.Sx * fy;
                    if (CFS.blnTraceEffProp)
                    {
                        // Only the last pass's trace is printed, since each EffProp rebuilds Trace
                        // from scratch.
                        CFS.strTrace += PropEff.Trace;
                    }

                    // The shift is measured from the net centroid Ycgn.
                    CFS.strTrace = CFS.strTrace + "  Center of gravity shift: y=" + Units.DisplayLen1(PropEff.Ycg - Prop.Ycgn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Sxe=" + Units.DisplayLen3(PropEff.Sx) + ", Fy=" + Units.DisplayStress(fy) + "\r\n";
                    eqFlex = eqFlexure;
                    if (PropEff.RationalAnalysis)
                    {
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    // PropEff.Ix equal to the gross Ixn means the effective-width pass left the
                    // section fully effective. Only then is inelastic reserve checked, and only
                    // for 2012 and later or stainless, with Reserve switched on.
                    if ((PropEff.Ix == Prop.Ixn & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        // The reserve check reruns EffProp at a different stress, which overwrites
                        // PropEff. The fully-effective result is saved here and restored
                        // afterwards, so the reported Ixep, Sxtep and Sxbep stay those of the
                        // strength pass.
                        savedEff = PropEff;
                        // ResetProp restores the net properties, so the reserve pass starts from
                        // the full section again.
                        effProps.ResetProp(this, 0);
                        // A positive Mx compresses the fibres above the centroid, so this moment
                        // is sized from the top net modulus and the smaller design stress.
                        effProps.EffProp(this, 0f, Prop.Sxtn * fyMin, 0f, 0, Spec);
                        // A reserve applies only when the most slender element stays below the DSM
                        // yield-plateau limit: 0.667 for stainless, 0.776 otherwise. The element's
                        // slenderness is turned back into an equivalent Mcrl = My/λ².
                        if (PropEff.LambdaMax < (stainless ? 0.667 : 0.776))
                        {
                            // LambdaMax comes from this reserve pass, not from the strength pass
                            // above.
                            lambda = PropEff.LambdaMax;
                            // Mcrl here only feeds the trace; for example λ = 0.388 gives Mcrl ≈
                            // 6.64·Sxn·fyMin.
                            mcrl = (float)(Prop.Sxn * fyMin / Math.Pow(lambda, 2d));
                            // Cyl is capped at 9, and the trace prints its square root. For
                            // example, λ = 0.388 with carbon steel gives 0.776/0.388 = 2, then Mn
                            // = Sxn + 0.5·(Zxn − Sxn), all times fyMin.
                            cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                            if (cyl > 9f)
                            {
                                cyl = 9f;
                            }

                            mnReserve = (Prop.Sxn + (1f - 1f / cyl) * (Prop.Zxn - Prop.Sxn)) * fyMin;
                            if (mnReserve > mn)
                            {
                                mn = mnReserve;
                                eqFlex = eqReserve;
                                CFS.strTrace += "  Local inelastic reserve\r\n";
                                CFS.strTrace = CFS.strTrace + "    My=" + Units.DisplayMoment(Prop.Sxn * fyMin) + ", Mp=" + Units.DisplayMoment(Prop.Zxn * fyMin) + "\r\n";
                                CFS.strTrace = CFS.strTrace + "    Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                            }
                        }

                        // PropEff returns to the strength-pass result, so the reserve reaches only
                        // mn, eqFlex and the trace.
                        PropEff = savedEff;
                    }
                }

                // Mnl is printed before the plastic cap, so the trace can show an Mnl above the
                // stored Mn.
                CFS.strTrace = CFS.strTrace + "  Mnl=" + Units.DisplayMoment(mn) + "\t" + eqFlex + "\r\n";
                // No flexural result may exceed the plastic moment Zx·fyMin, whichever path
                // produced it. The Mne line appears in the trace only when this cap acts.
                if (mn > Prop.Zx * fyMin)
                {
                    mn = Prop.Zx * fyMin;
                    CFS.strTrace = CFS.strTrace + "  Mne=" + Units.DisplayMoment(mn) + "\t" + eqMne + "\r\n";
                }

                // A failed MxpQual is applied last, after any rational-analysis switch from the
                // pass.
                if (!Strength.MxpQual)
                {
                    omegaBend = omegaRA;
                    phiBend = phiRA;
                }

                // Ixep, Sxtep and Sxbep come from PropEff, which holds the scaled gross values
                // after DSM and the last effective-width pass otherwise.
                Strength.Mnxop = mn;
                Strength.Maxop = mn / omegaBend;
                Strength.QMnxop = phiBend * mn;
                Strength.Ixep = PropEff.Ix;
                Strength.Sxtep = PropEff.Sxt;
                Strength.Sxbep = PropEff.Sxb;
                CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                // This yield moment at the extreme fibre uses stainless fyLT, or Fyaxpn for other
                // steels. It is divided by omegaB and multiplied by phiBxp directly, so the
                // rational-analysis and qualification overrides above do not reach Maxtop or
                // QMnxtop.
                mn = Prop.Sxbn * (stainless ? fyLT : Stress.Fyaxpn);
                // Maxtop and QMnxtop are always set, whether or not DSM ran for this direction.
                Strength.Maxtop = mn / omegaB;
                Strength.QMnxtop = phiBxp * mn;
                // Negative X bending follows the positive case with Fyaxnn, phiBxn, Mcrlxn and
                // MxnQual, and a negative moment throughout.
                fy = Stress.Fyaxnn;
                omegaBend = omegaB;
                phiBend = phiBxn;
                CFS.strTrace += "Negative Flexural Strength about X-axis\r\n";
                if ((DSM.UseDSM & DSM.Mcrlxn > 0f))
                {
                    // Under DSM, phiBxn is replaced by phiBDsm, as in the positive case.
                    phiBend = phiBDsm;
                    my = Prop.Sx * fy;
                    mynet = Prop.Sxn * fy;
                    mcrl = DSM.Mcrlxn * Prop.Sx * fyRef;
                    lambda = (float)Math.Sqrt(my / mcrl);
                    if (stainless)
                    {
                        if (lambda <= 0.667)
                        {
                            mn = my;
                            eqFlex = eqDsmFlex1;
                        }
                        else
                        {
                            mn = (float)((1d - 0.2 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                            eqFlex = eqDsmFlex2;
                        }
                    }
                    else if (lambda <= 0.776)
                    {
                        mn = my;
                        eqFlex = eqDsmFlex1;
                    }
                    else
                    {
                        mn = (float)((1d - 0.15 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                        eqFlex = eqDsmFlex2;
                    }

                    if (mn > mynet)
                    {
                        mn = mynet;
                        eqFlex = eqDsmFlexNet;
                    }

                    PropEff.Sx = mn / fy;
                    PropEff.Ix = Prop.Ix * PropEff.Sx / Prop.Sx;
                    PropEff.Sxt = Prop.Sxt * PropEff.Sx / Prop.Sx;
                    PropEff.Sxb = Prop.Sxb * PropEff.Sx / Prop.Sx;
                    CFS.strTrace = CFS.strTrace + "  My=" + Units.DisplayMoment(my) + (mynet < my ? ", Mynet=" + Units.DisplayMoment(mynet) : "") + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + "\r\n";
                    if ((mn == mynet & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        lambda = (float)Math.Sqrt(Prop.Sx * fyMin / mcrl);
                        cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                        if (cyl > 9f)
                        {
                            cyl = 9f;
                        }

                        mnReserve = (Prop.Sxn + (1f - 1f / cyl) * (Prop.Zxn - Prop.Sxn)) * fyMin;
                        if (mnReserve > mn)
                        {
                            mn = mnReserve;
                            eqFlex = eqReserve;
                            CFS.strTrace = CFS.strTrace + "  Mp=" + Units.DisplayMoment(Prop.Zxn * fyMin) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                        }
                    }
                }
                else
                {
                    effProps.ResetProp(this, 0);
                    iter = 1;
                    do
                    {
                        prevModulus = PropEff.Sx;
                        // A negative moment selects the negative direction, so compression sits on
                        // the opposite flange.
                        effProps.EffProp(this, 0f, -PropEff.Sx * fy, 0f, 0, Spec);
                        if ((!PropEff.Iterate | Math.Abs(PropEff.Sx / prevModulus - 1f) < 0.001f))
                        {
                            break;
                        }

                        iter++;
                    }
                    while (iter <= 10);
                    mn = PropEff.Sx * fy;
                    if (CFS.blnTraceEffProp)
                    {
                        CFS.strTrace += PropEff.Trace;
                    }

                    CFS.strTrace = CFS.strTrace + "  Center of gravity shift: y=" + Units.DisplayLen1(PropEff.Ycg - Prop.Ycgn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Sxe=" + Units.DisplayLen3(PropEff.Sx) + ", Fy=" + Units.DisplayStress(fy) + "\r\n";
                    eqFlex = eqFlexure;
                    if (PropEff.RationalAnalysis)
                    {
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    if ((PropEff.Ix == Prop.Ixn & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        savedEff = PropEff;
                        effProps.ResetProp(this, 0);
                        // A negative Mx compresses the fibres below the centroid, so this reserve
                        // moment is sized from the bottom net modulus.
                        effProps.EffProp(this, 0f, -Prop.Sxbn * fyMin, 0f, 0, Spec);
                        if (PropEff.LambdaMax < (stainless ? 0.667 : 0.776))
                        {
                            lambda = PropEff.LambdaMax;
                            mcrl = (float)(Prop.Sxn * fyMin / Math.Pow(lambda, 2d));
                            cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                            if (cyl > 9f)
                            {
                                cyl = 9f;
                            }

                            mnReserve = (Prop.Sxn + (1f - 1f / cyl) * (Prop.Zxn - Prop.Sxn)) * fyMin;
                            if (mnReserve > mn)
                            {
                                mn = mnReserve;
                                eqFlex = eqReserve;
                                CFS.strTrace += "  Local inelastic reserve\r\n";
                                CFS.strTrace = CFS.strTrace + "    My=" + Units.DisplayMoment(Prop.Sxn * fyMin) + ", Mp=" + Units.DisplayMoment(Prop.Zxn * fyMin) + "\r\n";
                                CFS.strTrace = CFS.strTrace + "    Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                            }
                        }

                        PropEff = savedEff;
                    }
                }

                CFS.strTrace = CFS.strTrace + "  Mnl=" + Units.DisplayMoment(mn) + "\t" + eqFlex + "\r\n";
                if (mn > Prop.Zx * fyMin)
                {
                    mn = Prop.Zx * fyMin;
                    CFS.strTrace = CFS.strTrace + "  Mne=" + Units.DisplayMoment(mn) + "\t" + eqMne + "\r\n";
                }

                if (!Strength.MxnQual)
                {
                    omegaBend = omegaRA;
                    phiBend = phiRA;
                }

                Strength.Mnxon = mn;
                Strength.Maxon = mn / omegaBend;
                Strength.QMnxon = phiBend * mn;
                Strength.Ixen = PropEff.Ix;
                Strength.Sxten = PropEff.Sxt;
                Strength.Sxben = PropEff.Sxb;
                CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                // Negative X uses the top net modulus Sxtn here, just as positive X used the
                // bottom one.
                mn = Prop.Sxtn * (stainless ? fyLT : Stress.Fyaxnn);
                Strength.Maxton = mn / omegaB;
                Strength.QMnxton = phiBxn * mn;
                // Positive Y bending uses Fyaypn, Sy and Iy, with the left and right moduli in
                // place of top and bottom.
                fy = Stress.Fyaypn;
                omegaBend = omegaB;
                phiBend = phiByp;
                CFS.strTrace += "Positive Flexural Strength about Y-axis\r\n";
                if ((DSM.UseDSM & DSM.Mcrlyp > 0f))
                {
                    phiBend = phiBDsm;
                    my = Prop.Sy * fy;
                    mynet = Prop.Syn * fy;
                    mcrl = DSM.Mcrlyp * Prop.Sy * fyRef;
                    lambda = (float)Math.Sqrt(my / mcrl);
                    if (stainless)
                    {
                        if (lambda <= 0.667)
                        {
                            mn = my;
                            eqFlex = eqDsmFlex1;
                        }
                        else
                        {
                            mn = (float)((1d - 0.2 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                            eqFlex = eqDsmFlex2;
                        }
                    }
                    else if (lambda <= 0.776)
                    {
                        mn = my;
                        eqFlex = eqDsmFlex1;
                    }
                    else
                    {
                        mn = (float)((1d - 0.15 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                        eqFlex = eqDsmFlex2;
                    }

                    if (mn > mynet)
                    {
                        mn = mynet;
                        eqFlex = eqDsmFlexNet;
                    }

                    // For Y bending the scaling uses Iy, Syr and Syl; the X fields keep what the X
                    // passes left.
                    PropEff.Sy = mn / fy;
                    PropEff.Iy = Prop.Iy * PropEff.Sy / Prop.Sy;
                    PropEff.Syr = Prop.Syr * PropEff.Sy / Prop.Sy;
                    PropEff.Syl = Prop.Syl * PropEff.Sy / Prop.Sy;
                    CFS.strTrace = CFS.strTrace + "  My=" + Units.DisplayMoment(my) + (mynet < my ? ", Mynet=" + Units.DisplayMoment(mynet) : "") + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + "\r\n";
                    if ((mn == mynet & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        lambda = (float)Math.Sqrt(Prop.Sy * fyMin / mcrl);
                        cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                        if (cyl > 9f)
                        {
                            cyl = 9f;
                        }

                        mnReserve = (Prop.Syn + (1f - 1f / cyl) * (Prop.Zyn - Prop.Syn)) * fyMin;
                        if (mnReserve > mn)
                        {
                            mn = mnReserve;
                            eqFlex = eqReserve;
                            CFS.strTrace = CFS.strTrace + "  Mp=" + Units.DisplayMoment(Prop.Zyn * fyMin) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                        }
                    }
                }
                else
                {
                    effProps.ResetProp(this, 0);
                    iter = 1;
                    do
                    {
                        prevModulus = PropEff.Sy;
                        // A positive My compresses the side where x exceeds Xcg.
                        effProps.EffProp(this, 0f, 0f, PropEff.Sy * fy, 0, Spec);
                        if ((!PropEff.Iterate | Math.Abs(PropEff.Sy / prevModulus - 1f) < 0.001f))
                        {
                            break;
                        }

                        iter++;
                    }
                    while (iter <= 10);
                    mn = PropEff.Sy * fy;
                    if (CFS.blnTraceEffProp)
                    {
                        CFS.strTrace += PropEff.Trace;
                    }

                    // The Y-axis shift is measured from the net centroid Xcgn.
                    CFS.strTrace = CFS.strTrace + "  Center of gravity shift: x=" + Units.DisplayLen1(PropEff.Xcg - Prop.Xcgn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Sye=" + Units.DisplayLen3(PropEff.Sy) + ", Fy=" + Units.DisplayStress(fy) + "\r\n";
                    eqFlex = eqFlexure;
                    if (PropEff.RationalAnalysis)
                    {
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    // For Y bending, the fully effective test compares Iy with Iyn.
                    if ((PropEff.Iy == Prop.Iyn & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        savedEff = PropEff;
                        effProps.ResetProp(this, 0);
                        // This moment is sized from the right-hand net modulus, the compressed
                        // side under positive My.
                        effProps.EffProp(this, 0f, 0f, Prop.Syrn * fyMin, 0, Spec);
                        if (PropEff.LambdaMax < (stainless ? 0.667 : 0.776))
                        {
                            lambda = PropEff.LambdaMax;
                            // For example, λ = 0.5 gives Mcrl = 4·Syn·fyMin in the trace.
                            mcrl = (float)(Prop.Syn * fyMin / Math.Pow(lambda, 2d));
                            cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                            if (cyl > 9f)
                            {
                                cyl = 9f;
                            }

                            mnReserve = (Prop.Syn + (1f - 1f / cyl) * (Prop.Zyn - Prop.Syn)) * fyMin;
                            if (mnReserve > mn)
                            {
                                mn = mnReserve;
                                eqFlex = eqReserve;
                                CFS.strTrace += "  Local inelastic reserve\r\n";
                                CFS.strTrace = CFS.strTrace + "    My=" + Units.DisplayMoment(Prop.Syn * fyMin) + ", Mp=" + Units.DisplayMoment(Prop.Zyn * fyMin) + "\r\n";
                                CFS.strTrace = CFS.strTrace + "    Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                            }
                        }

                        PropEff = savedEff;
                    }
                }

                CFS.strTrace = CFS.strTrace + "  Mnl=" + Units.DisplayMoment(mn) + "\t" + eqFlex + "\r\n";
                if (mn > Prop.Zy * fyMin)
                {
                    mn = Prop.Zy * fyMin;
                    CFS.strTrace = CFS.strTrace + "  Mne=" + Units.DisplayMoment(mn) + "\t" + eqMne + "\r\n";
                }

                if (!Strength.MypQual)
                {
                    omegaBend = omegaRA;
                    phiBend = phiRA;
                }

                Strength.Mnyop = mn;
                Strength.Mayop = mn / omegaBend;
                Strength.QMnyop = phiBend * mn;
                Strength.Iyep = PropEff.Iy;
                Strength.Sylep = PropEff.Syl;
                Strength.Syrep = PropEff.Syr;
                CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                // Positive Y uses the left net modulus Syln for this value.
                mn = Prop.Syln * (stainless ? fyLT : Stress.Fyaypn);
                Strength.Maytop = mn / omegaB;
                Strength.QMnytop = phiByp * mn;
                // Negative Y is the last bending pass, so PropEff keeps its result, or its
                // DSM-scaled Y values, after CalcStrength returns.
                fy = Stress.Fyaynn;
                omegaBend = omegaB;
                phiBend = phiByn;
                CFS.strTrace += "Negative Flexural Strength about Y-axis\r\n";
                if ((DSM.UseDSM & DSM.Mcrlyn > 0f))
                {
                    phiBend = phiBDsm;
                    my = Prop.Sy * fy;
                    mynet = Prop.Syn * fy;
                    mcrl = DSM.Mcrlyn * Prop.Sy * fyRef;
                    lambda = (float)Math.Sqrt(my / mcrl);
                    if (stainless)
                    {
                        if (lambda <= 0.667)
                        {
                            mn = my;
                            eqFlex = eqDsmFlex1;
                        }
                        else
                        {
                            mn = (float)((1d - 0.2 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                            eqFlex = eqDsmFlex2;
                        }
                    }
                    else if (lambda <= 0.776)
                    {
                        mn = my;
                        eqFlex = eqDsmFlex1;
                    }
                    else
                    {
                        mn = (float)((1d - 0.15 * Math.Pow(mcrl / my, 0.4d)) * Math.Pow(mcrl / my, 0.4d) * my);
                        eqFlex = eqDsmFlex2;
                    }

                    if (mn > mynet)
                    {
                        mn = mynet;
                        eqFlex = eqDsmFlexNet;
                    }

                    PropEff.Sy = mn / fy;
                    PropEff.Iy = Prop.Iy * PropEff.Sy / Prop.Sy;
                    PropEff.Syr = Prop.Syr * PropEff.Sy / Prop.Sy;
                    PropEff.Syl = Prop.Syl * PropEff.Sy / Prop.Sy;
                    CFS.strTrace = CFS.strTrace + "  My=" + Units.DisplayMoment(my) + (mynet < my ? ", Mynet=" + Units.DisplayMoment(mynet) : "") + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + "\r\n";
                    if ((mn == mynet & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        lambda = (float)Math.Sqrt(Prop.Sy * fyMin / mcrl);
                        cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                        if (cyl > 9f)
                        {
                            cyl = 9f;
                        }

                        mnReserve = (Prop.Syn + (1f - 1f / cyl) * (Prop.Zyn - Prop.Syn)) * fyMin;
                        if (mnReserve > mn)
                        {
                            mn = mnReserve;
                            eqFlex = eqReserve;
                            CFS.strTrace = CFS.strTrace + "  Mp=" + Units.DisplayMoment(Prop.Zyn * fyMin) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                        }
                    }
                }
                else
                {
                    effProps.ResetProp(this, 0);
                    iter = 1;
                    do
                    {
                        prevModulus = PropEff.Sy;
                        effProps.EffProp(this, 0f, 0f, -PropEff.Sy * fy, 0, Spec);
                        if ((!PropEff.Iterate | Math.Abs(PropEff.Sy / prevModulus - 1f) < 0.001f))
                        {
                            break;
                        }

                        iter++;
                    }
                    while (iter <= 10);
                    mn = PropEff.Sy * fy;
                    if (CFS.blnTraceEffProp)
                    {
                        CFS.strTrace += PropEff.Trace;
                    }

                    CFS.strTrace = CFS.strTrace + "  Center of gravity shift: x=" + Units.DisplayLen1(PropEff.Xcg - Prop.Xcgn) + "\r\n";
                    CFS.strTrace = CFS.strTrace + "  Sye=" + Units.DisplayLen3(PropEff.Sy) + ", Fy=" + Units.DisplayStress(fy) + "\r\n";
                    eqFlex = eqFlexure;
                    if (PropEff.RationalAnalysis)
                    {
                        omegaBend = omegaRA;
                        phiBend = phiRA;
                    }

                    if ((PropEff.Iy == Prop.Iyn & Reserve & (CFS.SpecYear(Spec) >= 2012 | stainless)))
                    {
                        savedEff = PropEff;
                        effProps.ResetProp(this, 0);
                        // This moment is sized from the left-hand net modulus, the compressed side
                        // under negative My.
                        effProps.EffProp(this, 0f, 0f, -Prop.Syln * fyMin, 0, Spec);
                        if (PropEff.LambdaMax < (stainless ? 0.667 : 0.776))
                        {
                            lambda = PropEff.LambdaMax;
                            mcrl = (float)(Prop.Syn * fyMin / Math.Pow(lambda, 2d));
                            cyl = (float)((stainless ? 0.667 : 0.776) / lambda);
                            if (cyl > 9f)
                            {
                                cyl = 9f;
                            }

                            mnReserve = (Prop.Syn + (1f - 1f / cyl) * (Prop.Zyn - Prop.Syn)) * fyMin;
                            if (mnReserve > mn)
                            {
                                mn = mnReserve;
                                eqFlex = eqReserve;
                                CFS.strTrace += "  Local inelastic reserve\r\n";
                                CFS.strTrace = CFS.strTrace + "    My=" + Units.DisplayMoment(Prop.Syn * fyMin) + ", Mp=" + Units.DisplayMoment(Prop.Zyn * fyMin) + "\r\n";
                                CFS.strTrace = CFS.strTrace + "    Mcrl=" + Units.DisplayMoment(mcrl) + ", λl=" + Units.DisplayNone(lambda) + ", Cyl=" + Units.DisplayNone((float)Math.Sqrt(cyl)) + "\r\n";
                            }
                        }

                        PropEff = savedEff;
                    }
                }

                CFS.strTrace = CFS.strTrace + "  Mnl=" + Units.DisplayMoment(mn) + "\t" + eqFlex + "\r\n";
                if (mn > Prop.Zy * fyMin)
                {
                    mn = Prop.Zy * fyMin;
                    CFS.strTrace = CFS.strTrace + "  Mne=" + Units.DisplayMoment(mn) + "\t" + eqMne + "\r\n";
                }

                if (!Strength.MynQual)
                {
                    omegaBend = omegaRA;
                    phiBend = phiRA;
                }

                Strength.Mnyon = mn;
                Strength.Mayon = mn / omegaBend;
                Strength.QMnyon = phiBend * mn;
                Strength.Iyen = PropEff.Iy;
                Strength.Sylen = PropEff.Syl;
                Strength.Syren = PropEff.Syr;
                CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                // Negative Y uses the right net modulus Syrn here.
                mn = Prop.Syrn * (stainless ? fyLT : Stress.Fyaynn);
                Strength.Mayton = mn / omegaB;
                Strength.QMnyton = phiByn * mn;
                omegaBend = omegaBi;
                phiBend = phiBi;
                // Bimoment uses its own factors. Only the overall qualification switches them to
                // rational analysis.
                if (!Strength.Qual)
                {
                    omegaBend = omegaRA;
                    phiBend = phiRA;
                }

                // Stainless and pre-2022 editions label the result with its formula; later
                // editions cite G8.1-1.
                eqBimoment = (stainless | CFS.SpecYear(Spec) < 2022) ? "Bn=Fy·Cw/Wn" : "G8.1-1";
                // With a warping-constant override set, no part is evaluated, and the bimoment
                // strengths stay 0.
                if (CwOverride == 0f)
                {
                    for (partIndex = 1; partIndex <= nPart; partIndex++)
                    {
                        part = this.Part[partIndex];
                        // Each part with a positive WnnMax contributes fyMin·Cw/Wn, and the
                        // results are summed. For example, Cw = 100, Wn = 5 and Fy = 50 give 1000.
                        if (part.WnnMax > 0f)
                        {
                            bimoment = fyMin * part.Cwn / part.WnnMax;
                            bnTotal += bimoment;
                            CFS.strTrace = CFS.strTrace + "Bimoment Strength, " + part.Name + "\r\n";
                            CFS.strTrace = CFS.strTrace + "  Cw=" + Units.DisplayLen6(part.Cwn) + ", Wn=" + Units.DisplayLen2(part.WnnMax) + ", Fy=" + Units.DisplayStress(fyMin) + "\r\n";
                            CFS.strTrace = CFS.strTrace + "  Bn=" + Units.DisplayBimoment(bimoment) + "\t" + eqBimoment + "\r\n";
                        }
                    }

                    // The factor line is printed only when some part contributed.
                    if (bnTotal > 0f)
                    {
                        CFS.strTrace = CFS.strTrace + "  Ωb=" + Conversions.ToString(omegaBend) + ", φb=" + Conversions.ToString(phiBend) + (omegaBend == omegaRA & phiBend == phiRA ? " (rational analysis)" : "") + "\r\n" + "\r\n";
                    }
                }

                // Ba and QBn come from the summed Bn with one factor pair, so with no
                // contributions all three are 0.
                Strength.Bn = bnTotal;
                Strength.Ba = bnTotal / omegaBend;
                Strength.QBn = phiBend * bnTotal;
            }
        }
    }
}
