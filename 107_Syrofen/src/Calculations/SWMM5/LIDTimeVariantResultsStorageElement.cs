/*
 * Contract for a stored, namable element that reads or writes time-variant LID results. It exposes
 * a header, settable element ID, read type, field type and time step, a Results object for what
 * was read, and on the write side PrepareToWrite and per-ID result series.
 */
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.SWMM5
{
    public interface ILIDTimeVariantResultsStorageElement : IStorageElement, IStorageAtom, INamable
    {
        ILIDTimeVariantHeader Header { get; }
        int ElementId { get; set; }
        HmIDCollection ElementIds { get; }
        LIDGetValueReadType GetValueType { get; set; }
        LIDFieldType FieldType { get; set; }
        int TimeStep { get; set; }
        double TimeStepInSeconds { get; set; }
        ILIDTimeVariantReadResults Results { get; }
        void PrepareToWrite();
        void AddResultSeries(int id, LIDResultSeries series);
    }

    /// <summary>
    /// Kinds of read, from one value at a time step to statistics; explicit numbers fix each
    /// member's value.
    /// </summary>
    public enum LIDGetValueReadType
    {
        GetValueAt = 0,
        GetValuesAt = 1,
        GetValuesForElementIDs = 2,
        GetValuesOverTime = 3,
        GetStatistics = 4,
    }

    /// <summary>
    /// Result fields of an LID record, numbered from 0 for elapsed time through 12 for storage
    /// depth.
    /// </summary>
    public enum LIDFieldType
    {
        ElapsedTime = 0,
        TotalInflow = 1,
        TotalEvap = 2,
        SurfaceInfil = 3,
        PavementPerc = 4,
        SoilPerc = 5,
        BottomInfil = 6,
        SurfaceRunoff = 7,
        DrainOutflow = 8,
        SurfaceDepth = 9,
        PavementLevel = 10,
        SoilPave = 11,
        StorageDepth = 12,
    }
    
    
}
