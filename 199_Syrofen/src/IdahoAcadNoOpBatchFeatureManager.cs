/*
 * Accepts the full batch feature manager call set and does nothing with it. Every override and
 * each added virtual method has an empty body, so create, synchronize, update, annotation, color
 * and multiplier calls return at once and leave no state behind. Because the class derives from
 * GenericBatchFeatureManagerForCOM, it can be passed wherever that type is expected, and any call
 * made through it has no effect. The only method with a body, ReleaseNoOpHandles, deals with
 * finalization of the instance itself.
 */
using System;
using System.Reflection;

using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Application;


public class IdahoAcadNoOpBatchFeatureManager : GenericBatchFeatureManagerForCOM
{
    public IdahoAcadNoOpBatchFeatureManager()
    {
    }

    #region Overrides

    /// <summary>
    /// No transaction is opened here, so EndTransaction has nothing to close, and the two may be
    /// called in any order or without a matching partner.
    /// </summary>
    public override void BeginTransaction(BatchFeatureTransactionType type)
    {
    }
    public override void EndTransaction(IDomainProject iProj)
    {
    }

    /// <summary>
    /// The arguments are ignored: count is not checked against the array lengths, and null arrays
    /// cause no error.
    /// </summary>
    public override void CreateNodeFeatures(IDomainProject iProj, int scenarioId, 
        int elementTypeID, int count, int[] ids, GeometryPoint[] geopoints, bool[] isActives)
    {
    }
                                            
    public override void CreateLinkFeatures(IDomainProject iProj, int scenarioId, int elementTypeID, int count, 
        int[] ids, int[] lengths, GeometryPoint[] geopoints, bool[] isActives, int[] startIds, int[] stopIds)
    {
    }

    public override void CreatePolygonFeatures(IDomainProject iProj, int scenarioId, 
        int elementTypeID, int count, int[] ids, int[] ringsPerElement, int[] lengths, GeometryPoint[] geopoints, bool[] isActives)
    {
    }

    public override void SynchronizeNodeFeatures(IDomainProject iProj, int scenarioId,
        int elementTypeID, int[] ids, int[] filteredIds, GeometryPoint[] geopoints, bool[] isActives)
    {
    }

    public override void SynchronizeLinkFeatures(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[] geopoints, bool[] isActives,
        int[] startIds, int[] stopIds)
    {
    }

    public override void SynchronizePolygonFeatures(IDomainProject iProj,
        int scenarioId, int elementTypeID, int[] ids, int[] filteredIds, int[] ringsPerElement, int[] lengths, GeometryPoint[] geopoints, bool[] isActives)
    {
    }

    public override void UpdateFeatureActiveTopologies(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int count, int[] ids, bool[] isActives)
    {
    }

    public override void UpdateFeatureConnections(IDomainProject iProj, int scenarioId, int elementTypeID, 
        int[] startIds, int[] stopElementTypeIds, int[] stopIds)
    {
    }

    public override void UpdateLinkFeatureControlStructures(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int[] ids, LinkControlStructureType[] controlStructureTypes)
    {
    }

    public override void UpdateLinkFeatureHasCheckValves(IDomainProject iProj,
        int scenarioId, int elementTypeID, int[] ids, bool[] hasCheckValves)
    {
    }

    public override void UpdateLinkFeatureIsDiversionLinks(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int[] ids, bool[] isDiversions)
    {
    }

    public override void UpdateNodeFeatureIsConstituentSources(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int[] ids, bool[] isConstituentSources)
    {
    }

    public override void UpdateFeatureIsControlledElements(IDomainProject iProj,
        int scenarioId, int elementTypeID, int[] ids, bool[] isControlledElements)
    {
    }

    public override void SetDirectedNodeDownstreamLinkIds(IDomainProject iProj, int elementTypeID, int[] ids, int[] downstreamIds)
    {
    }


    /// <summary>
    /// This is declared virtual rather than override and takes the same parameters as
    /// SyrofenComBatchFeatureManager.AddAnnotation. A call with a count of zero or with null arrays
    /// does nothing here, like any other call.
    /// </summary>
    public virtual void AddAnnotation(IDomainProject __unnamed000, int annotationDefinitionID, int elementTypeID, 
                                      int count, int[] ids, int[] lengths, byte[] strbuffer, Syrofen.Support.Support.GeometryPoint initialOffset, double scaleFactor)
    {
    }
    public virtual void UpdateFeaturesColor(IDomainProject __unnamed000, int scenarioId, int symbologyDefinitionId,
            int elementTypeID, HmIDCollection ids, int[] colors)
    {
    }
    public virtual void UpdateFeaturesMultipliers(IDomainProject __unnamed000, int scenarioId, int symbologyDefinitionId,
            int elementTypeID, HmIDCollection ids, double[] multipliers)
    {
    }


    /// <summary>
    /// Ignores the flag and changes nothing.
    /// </summary>
    public virtual void DisableLayoutToolbar(bool disable)
    {
    }
    #endregion


    /// <summary>
    /// First removes the instance from the finalization queue, then calls Finalize through
    /// reflection, because Object.Finalize is protected and cannot be called directly. The
    /// MethodInfo is looked up with the Instance and NonPublic flags, and a null argument list
    /// matches its empty parameter list.
    /// </summary>
    public void ReleaseNoOpHandles()
    {
        GC.SuppressFinalize(this);
        typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
    }
}
