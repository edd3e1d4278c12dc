/*
 * Writes hydraulic solver results for conduits and manholes to a binary stream through the shared
 * BinaryWriter. Each method writes attribute blocks: one value for each element in list order,
 * then the next attribute, so a reader must consume the blocks in exactly this sequence with the
 * same element counts. Integers go out as 4-byte ints, and real values are narrowed to 4-byte
 * floats. ProfileResults writes per-conduit water-surface profiles, HEC22LinkResults writes link
 * headloss fields in two groups, and AASHTOResults writes manhole losses. The writer, both lists
 * and the two counts must be set before any of these run.
 */
using System.IO;
using System.Collections;

namespace Syrofen.Calculations.GVFSolver
{
    public partial class GVFResultsReader
    {
        /// <summary>
        /// Number of conduits in each conduit block. Every loop reads the first m_NumConduit
        /// entries of m_ConduitList, so this count must not exceed that list's Count, or the
        /// ArrayList indexer throws.
        /// </summary>
        private int m_NumConduit;
        /// <summary>
        /// Manhole count used by AASHTOResults; it has the same bound against m_NodeList.
        /// </summary>
        private int m_NumManhole;
        /// <summary>
        /// Untyped list of GVFConduit items. Each element is cast on read, so an item of any other
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        ArrayList m_ConduitList;
        /// <summary>
        /// Untyped list of GVFManhole items read by AASHTOResults, under the same cast rule.
        /// </summary>
        ArrayList m_NodeList;
        /// <summary>
        /// Destination for every write, exposed through BinaryWriter and tested by IsOpen. It must
        /// be assigned before any results method runs, because each method dereferences it
        /// directly.
        /// </summary>
        BinaryWriter m_BinaryWriter;
        /// <summary>
        /// Only stored and returned by BinaryOutName; no method here reads it.
        /// </summary>
        string m_BinaryOutName;
        /// <summary>
        /// Leaves every field at its default, so the writer, the lists and the counts stay null or
        /// zero until assigned.
        /// </summary>
        public GVFResultsReader()
        {                    
        }
        /// <summary>
        /// Writes three consecutive sections over all conduits: each conduit's profile type as an
        /// int, each conduit's point count as an int, then every profile point as four floats. A
        /// reader needs the counts section to know how many 16-byte point records belong to each
        /// conduit.
        /// </summary>
        public void ProfileResults()
        {
            int i;
            int jIndex;
            GVFConduit pConduit = null;
            int jCount;
            Syrofen.Support.NumericalMethods.Point point = new Syrofen.Support.NumericalMethods.Point();
            double x;
            double d;
            int dummy = 0;

            // Indices run from 1 to m_NumConduit and are shifted down by one for the zero-based
            // ArrayList; later loops in this method and in the second-edition method use the same
            // pattern.
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                // The profile type is cast to int so that it is written as a 4-byte integer.
                dummy = (int)pConduit.ProfileTypes;
                m_BinaryWriter.Write(dummy);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                // Written ahead of all point data so that a reader can size each conduit's point
                // list before reading it.
                dummy = pConduit.Profile.Count;
                m_BinaryWriter.Write(dummy);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                jCount = pConduit.Profile.Count;
                // Holds the lowest station the next point may be written at; it is reset to 0 for
                // each conduit.
                double oldx = 0;
                for (jIndex = 0; jIndex < jCount; jIndex++)
                {
                    point = (Syrofen.Support.NumericalMethods.Point)pConduit.Profile[jIndex];
                    // Channel bed elevation at this point: StopInvertElevation plus slope times
                    // the raw station, e.g. 100.0 + 0.01 × 50 = 100.5. It uses point.X before the
                    // clamps below, so a station that gets shifted still carries the bed elevation
                    // of its original position.
                    double talwf = (pConduit.StopInvertElevation + (pConduit.ConduitSection.ChannelSlope * point.X));
                    x = point.X;
                    // Negative stations are written as 0.
                    if (x < 0)
                    {
                        x = 0;
                    }
                    // Forces strictly increasing stations. Because oldx becomes x + 0.005 after
                    // each point, stations 10.0 and then 9.99 are written as 10.0 and 10.005.
                    if (x < oldx)
                    {
                        x = oldx;
                    }
                    d = point.Y;
                    double waterElevation = d + talwf;
                    // Sets the depth on the conduit's section object so that the area call below
                    // uses this point's depth. The section keeps the last point's depth after the
                    // loop ends.
                    pConduit.ConduitSection.FlowDepth = d;
                    double r_A = pConduit.ConduitSection.ComputeFlowAreaGivenDepth();
                    // Adding 1e-06 to the area keeps the division finite when the depth gives zero
                    // area.
                    double velocity = pConduit.DischargeInBarrel / (r_A + 1e-06);
                    // Velocity head v²/2g in feet-based units; for example, v = 8 gives 64 /
                    // 64.348 ≈ 0.995.
                    double velocityHead = velocity * velocity / 64.348;// 2g=64.348
                    double egl = waterElevation + velocityHead;
                    // At a depth of 0.0001 or less the area is near zero and the guarded division
                    // yields a huge velocity, so the energy grade falls back to the water surface.
                    if (d <= 0.0001)
                         egl = waterElevation;
                    // Each point record holds these four floats in this order: station, water
                    // elevation, depth, energy grade. Reordering them breaks any reader of the
                    // profile section.
                    m_BinaryWriter.Write((float)x);
                    m_BinaryWriter.Write((float)waterElevation);
                    m_BinaryWriter.Write((float)d);
                    m_BinaryWriter.Write((float)egl);
                    // The 0.005 offset is what makes the next station strictly larger than this
                    // one.
                    oldx = x+0.005;
                }
            }
        }
        /// <summary>
        /// Writes the second-edition block group first and the third-edition group after it; the
        /// reader depends on this order.
        /// </summary>
        public void HEC22LinkResults()
        {
            HEC22_SecondEdition_LinkResults();
            HEC22_ThirdEditionOnly_LinkResults();
        }
        /// <summary>
        /// Writes eight per-conduit blocks: the angled-inflow flag, its coefficient and loss, the
        /// plunging-inflow flag, its coefficient and loss, the exit-loss coefficient and the
        /// calculated exit loss. Flags are 4-byte ints (1 or 0) and the rest are floats. When a
        /// conduit's DischargeInBarrel is zero or less, every value for it is written as 0, even if
        /// its flags or coefficients are set.
        /// </summary>
        void HEC22_ThirdEditionOnly_LinkResults()
        {
            int i;
            GVFConduit pConduit = null;
            int AngledFlow=0;
            int PlungingFlow=0;
            // Uses zero-based indices directly, unlike the 1-based loops elsewhere, but visits the
            // conduits in the same order.
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                AngledFlow = 0;
                if (pConduit.HasAngledInflow == true)
                {
                    AngledFlow = 1;
                }
                // Checked after the flag test, so a non-positive discharge overrides
                // HasAngledInflow.
                if (pConduit.DischargeInBarrel <= 0)
                {
                    AngledFlow = 0;
                }
                m_BinaryWriter.Write(AngledFlow);
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    // The coefficient and loss blocks all follow one rule: 0.0f when discharge is
                    // non-positive, otherwise the conduit's value narrowed to float.
                    m_BinaryWriter.Write((float)pConduit.AngledInflowCoefficient);
                }
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    m_BinaryWriter.Write((float)pConduit.AngledInflowLossInFeet);
                }
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                PlungingFlow = 0;
                if (pConduit.HasPlungingInflow == true)
                {
                    PlungingFlow = 1;
                }
                // Same non-positive-discharge override as for the angled-inflow flag.
                if (pConduit.DischargeInBarrel <= 0)
                {
                    PlungingFlow = 0;
                }
                m_BinaryWriter.Write(PlungingFlow);
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    m_BinaryWriter.Write((float)pConduit.PlungingInflowCoefficient);
                }
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    m_BinaryWriter.Write((float)pConduit.PlungingLossInFeet);
                }
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    m_BinaryWriter.Write((float)pConduit.ExitLossCoefficient);
                }
            }
            for (i = 0; i < m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i];
                if (pConduit.DischargeInBarrel <= 0)
                {
                    m_BinaryWriter.Write((float)0.0);
                }
                else
                {
                    m_BinaryWriter.Write((float)pConduit.ExitLossCalculatedInFeet);
                }
            }
        }
        /// <summary>
        /// Writes 29 per-conduit blocks covering the downstream structure, the downstream pipe, and
        /// the headloss coefficient with its correction factors. Blocks read through iPara are
        /// 4-byte ints, and blocks read through dPara are narrowed to floats. Each value is copied
        /// straight from the conduit with no discharge check, unlike the third-edition blocks.
        /// </summary>
        void HEC22_SecondEdition_LinkResults()
        {
            int i;
            GVFConduit pConduit = null;
            double dPara = 0.0;
            int iPara = 0;
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                // Structure IDs go out as ints, so with three conduits this first block is 12
                // bytes.
                iPara = pConduit.DnStructureID;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructureEquivalentDiameter;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                iPara = pConduit.DnStructureBenchingType;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructurePlungingDepth;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructureDownstreamRENDATIA;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructureDownstreamEGL;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructureUpstreamRENDATIA;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnStructureUpstreamEGL;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                iPara = pConduit.DnPipeID;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                int flowtype = pConduit.DnPipeFlowType;
                iPara = 0;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnPipeRise;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnPipeFlow;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnPipeVelocity;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnPipeVelocityHead;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.PipeEquivalentDiameter;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.InitialHeadlossCoefficient;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                iPara = pConduit.UseDimeterCorrection;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DiameterCorrectionFactor;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                iPara = pConduit.UseFlowDepthCorrection;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.FlowDepthCorrectionFactor;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                iPara = pConduit.UseRelativeFlowCorrection;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.RelativeFlowCorrectionFactor;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                // The order here is UsePlungingCorrection followed by BenchingCorrectionFactor.
                // PlungingCorrectionFactor is written last, after DnConduitDiameter, so a reader
                // must not expect it next to its flag.
                iPara = pConduit.UsePlungingCorrection;
                m_BinaryWriter.Write(iPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.BenchingCorrectionFactor;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.AdjustedHeadlossCoefficient;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.PipeSpecificHeadloss;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnConduitDepth;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.DnConduitDiameter;
                m_BinaryWriter.Write((float)dPara);
            }
            for (i = 1; i <= m_NumConduit; i++)
            {
                pConduit = (GVFConduit)m_ConduitList[i - 1];
                dPara = pConduit.PlungingCorrectionFactor;
                m_BinaryWriter.Write((float)dPara);
            }
        }
        /// <summary>
        /// Writes 20 per-manhole blocks in m_NodeList order: the contraction, bend and expansion
        /// loss values, the non-pipe-flow fields, and the unadjusted and adjusted headloss.
        /// BendLossPipeFlow comes last, apart from the other bend fields. Every value is written as
        /// a float except the two control pipe IDs, which use the writer overload for their own
        /// type.
        /// </summary>
        public void AASHTOResults() 
        {
            int i;
            GVFManhole manhole = null;
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                // Each float block holds m_NumManhole values; with three manholes this first block
                // is 12 bytes.
                m_BinaryWriter.Write((float)manhole.ContractLossCoe);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ContractLoss);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write(manhole.BendLossControlPipeID);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLossPipeAngle);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLossPipeVelocity);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLossPipeVelocityHead);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLossCoe);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLoss);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write(manhole.ExpansionLossControlPipeID);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ExpansionLossPipeFlow);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ExpansionLossPipeVelocity);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ExpansionLossPipeVelocityHead);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ExpansionLossCoe);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.ExpansionLoss);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                // Cast to float, so this field takes a 4-byte float slot like the losses around
                // it.
                m_BinaryWriter.Write((float)manhole.IsNonePipeFlowSignificant);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.NonePipeFlowCorrectionFactor);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.CorrectionFactorSharing);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.UnadjustedHeadLoss);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.AdjustedHeadLoss);
            }
            for (i = 1; i <= m_NumManhole; i++)
            {
                manhole = (GVFManhole)m_NodeList[i - 1];
                m_BinaryWriter.Write((float)manhole.BendLossPipeFlow);
            }
        }
        /// <summary>
        /// Returns 1000 here. The getter is virtual, so a derived reader can report a different
        /// code.
        /// </summary>
        public virtual int CountryCode
        {
            get { return 1000; }
        }
        public string BinaryOutName
        {
            get { return m_BinaryOutName; }
            set { m_BinaryOutName = value; }
        }
        /// <summary>
        /// Assigning here only swaps the reference. Flushing or closing the previous writer is left
        /// to the caller.
        /// </summary>
        public BinaryWriter BinaryWriter
        {
            get { return m_BinaryWriter; }
            set { m_BinaryWriter = value; }
        }
        public bool IsOpen
        {
            // Reports only whether a writer reference is assigned; it does not inspect the
            // underlying stream.
            get { return BinaryWriter != null; }
        }
    }
}
