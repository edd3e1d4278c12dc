/*
 * Output reader that adds tailwater elevation, tailwater curve, headwater count and rating-curve
 * queries to the shared per-scenario lifecycle.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer
{
    public interface IEqtOutputReader : IPpkStormSewerOutputReader, IDisposable
    {
        bool GetEQTData(int aintElementId, string astringFilename, object ownerWindow);
        double[] GetTWElevations(int aintId);

        /// <summary>
        /// Returns two arrays through out parameters for one element and index.
        /// </summary>
        void GetTWCurve(int elementId, int aintIndex, out double[] adoubleHW, out double[] adoubleFlow);
        int GetHeadwaterCount(int elementId);
        /// <summary>
        /// tailwaterIndex selects which rating curve to return for the element.
        /// </summary>
        ICollectionFieldListManager GetRatingCurve(int elementId, int tailwaterIndex);
    }
}
