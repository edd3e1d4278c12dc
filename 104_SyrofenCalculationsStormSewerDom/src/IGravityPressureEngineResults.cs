/*
 * Describes a stored, named gravity-pressure result set. It exposes its values as a dictionary and
 * also exposes a manager of bend loss coefficient curves keyed by bend angle.
 */
using System.Collections;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;

using Syrofen.Calculations.StormSewer.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
    #region IGravityPressureEngineResults

    public interface IGravityPressureEngineResults : IStorageElement, IStorageAtom, INamable
    {
        IDictionary Values { get; }

        BendAngleBendLossCurveElementManager BendLossBendLossCoefficientManager { get; }
    }

    #endregion
}
