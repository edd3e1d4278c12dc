/*
 * Connects the drawing host's feature calls to domain data and to the application event channel.
 * CopyFeature copies an element through a domain element manager. The legend and after-draw
 * methods forward to broader methods with fixed extra arguments. The selection handlers raise a
 * SelectionChanged notification and then detach themselves. DisableLayoutToolbar hands off to
 * m_pBatchManager, which must be assigned first, and IsLinkElement checks element type IDs against
 * a fixed list.
 */
using System;
using System.Runtime;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;

using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Melrevik.AutoCAD;
using Syrofen.Drawing.Domain;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework;
using Syrofen.ComInterfaces;


public partial class SyrofenComFeatureManager : AutoCADFeatureManagerBase
{
    /// <summary>
    /// These are the pick and select sources whose SelectionEnded events the handlers below detach
    /// from.
    /// </summary>
    public ISinglePick singlePick;
    public IMultiplePick multiplePick;
    public IMultipleSelect multipleSelect;
    public IMultipleSelectEx multipleSelectEx;

    public IMouseMove mouseMove;

    public IDomainManager domainManager;

    public bool m_bIsActiveTopologySelection;

    public unsafe AcadInterop.ISyrofenFeatureAnnotationManager* ptFeatureAnnotationManager;
    public unsafe AcadInterop.ISyrofenLegendManager* ptLegendManager;

    public SyrofenComBatchFeatureManager m_pBatchManager;

    #region IFCFeatureManager Members

    public unsafe SyrofenComFeatureManager()
    {
        ptFeatureAnnotationManager = null;
        ptLegendManager = null;
    }

