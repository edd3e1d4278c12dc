/*
 * Defines containers for one element type's batched feature data. A base class holds per-element
 * IDs, filtered IDs, geometry points, active flags, color and multiplier slots and an annotation
 * table. Node, link and polygon subclasses add their own arrays, and each passes a fixed batch
 * type to the base: 0 for nodes, 1 for links, 2 for polygons. Arrays are kept by reference, so a
 * caller that later changes an array also changes the stored data.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

public class FeaturesDataBase
{
    public int m_elementTypeId;
    public int m_count;
    public int[] m_ids;
    public int m_filteredIdsCount;
    public int[] m_filteredIds;
    public GeometryPoint[] m_geopoints;
    public bool[] m_isActives;

    public int[] m_colorIds;
    /// <summary>
    /// These are filled after construction by UpdateFeaturesColor, which stores a fresh copy of the
    /// IDs but keeps the colors array by reference.
    /// </summary>
    public int[] m_colors;

    public int[] m_multIds;
    /// <summary>
    /// These are set by UpdateFeaturesMultipliers in the same way as the color pair.
    /// </summary>
    public double[] m_multipliers;

    public System.Collections.IDictionary m_Annotations;
    public int m_batchElementType;

    // CONSTRUCTOR
    public FeaturesDataBase(
        int elementTypeId, 
        int count, 
        int[] ids,
        int filteredIdsCount,
        int[] filteredIds,
        GeometryPoint[] geopoints,
        bool[] isActives,
        int batchType)
    {
        m_elementTypeId = elementTypeId;
        m_count = count;
        m_ids = ids;
        m_filteredIdsCount = filteredIdsCount;
        m_filteredIds = filteredIds;
        m_geopoints = geopoints;
        m_isActives = isActives;
        m_batchElementType = batchType;

        // The table is keyed by annotation definition ID, and Hashtable.Add throws on a repeated
        // key, so each definition can be added only once per instance.
        m_Annotations = new System.Collections.Hashtable();
    }
}

public class NodeFeaturesData : FeaturesDataBase
{
    public int[] m_downstreamIds;
    public bool[] m_sources;
    public bool[] m_controlled;
    public bool hasSources;
    public bool hasControls;
    public bool hasDownIds; //downstream ids

    public NodeFeaturesData(
        int elementTypeId, 
        int count, 
        int[] ids, 
        int filteredIdscount,
        int[] filteredIds,
        GeometryPoint[] geopoints,
        bool[] isActives) :
        base(elementTypeId, count, ids, filteredIdscount, filteredIds, geopoints, isActives, 0)
    {
        // The flags start false, and the matching arrays stay null until something assigns them.
        hasDownIds = false;
        hasSources = false;
        hasControls = false;
    }
}

public class LinkFeaturesData : FeaturesDataBase
{
    public int[] m_lengths;

    public int[] m_startIds;
    public int[] m_stopIds;
    public bool[] m_checkValves;
    public bool[] m_diversions;

    public LinkFeaturesData(
        int elementTypeId,
        int count,
        int[] ids,
        int filteredIdscount,
        int[] filteredIds,
        int[] lengths,
        GeometryPoint[] geopoints,
        bool[] isActives,
        int[] startIds,
        int[] stopIds) :
        base(elementTypeId, count, ids, filteredIdscount, filteredIds, geopoints, isActives, 1)
    {
        m_lengths = lengths;

        m_startIds = startIds;
        m_stopIds = stopIds;
    }
}

public class PolygonFeaturesData : FeaturesDataBase
{
    public int[] m_ringsPerElement;
    public int[] m_lengths;

    public PolygonFeaturesData(
        int elementTypeId, 
        int count, 
        int[] ids,
        int filteredIdscount,
        int[] filteredIds,
        int[] ringsPerElement,
        int[] lengths,
        GeometryPoint[] geopoints,
        bool[] isActives) :
        base(elementTypeId, count, ids, filteredIdscount, filteredIds, geopoints, isActives, 2)
    {
        m_ringsPerElement = ringsPerElement;
        m_lengths = lengths;
    }
}
