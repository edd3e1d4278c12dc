/*
 * Contract exposing a settable id for the active flushing study.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IFlushingResultDataConnection
    {
        #region Properties

        int ActiveFlushingStudyID { get; set; }
        #endregion

    }
}
