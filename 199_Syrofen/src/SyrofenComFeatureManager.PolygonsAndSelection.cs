// The rest of SyrofenComFeatureManager: the abstract members of FeatureManagerComBase that
// SyrofenComFeatureManager.cs does not hold. Polygons and
// annotation placement go to the CAD host through its native annotation manager
// (ptFeatureAnnotationManager, set by the host; stubs/AcadInterop here); the selection is the one
// the host's pick and select objects last handed over.
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

public partial class SyrofenComFeatureManager
{
    public override unsafe void CreatePolygonFeature(IDomainProject project, int scenarioId, int elementTypeID, int id,
        ArrayList rings, bool isActive)
    {
        if (ptFeatureAnnotationManager != null)
            ptFeatureAnnotationManager->DrawPolygon(elementTypeID, id, (GeometryPoint[][])rings.ToArray(typeof(GeometryPoint[])), isActive);
    }

    public override unsafe void UpdatePolygonFeatureGeometry(IDomainProject project, int elementTypeID, int id, ArrayList rings)
    {
        if (ptFeatureAnnotationManager != null)
            ptFeatureAnnotationManager->DrawPolygon(elementTypeID, id, (GeometryPoint[][])rings.ToArray(typeof(GeometryPoint[])), true);
    }

    public override unsafe void UpdateAnnotationOffset(IDomainProject project, int annotationDefinitionID, int elementTypeID,
        GeometryPoint initialOffset)
    {
        if (ptFeatureAnnotationManager != null)
            ptFeatureAnnotationManager->UpdateAnnotationOffset(annotationDefinitionID, elementTypeID, initialOffset.X, initialOffset.Y);
    }

    public override unsafe void UpdateAnnotationScale(IDomainProject project, int annotationDefinitionID, int elementTypeID,
        double scaleFactor)
    {
        if (ptFeatureAnnotationManager != null)
            ptFeatureAnnotationManager->UpdateAnnotationScale(annotationDefinitionID, elementTypeID, scaleFactor);
    }

    /// <summary>
    /// The element types and ids of the extended multiple select's current selection, one entry per
    /// id; nothing when no selection is running.
    /// </summary>
    public override int GetSelectedElementIdentifiers(IDomainProject project, out int[] types, out int[] ids)
    {
        ArrayList typeList = new ArrayList();
        ArrayList idList = new ArrayList();
        SelectionSetItemCollection selection = multipleSelectEx != null ? multipleSelectEx.CurrentSelection() : null;
        if (selection != null)
        {
            for (int i = 0; i < selection.Count; i++)
            {
                foreach (int id in selection[i].Ids)
                {
                    typeList.Add(selection[i].ElementTypeId);
                    idList.Add(id);
                }
            }
        }
        types = (int[])typeList.ToArray(typeof(int));
        ids = (int[])idList.ToArray(typeof(int));
        return ids.Length;
    }
}
