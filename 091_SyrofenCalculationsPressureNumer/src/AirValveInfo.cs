/*
 * Tracks which air valves are modelled as composites and derives the synthetic network elements
 * each composite needs. Each composite valve gets three fake junctions, two fake pipes, two fake
 * PSVs and one bypass pipe. A fake ID is the air valve ID plus a fixed offset for that element
 * kind, and GetAirValveIDForAnyFakeID subtracts the offset to get the valve back. Register
 * composite valves with AddCompositeAirValve before reading any count or ID collection, because
 * these are computed from the composite set on each call.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public partial class AirValveInfo
    {
        /// <summary>
        /// Used as a set: keys are composite air valve IDs and values are always null. Its Count
        /// drives each of the Fake*Count properties.
        /// </summary>
        private System.Collections.Hashtable m_compositeAirValves;
        private System.Collections.Hashtable m_connectionCounts;
        /// <summary>
        /// Total air valve count fixed at construction, composite or not. JunctionAirValveCount
        /// subtracts the composite count from it.
        /// </summary>
        private int m_airValveCount;

        public AirValveInfo(int airValveCount)
        {
            m_compositeAirValves = new System.Collections.Hashtable();
            m_connectionCounts = new System.Collections.Hashtable();
            m_airValveCount = airValveCount;
        }

        public void AddCompositeAirValve(int airValveID)
        {
            // Hashtable.Add throws ArgumentException if the same air valve ID is registered twice,
            // so each ID can be added only once.
            m_compositeAirValves.Add(airValveID, null);
        }

        /// <summary>
        /// Picks the ID offset for the element kind and passes it to GetFakeIDs to build the
        /// collection. It is the same offset that GetFakeIDForAirValveIDFor adds to a single air
        /// valve ID.
        /// </summary>
        public Syrofen.Support.Support.HmIDCollection GetFakeIDsFor(AirValveCompositeElement airValveCompositeElement)
        {
            switch (airValveCompositeElement)
            {
                case AirValveCompositeElement.FakeNodeN1:
                    return GetFakeIDs(1811655765);
                case AirValveCompositeElement.FakeNodeN2:
                    return GetFakeIDs(1821655765);
                case AirValveCompositeElement.FakeNodeN3:
                    return GetFakeIDs(1831655765);
                case AirValveCompositeElement.FakeNodeP1:
                    return GetFakeIDs(1791655765);
                case AirValveCompositeElement.FakeNodeP2:
                    return GetFakeIDs(1801655765);
                case AirValveCompositeElement.FakeNodePSV1:
                    return GetFakeIDs(1841655765);
                case AirValveCompositeElement.FakeNodePSV2:
                    return GetFakeIDs(1851655765);
                case AirValveCompositeElement.FakeBypassPipe:
                    return GetFakeIDs(1861655765);
                default:
                    // Reached for any enum value outside the eight handled kinds, such as a value
                    // cast from an int.
                    throw new ArgumentException("Invalid AirValveCompositeElement.");
            }
        }        

        public Syrofen.Support.Support.HmIDCollection GetFakeJunctionIDs()
        {
            Syrofen.Support.Support.HmIDCollection junctionIDs = null;
            Syrofen.Support.Support.HmIDCollection fakeIDs = null;
            fakeIDs = null;
            // With no composite valves, an empty collection is returned at once and GetFakeIDs is
            // never called.
            if (CompositeAirValveCount == 0)
            {
                return new Syrofen.Support.Support.HmIDCollection();
            }
            // Capacity is three per composite valve. The N1 collection is appended first, then N2,
            // then N3, so the IDs are grouped by kind rather than by valve.
            junctionIDs = new Syrofen.Support.Support.HmIDCollection(FakeJunctionCount);
            fakeIDs = null;
            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodeN1);
            junctionIDs.AddRange(fakeIDs);

            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodeN2);
            junctionIDs.AddRange(fakeIDs);

            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodeN3);
            junctionIDs.AddRange(fakeIDs);

            return junctionIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakePipeIDs()
        {
            Syrofen.Support.Support.HmIDCollection pipeIDs = null;
            Syrofen.Support.Support.HmIDCollection fakeIDs = null;
            fakeIDs = null;
            if (CompositeAirValveCount == 0)
            {
                return new Syrofen.Support.Support.HmIDCollection();
            }
            // Two per composite valve: the P1 collection followed by the P2 collection.
            pipeIDs = new Syrofen.Support.Support.HmIDCollection(FakePipeCount);
            fakeIDs = null;
            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodeP1);
            pipeIDs.AddRange(fakeIDs);

            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodeP2);
            pipeIDs.AddRange(fakeIDs);

            return pipeIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakePSVIDs()
        {
            Syrofen.Support.Support.HmIDCollection psvIDs = null;
            Syrofen.Support.Support.HmIDCollection fakeIDs = null;
            fakeIDs = null;
            if (CompositeAirValveCount == 0)
            {
                return new Syrofen.Support.Support.HmIDCollection();
            }
            // Two per composite valve: the PSV1 collection followed by the PSV2 collection.
            psvIDs = new Syrofen.Support.Support.HmIDCollection(FakePSVCount);
            fakeIDs = null;
            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodePSV1);
            psvIDs.AddRange(fakeIDs);

            fakeIDs = GetFakeIDsFor(AirValveCompositeElement.FakeNodePSV2);
            psvIDs.AddRange(fakeIDs);

            return psvIDs;
        }

        public Syrofen.Support.Support.HmIDCollection GetFakeBypassPipeIDs()
        {
            // There is one bypass pipe per composite valve, so a single offset group is enough.
            // The zero case again skips GetFakeIDs.
            if (CompositeAirValveCount == 0)
            {
                return new Syrofen.Support.Support.HmIDCollection();
            }
            return GetFakeIDsFor(AirValveCompositeElement.FakeBypassPipe);
        }

        /// <summary>
        /// Builds one fake ID by adding the kind's offset to the air valve ID. Example: air valve 7
        /// as FakeNodeN2 gives 7 + 1821655765 = 1821655772. For air valve IDs from 1 to 10,000,000
        /// the sum stays within int range.
        /// </summary>
        public int GetFakeIDForAirValveIDFor(int airValveID, AirValveCompositeElement airValveCompositeElement)
        {
            switch (airValveCompositeElement)
            {
                case AirValveCompositeElement.FakeNodeN1:
                    return airValveID + 1811655765;
                case AirValveCompositeElement.FakeNodeN2:
                    return airValveID + 1821655765;
                case AirValveCompositeElement.FakeNodeN3:
                    return airValveID + 1831655765;
                case AirValveCompositeElement.FakeNodeP1:
                    return airValveID + 1791655765;
                case AirValveCompositeElement.FakeNodeP2:
                    return airValveID + 1801655765;
                case AirValveCompositeElement.FakeNodePSV1:
                    return airValveID + 1841655765;
                case AirValveCompositeElement.FakeNodePSV2:
                    return airValveID + 1851655765;
                case AirValveCompositeElement.FakeBypassPipe:
                    return airValveID + 1861655765;
                default:
                    throw new ArgumentException("Invalid AirValveCompositeElement.");
            }
        }

        /// <summary>
        /// True only for IDs passed to AddCompositeAirValve; any other air valve gives false.
        /// </summary>
        public bool GetIsCompositeAirValve(int nodeID)
        {
            return m_compositeAirValves.Contains(nodeID);
        }

        /// <summary>
        /// Recovers the owning air valve, rebuilds its PSV2 ID and compares the two. Example:
        /// 1851655772 maps back to 7, and 7 + 1851655765 equals the input, so the result is true.
        /// The PSV1 ID 1841655772 also maps to 7 but rebuilds to 1851655772, so it gives false.
        /// </summary>
        public bool IsFakePSV2(int fakePSVID)
        {
            return (GetFakeIDForAirValveIDFor(GetAirValveIDForAnyFakeID(fakePSVID), AirValveCompositeElement.FakeNodePSV2) == fakePSVID);
        }

        /// <summary>
        /// Tests the offsets from highest to lowest and subtracts the first one the ID exceeds.
        /// Example: 1821655772 exceeds 1821655765 but not 1831655765, giving 7. The offsets are
        /// 10,000,000 apart, so an ID falls in its own kind's band only while the air valve ID is
        /// between 1 and 10,000,000.
        /// </summary>
        public int GetAirValveIDForAnyFakeID(int airValveFakeID)
        {
            if (airValveFakeID > 1861655765) {return airValveFakeID - 1861655765;
            } else if (airValveFakeID > 1851655765) {return airValveFakeID - 1851655765;
            } else if (airValveFakeID > 1841655765) {return airValveFakeID - 1841655765;
            } else if (airValveFakeID > 1831655765) {return airValveFakeID - 1831655765;
            } else if (airValveFakeID > 1821655765) {return airValveFakeID - 1821655765;
            } else if (airValveFakeID > 1811655765) {return airValveFakeID - 1811655765;
            } else if (airValveFakeID > 1801655765) {return airValveFakeID - 1801655765;
            } else if (airValveFakeID > 1791655765) {return airValveFakeID - 1791655765;
            } else {
                // Any ID not above the lowest offset ends here, such as an ordinary network ID.
                throw new ArgumentException("Could not determine airValveID from airValveFakeID.");
            }
        }

        /// <summary>
        /// Three fake junctions per composite valve, matching the three groups GetFakeJunctionIDs
        /// appends; 4 composites give 12.
        /// </summary>
        public int FakeJunctionCount
        {
            get { return CompositeAirValveCount * 3; }
        }

        /// <summary>
        /// Two fake pipes per composite valve, matching the P1 and P2 groups.
        /// </summary>
        public int FakePipeCount
        {
            get { return CompositeAirValveCount * 2; }
        }

        /// <summary>
        /// Two fake PSVs per composite valve, matching the PSV1 and PSV2 groups.
        /// </summary>
        public int FakePSVCount
        {
            get { return CompositeAirValveCount * 2; }
        }

        public int FakeBypassPipeCount
        {
            get { return CompositeAirValveCount; }
        }

        private int AirValveCount
        {
            get { return m_airValveCount; }
        }

        private int CompositeAirValveCount
        {
            get { return m_compositeAirValves.Count; }
        }

        /// <summary>
        /// Air valves that are not composites: 10 in total with 3 composites gives 7.
        /// </summary>
        private int JunctionAirValveCount
        {
            get 
            { 
                return (AirValveCount - CompositeAirValveCount); 
            }
        }
    }
}