    public virtual unsafe int CopyFeature(int elementID)
    {
        int m_elementID;
        ApplicationManager tempAM = CSyrofenComComponentData.Value;

        try
        {
            // The dataset is resolved through the current graphical project, and a null at any
            // step throws and lands in the catch.
            IDomainDataSet iDDSet = ((GraphicalParentFormModelBase)Module1.GetApplicationManager(Module1.pgComComponent).ProductParentFormModel).CurrentGraphicalProject.DomainDataSet;
            IModelingElementManager domainManager = iDDSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);

            m_elementID = domainManager.Copy(elementID);
        }
        catch (Exception ex)
        {
            tempAM.ShowWarning(ex.Message);
            // After the warning is shown, -1 signals failure to the caller; on success the value
            // returned by the domain manager's Copy is passed back.
            return -1;
        }
        return m_elementID;
    }
    public override void CancelUserInteraction()
    {
    }

    public override void CreateContourLegend(IDomainProject __unnamed000, int contourDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator)
    {
        // Passes -1 as the first ID, inrangeOperator for both operator parameters, and true as the
        // final flag.
        CreateColorCodingLegend(__unnamed000, -1, contourDefinitionId, title, description, colors, multipliers, values, inrangeOperator, inrangeOperator, true);
    }

    public override void RemoveContourLegend(IDomainProject __unnamed000, int contourDefinitionId)
    {
        // Passes the same -1 and contourDefinitionId pair that CreateContourLegend uses.
        RemoveColorCodingLegend(__unnamed000, -1, contourDefinitionId);
    }

    public override void DisableLayoutToolbar(bool disable)
    {
        // Throws NullReferenceException if m_pBatchManager has not been assigned.
        m_pBatchManager.DisableLayoutToolbar(disable);
    }

    public virtual unsafe void ContourSettings(string pickedString)
    {
        char* value = (char*)(void*)Marshal.StringToBSTR(pickedString);
        IntPtr ptr = new IntPtr(value);
        Marshal.FreeBSTR(ptr);
    }

    public override void UpdateAfterDraw(
        IDomainProject pProject,
        int id,
        GeometryPoint[] pointGeometry,
        DrawingColor[] pointColors,
        GeometryPoint[] polylineGeometry,
        int[] polylineLengths,
        DrawingColor[] polylineColors,
        GeometryPoint[] polygonGeometry,
        int[] polygonLengths,
        DrawingColor[] polygonColors)
    {
        // This overload has no hotspot or custom shape input, so the full overload is given
        // zero-length arrays for those parameters.
        GeometryPoint[] hotspots = new GeometryPoint[0];
        int[] hotspotLengths = new int[0];
        DrawingColor[] polygonHotSpotColors = new DrawingColor[0];
        AfterDrawCustomShapeType[] shapeTypes = new AfterDrawCustomShapeType[0];
        GeometryPoint[] customShape = new GeometryPoint[0];
        int[] customShapeLength = new int[0];
        DrawingColor[] customShapeColor = new DrawingColor[0];
        float[] customShapeFontSize = new float[0];
        double[] customShapeValues = new double[0];
        double[] customShapeMultiplier = new double[0];

        // The fixed values 12 and 5 follow each geometry group's colors, and their meaning is set
        // by the called overload.
        UpdateAfterDraw(
        pProject, 
        id, 
        pointGeometry, 
        pointColors, 
        12,
        polylineGeometry,
        polylineLengths,
        polylineColors,
        5,
        polygonGeometry,
        polygonLengths,
        polygonColors,
        5,
        hotspots,
        hotspotLengths,
        polygonHotSpotColors,
        5,
        shapeTypes,
        customShape,
        customShapeLength,
        customShapeColor,
        customShapeFontSize,
        customShapeValues,
        customShapeMultiplier);
    }


    #endregion


    private unsafe void HandleSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
    {
        // The notification is sent before the handler unsubscribes, so if it throws, the handler
        // stays attached.
        Module1.GetApplicationManager(Module1.pgComComponent).ProductParentFormModel.ApplicationEventChannel.NotifyApplicationChanged(
                this, ApplicationChangeType.SelectionChanged);

        {
            // Detaching here makes each subscription fire for one selection only, and a later pick
            // needs a new subscription.
            singlePick.SelectionEnded -= new SelectionEndedEventHandler(HandleSinglePick_SelectionEnded);
        }
    }

    private unsafe void HandleMultiplePick_SelectionEnded(object sender, MultiPickSelectionEndedEventArgs e)
    {
        Module1.GetApplicationManager(Module1.pgComComponent).ProductParentFormModel.ApplicationEventChannel.NotifyApplicationChanged(
                this, ApplicationChangeType.SelectionChanged);

        {
            // Follows the same one-shot pattern as the single-pick handler.
            multiplePick.SelectionEnded -= new MultiPickSelectionEndedEventHandler(HandleMultiplePick_SelectionEnded);
        }
    }

    private unsafe void HandleMultipleSelect_SelectionEnded(object sender, MultiPickSelectionEndedEventArgs e)
    {
        Module1.GetApplicationManager(Module1.pgComComponent).ProductParentFormModel.ApplicationEventChannel.NotifyApplicationChanged(
                this, ApplicationChangeType.SelectionChanged);

        {
            multipleSelect.SelectionEnded -= new MultiPickSelectionEndedEventHandler(HandleMultipleSelect_SelectionEnded);
        }
    }

    /// <summary>
    /// Uses its own event args type but keeps the same notify-then-detach order.
    /// </summary>
    private unsafe void HandleMultipleSelectEx_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
    {
        Module1.GetApplicationManager(Module1.pgComComponent).ProductParentFormModel.ApplicationEventChannel.NotifyApplicationChanged(
                this, ApplicationChangeType.SelectionChanged);

        {
            multipleSelectEx.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(HandleMultipleSelectEx_SelectionEnded);
        }
    }


    public bool IsLinkElement(int elementTypeId)
    {
        // Returns true only for the six listed IDs; for example, 4 or 500 gives true and 5 gives
        // false.
        switch(elementTypeId)
        {
        case 3:
        case 4:
        case 10:
        case 14:
        case 69:
        case 500:
            return true;
        }
        
        return false;
    }

    public void ReleaseFeatureHandles()
    {
        GC.SuppressFinalize(this);
        // Runs the same finalization sequence as ReleaseBatchHandles.
        typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
    }

}
