using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// The offsets of the hidden elements that stand for a discharge to atmosphere in the engine (a
    /// fake reservoir joined by a fake GPV), beside the air valve, top-fill tank and hydrant offsets.
    /// </summary>
    public enum FakeOffsetID
    {
        GravityPressureValue = 1931655765,
        Reservoir = 1941655765,
    }

    internal static class FakeElementIDs
    {
        // The hidden element of each composite element: its ID plus the element's offset.
        internal static HmIDCollection For(ICollection compositeElementIDs, int offset)
        {
            HmIDCollection fakeIDs = new HmIDCollection(compositeElementIDs.Count);
            foreach (int id in compositeElementIDs)
                fakeIDs.Add(id + offset);
            return fakeIDs;
        }
    }

    public partial class AirValveInfo
    {
        private HmIDCollection GetFakeIDs(int offset) { return FakeElementIDs.For(m_compositeAirValves.Keys, offset); }
    }

    public partial class DischargeToAtmosphereInfo
    {
        private HmIDCollection GetFakeIDs(int offset) { return FakeElementIDs.For(m_ratingCurves.Keys, offset); }
    }

    public partial class HydrantInfo
    {
        public HmIDCollection GetFakeLateralIDs() { return FakeElementIDs.For(m_hydrantsWithLateralLoss.Keys, 1581655765); }
    }
}
