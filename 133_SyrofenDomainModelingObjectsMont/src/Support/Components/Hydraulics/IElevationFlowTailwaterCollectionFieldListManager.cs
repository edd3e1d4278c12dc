/*
 * Declares a list manager for a grid of headwater rows against tailwater columns. Load fills it
 * from one integer ID, and loading events report its progress. Tailwaters are edited and removed
 * by column index, and headwaters are removed by row. Validation methods check new elevations.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    public interface IElevationFlowTailwaterCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager, INamable
    {
        event EventHandler LoadingStarted;
        event EventHandler LoadingRefresh;
        event EventHandler LoadingCompleted;

        /// <summary>
        /// The overloads that return a string also take a flag that controls whether a message is
        /// shown.
        /// </summary>
        string HandleTailwaterElevationValidation(double tw, bool showMessage);
        void HandleTailwaterElevationValidation(double tw);
        string HandleHeadwaterElevationValidation(double hw, bool showMessage);
        void Load(int eqtwID);
        IField AddTailwater(double tw, Guid rowGuid);
        Pair NewHeadwaterInserted(double hw);
        double NewHeadwater { get; set; }
        int AddHeadwater(double headwater);
        /// <summary>
        /// Unlike the overload above, this one also takes the unit the headwater is given in.
        /// </summary>
        int AddHeadwater(double hw, UnitConversionManager.UnitIndex workingUnit);
        void EditTailwater(int columnIndex, double tw);
        void RemoveTailwater(int columnIndex);
        void RemoveHeadwater(int row);
        FieldCollection Columns();
        void Commit();

        /// <summary>
        /// Read-write state flags for loading and for bulk adds, deletes and edits.
        /// </summary>
        bool IsLoading { get; set; }
        bool AddingRange { get; set; }
        bool DeletingRange { get; set; }
        bool BatchEdit { get; set; }
    }
}
