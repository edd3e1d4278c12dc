/*
 * Central loading contract that exposes one data reader or validator per element kind as a
 * property. Load takes an IEngineLoadingProgress and returns an IDictionary. CancelledByUser and
 * CheckIfThereIsErrorUserNotification let the caller branch once loading returns.
 */
using System;
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IEngineDataLoader : IDisposable
    {
        IList ValidationUserNotifications{get;}
        void CheckEngineLoadingStep();
        bool NeedAashtoCurve { set; get; }
        /// <summary>
        /// The progress object's only member asks whether the next step is canceled, which pairs
        /// with CancelledByUser.
        /// </summary>
        IDictionary Load(bool isValidating, IEngineLoadingProgress progressIndicator);
        IHmIDToObjectDictionary ActiveNodeMap { get; }
        GVFCalculationType GvfCalculationType { set; get; }
        void AddDesignConduitMaterialShapeId(int conduitMaterialShapeComboId);
        IDictionary MaterialShapeComboIntMap { get; }
        IDictionary MaterialStringIdMap { get; }
        /// <summary>
        /// These are two lookups from the same material string: one gives a domain material id, the
        /// other a catalog conduit material id.
        /// </summary>
        int GetDomainMaterialId(string materialStr);
        int GetCatalogConduitMaterialId(string materialStr);
        
        /// <summary>
        /// Manhole data comes through the surface-structure reader. Junction chambers use the plain
        /// gravity-structure reader, whose contract has no structure type or size maps.
        /// </summary>
        IGravitySurfaceStructureDataReader ManholeDataReader { get; }
        IGravityStructureDataReader JunctionChamberDataReader { get; }
        IConduitDataReader ConduitDataReader { get; }
        ICatalogConduitDataReader CatalogConduitDataReader { get; }
        IOutfallDataReader OutfallDataReader { get; }
        ICalculationOptionsDataReader CalculationOptionsDataReader { get; }
        IGenericCurveDataReader CurveDataReader { get; }
        IElementValidation StandardValidation { get; }
        IGravityStructureValidation GravityStructureValidation { get; }
        IConduitValidation ConduitValidation { get; }
        INetworkValidation NetworkValidation { get; }
        IElementDataReader DesignCatalogConduitDataReader { get; }
        IElementDataReader GlobalConstraintDataReader { get; }

        /// <summary>
        /// Returns a bool, so callers can branch on whether an error-level notification exists.
        /// </summary>
        bool CheckIfThereIsErrorUserNotification();
        bool CancelledByUser { get; }
        bool IsRunningSewerGEMS { set; get; }
    }
}
