/*
 * Node readers get shared elevation and location data here. The physical invert elevation map is
 * read once, in feet, from the physical alternative and then cached. The rim elevation map is
 * refreshed by each subclass through ReadRimElevationsAndSetRimToGroundData, which runs on every
 * read of ElementIdRimElevationMap before the stored map is returned. ReadCoordinates copies a
 * node's point from the geometry map when the node has an entry.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer;

public abstract class NodeDataReaderBase : ElementDataReaderBase, INodeDataReader
{
    public NodeDataReaderBase(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput,
        int elementTypeId) : base(engineDataReader, engineInput, elementTypeId)
    {
    }

    private IHmIDToDoubleDictionary m_physicalNodeInvertElevMap = null;

    public virtual IHmIDToDoubleDictionary PhysicalNodeInvertElevationMap
    {
        get
        {
            if (m_physicalNodeInvertElevMap == null)
            {
                var @field = GetAlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeId);
                ((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                m_physicalNodeInvertElevMap = (IHmIDToDoubleDictionary)@field.GetValues();
            }
            return m_physicalNodeInvertElevMap;
        }
    }
    IHmIDToDoubleDictionary m_elementIdRimElevationMap = null;
    public IHmIDToDoubleDictionary ElementIdRimElevationMap
    {
        get
        {
            // This runs on every get, not just the first. A subclass whose override does nothing
            // leaves the map as the setter last stored it, or null.
            ReadRimElevationsAndSetRimToGroundData();
            return m_elementIdRimElevationMap;
        }
        set
        {
            m_elementIdRimElevationMap = value;
        }
    }

    protected abstract void ReadRimElevationsAndSetRimToGroundData();

    protected void ReadCoordinates(GVFSolver.GVFNodeBase node)
    {
        // A node with no geometry entry keeps the X and Y it already had.
        if (HmiGeometryMap.Contains(node.HmiID))
        {

            var point = (GeometryPoint)HmiGeometryMap[node.HmiID];
            node.X = point.X;
            node.Y = point.Y;
        }
    }
}
