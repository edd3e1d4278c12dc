// The rest of SyrofenComBatchFeatureManager: the abstract members of the batch base that
// SyrofenComBatchFeatureManager.cs does not hold. Within a transaction the features of each element type are buffered
// in m_CreateFeatures (the FeaturesData classes of this part; AddAnnotation, UpdateFeaturesColor and
// UpdateFeaturesMultipliers add to them); EndTransaction hands the buffer to the CAD host's native
// batch manager (ptBatchFeatureManager, set by the host; stubs/AcadInterop here) and empties it.
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

public partial class SyrofenComBatchFeatureManager
{
    /// <summary>
    /// A fresh buffer discards anything buffered outside a transaction, and m_wasSent is cleared so
    /// that it reports only whether this transaction's buffer reached the host.
    /// </summary>
    public override void BeginTransaction(BatchFeatureTransactionType type)
    {
        m_isTransacting = true;
        m_transactionType = type;
        m_wasSent = false;
        m_CreateFeatures = new Hashtable();
    }

    public override unsafe void EndTransaction(IDomainProject project)
    {
        // With no host batch manager, nothing is drawn, the buffered features are still dropped
        // below, and m_wasSent stays false.
        if (m_CreateFeatures != null && ptBatchFeatureManager != null)
        {
            // The transaction type reaches the host as its integer value, together with the whole
            // hashtable of buffered data keyed by element type.
            ptBatchFeatureManager->DrawFeatures((int)m_transactionType, m_CreateFeatures);
            m_wasSent = true;
        }
        m_isTransacting = false;
        // After this, a create or synchronize call made outside a transaction starts a new buffer
        // through Buffer, which is not sent until the next EndTransaction.
        m_CreateFeatures = null;
    }

    private void Buffer(FeaturesDataBase data)
    {
        // The buffer is created on demand, so calls made before BeginTransaction are not lost
        // until BeginTransaction replaces the buffer.
        if (m_CreateFeatures == null)
            m_CreateFeatures = new Hashtable();
        // One entry per element type: a second call for the same type in one transaction replaces
        // the earlier data rather than adding to it.
        m_CreateFeatures[data.m_elementTypeId] = data;
    }

    public override void CreateNodeFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int count, int[] ids, GeometryPoint[] geopoints, bool[] isActives)
    {
        // Create calls carry no filtered ids, so the filtered count is 0 and the array is empty.
        Buffer(new NodeFeaturesData(elementTypeID, count, ids, 0, new int[0], geopoints, isActives));
    }

    public override void CreateLinkFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int count, int[] ids, int[] lengths, GeometryPoint[] geopoints, bool[] isActives, int[] startIds, int[] stopIds)
    {
        Buffer(new LinkFeaturesData(elementTypeID, count, ids, 0, new int[0], lengths, geopoints, isActives, startIds, stopIds));
    }

    public override void CreatePolygonFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int count, int[] ids, int[] ringsPerElement, int[] lengths, GeometryPoint[] points, bool[] isActives)
    {
        Buffer(new PolygonFeaturesData(elementTypeID, count, ids, 0, new int[0], ringsPerElement, lengths, points, isActives));
    }

    public override void SynchronizeNodeFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int[] ids, int[] filteredIds, GeometryPoint[] geopoints, bool[] isActives)
    {
        // The counts come from the array lengths, so ids and filteredIds must not be null.
        Buffer(new NodeFeaturesData(elementTypeID, ids.Length, ids, filteredIds.Length, filteredIds, geopoints, isActives));
    }

    public override void SynchronizeLinkFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[] geopoints, bool[] isActives, int[] startIds, int[] stopIds)
    {
        Buffer(new LinkFeaturesData(elementTypeID, ids.Length, ids, filteredIds.Length, filteredIds, lengths, geopoints, isActives, startIds, stopIds));
    }

    public override void SynchronizePolygonFeatures(IDomainProject project, int scenarioId, int elementTypeID,
        int[] ids, int[] filteredIds, int[] ringsPerElement, int[] lengths, GeometryPoint[] points, bool[] isActives)
    {
        Buffer(new PolygonFeaturesData(elementTypeID, ids.Length, ids, filteredIds.Length, filteredIds, ringsPerElement, lengths, points, isActives));
    }

    public override unsafe void UpdateFeatureActiveTopologies(IDomainProject project, int scenarioId, int elementTypeID,
        int count, int[] ids, bool[] isActives)
    {
        // Active-state and connection updates bypass the buffer and go to the host at once, so
        // they may arrive before features buffered in the same transaction. Without a host manager
        // they are dropped.
        if (ptBatchFeatureManager != null)
            ptBatchFeatureManager->UpdateFeatureActiveTopologies(elementTypeID, count, ids, isActives);
    }

    public override unsafe void UpdateFeatureConnections(IDomainProject project, int scenarioId, int elementTypeID,
        int[] startIds, int[] stopElementTypeIds, int[] stopIds)
    {
        if (ptBatchFeatureManager != null)
            ptBatchFeatureManager->UpdateFeatureConnections(elementTypeID, startIds, stopElementTypeIds, stopIds);
    }

    /// <summary>The feature manager's layout toolbar switch goes to the host's batch manager.</summary>
    public unsafe void DisableLayoutToolbar(bool disable)
    {
        if (ptBatchFeatureManager != null)
            ptBatchFeatureManager->DisableLayoutToolbar(disable);
    }
}
