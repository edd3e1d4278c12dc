/*
 * Supplies a drawing feature manager in which each member either does nothing or returns an empty,
 * zero, false, default or null result, so code that needs one can run without a drawing attached.
 * It also defines three handler classes that connect single pick, multiple pick and multiple
 * select objects to a native component structure. Each handler class holds a static component
 * pointer, set through SetValueByComponent, that InitializeEvents dereferences to fetch the pick
 * object and subscribe this handler's event methods to it. The expected order is
 * SetValueByComponent, then InitializeEvents, then the selection calls, then UnInitializeEvents.
 * The handlers turn mode enums into 0 or 1 and back, and pass the remaining calls straight
 * through.
 */
using AcadInterop;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Windows.Forms;

/// <summary>
/// No override here keeps any state, so every query below answers the same way whatever was
/// created, selected or updated before. Out parameters are still assigned, because C# requires that
/// before a method returns.
/// </summary>
public class IdahoAcadNoOpFeatureManager : AutoCADFeatureManagerBase
{
    /// <summary>
    /// The node is not recorded anywhere, so a later UpdateNodeFeatureGeometry,
    /// UpdateFeatureIsActive or RemoveFeatures call for the same id finds nothing and also does
    /// nothing.
    /// </summary>
    public override void CreateNodeFeature(IDomainProject __unnamed000, int scenarioId, int elementTypeID, int id, GeometryPoint point, bool isActive)
    {
    }

    /// <summary>
    /// The points array, start id and stop id are never read, so a null or empty array is accepted
    /// here without error.
    /// </summary>
    public override void CreateLinkFeature(IDomainProject __unnamed000, int scenarioId, int elementTypeID, int id, 
        GeometryPoint[] points, bool isActive, int startId, int stopId)
    {
    }

    /// <summary>
    /// The rings list is not enumerated, so its contents and element types are never checked.
    /// </summary>
    public override void CreatePolygonFeature(IDomainProject __unnamed000, int scenarioId, int elementTypeID, int id, 
        ArrayList rings, bool isActive)
    {
    }

    public override void UpdateNodeFeatureGeometry(IDomainProject __unnamed000, int elementTypeID, int id, 
        GeometryPoint point)
    {
    }

    public override void UpdateLinkFeatureGeometry(IDomainProject __unnamed000, int elementTypeID, int id, 
        GeometryPoint[] points)
    {
    }

    public override void UpdatePolygonFeatureGeometry(IDomainProject __unnamed000, int elementTypeID, int id,
        ArrayList rings)
    {
    }

    /// <summary>
    /// The isActive flag is dropped, so the scenario's active state is never reflected in any
    /// drawing.
    /// </summary>
    public override void UpdateFeatureIsActive(IDomainProject __unnamed000, int scenarioId, int elementTypeID, 
        int id, bool isActive)
    {
    }

    public override void UpdateLinkFeatureStartID(IDomainProject __unnamed000, int elementTypeID, int id, int startId)
    {
    }

    public override void UpdateLinkFeatureStopID(IDomainProject __unnamed000, int elementTypeID, int id, int stopId)
    {
    }

    /// <summary>
    /// The ids collection is not read, so a null or empty collection passes without error, and so
    /// does a collection with repeated ids.
    /// </summary>
    public override void RemoveFeatures(IDomainProject __unnamed000, int elementTypeID, HmIDCollection ids)
    {
    }

    /// <summary>
    /// Nothing was removed, so there is nothing to restore, and the call has no effect whatever ids
    /// it gets.
    /// </summary>
    public override void RestoreFeatures(IDomainProject __unnamed000, int elementTypeID, HmIDCollection ids)
    {
    }

    public override void NotifyFeaturesChanged(IDomainProject e)
    {
    }

    /// <summary>
    /// No pick or select interaction is ever started by the Do methods below, so there is nothing
    /// to cancel here.
    /// </summary>
    public override void CancelUserInteraction()
    {
    }

    /// <summary>
    /// The pick object is never started or called, so this call never ends its selection, whatever
    /// isModal says.
    /// </summary>
    public override void DoSinglePick(ISinglePick singlePick, bool isModal, string prompt)
    {
    }

    public override void DoMultiplePick(IMultiplePick multiplePick, bool isModal, string prompt)
    {
    }

    public override void DoMultipleSelect(IMultipleSelect multipleSelect, bool isModal, string prompt)
    {
    }

    /// <summary>
    /// Declared virtual instead of override, so it is a member of this class that subclasses may
    /// override, and it does nothing here.
    /// </summary>
    public virtual void DoMultipleSelectEx(IMultipleSelectEx multipleSelectEx, bool isModal, string prompt)
    {
    }

    public override void DoMouseMove(IMouseMove mouseMove, bool isModal, string prompt)
    {
    }

    public override void InsertDXFFileInDrawing(IDomainProject iProj, int profileId, string fileName, GeometryPoint lowerLeftBasePoint)
    {
    }

    /// <summary>
    /// ids, lengths and strbuffer are not read, so no check is made that count agrees with the
    /// array lengths.
    /// </summary>
    public override void AddAnnotation(IDomainProject __unnamed000, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor)
    {
    }

    public override void RemoveAnnotation(IDomainProject __unnamed000, int annotationDefinitionID, int elementTypeID)
    {
    }

    public override void ShowAnnotation(IDomainProject __unnamed000, int symbologyDefinitionId, 
        int annotationDefinitionID, int elementTypeID, bool visible)
    {
    }

    /// <summary>
    /// This behaves like AddAnnotation: no annotation text is decoded or stored for the scenario.
    /// </summary>
    public override void RefreshAnnotation(IDomainProject __unnamed000, int scenarioId, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer)
    {
    }

    public override void UpdateAnnotationOffset(IDomainProject __unnamed000, int annotationDefinitionID, int elementTypeID, GeometryPoint initialOffset)
    {
    }

    public override void UpdateAnnotationScale(IDomainProject __unnamed000, int annotationDefinitionID, int elementTypeID, double scaleFactor)
    {
    }

    /// <summary>
    /// Empty arrays rather than null let a caller read Length or loop without a null check. Both
    /// arrays have length zero, so the two parallel arrays stay aligned.
    /// </summary>
    public override void GetAnnotationDefinitionData(IDomainProject project, int symbologyDefinitionId,
        int elementTypeID, out int[] annotationDefinitionIDs, out bool[] isVisibles)
    {
        annotationDefinitionIDs = new int[] { };
        isVisibles = new bool[] {};
    }

    public override void UpdateFeaturesColor(IDomainProject __unnamed000, int scenarioId, 
        int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors)
    {
    }
    
    public override void UpdateFeaturesMultipliers(IDomainProject __unnamed000, int scenarioId,
        int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, double[] multipliers)
    {
    }

    /// <summary>
    /// The colors and multipliers arrays are not compared with the ids count, so arrays of
    /// mismatched length pass unchecked.
    /// </summary>
    public override void UpdateFeaturesAttributes(IDomainProject __unnamed000, int scenarioId,
        int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors, double[] multipliers)
    {
    }
    
    public override void UpdateElementTypeMultiplier(IDomainProject __unnamed000, int symbologyDefinitionId,
        int elementTypeID, double multiplier)
    {
    }
    
    public override void UpdateLinkElementTypeLineWidthMultiplier(IDomainProject __unnamed000, int symbologyDefinitionId,
        int elementTypeID, double multiplier)
    {
    }

    /// <summary>
    /// The id-to-value dictionary is not enumerated, so a null dictionary passes without error.
    /// </summary>
    public override void UpdateFeaturesLandaVioions(IDomainProject __unnamed000, int scenarioId,
        int elementTypeID, IDictionary idToLandaVioionMap)
    {
    }

    public override void UpdateFeatureConnection(IDomainProject __unnamed000, int scenarioId, int startElementTypeID, int startId,
        int stopElementTypeId, int stopId)
    {
    }

    /// <summary>
    /// No connection was stored by UpdateFeatureConnection, so removal has nothing to undo.
    /// </summary>
    public override void RemoveFeatureConnection(IDomainProject __unnamed000, int scenarioId, int startElementTypeID, int startId, int stopElementTypeId, int stopId)
    {
    }

    /// <summary>
    /// Virtual, not override, like DoMultipleSelectEx, and it does nothing.
    /// </summary>
    public virtual void RemoveFeatureConnectionStart(IDomainProject __unnamed000, int scenarioId, int startElementTypeID, int startId)
    {
    }

    public override void UpdateLinkFeatureControlStructure(IDomainProject __unnamed000, 
        int scenarioId, int elementTypeId, int elementId, LinkControlStructureType controlStructureType)
    {
    }

    public override void RemoveLinkFeatureControlStructure(IDomainProject __unnamed000, int scenarioId, int elementTypeId, int elementId)
    {
    }

    public override void ZoomToElementType(IDomainProject __unnamed000, int elementTypeID)
    {
    }

    /// <summary>
    /// The flags passed to these Update...Is... methods are discarded, so the drawing never shows
    /// check valves, diversion links, sources, controlled elements or closed links.
    /// </summary>
    public override void UpdateLinkFeatureHasCheckValve(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int id, bool hasCheckValve)
    {
    }

    public override void UpdateLinkFeatureIsDiversionLink(IDomainProject iProj, 
        int scenarioId, int elementTypeID, int id, bool hasCheckValve)
    {
    }

    public override void UpdateNodeFeatureIsConstituentSource(IDomainProject iProj, 
        int scenarioId, int elementTypeId, int id, bool isConstituentSource)
    {
    }

    public override void UpdateFeatureIsControlledElement(IDomainProject iProj, 
        int scenarioId, int elementTypeId, int id, bool isControlledElement)
    {
    }

    public override void UpdateLinkFeatureIsClosed(IDomainProject iProj, 
        int scenarioId, int elementTypeId, int id, bool isClosed)
    {
    }

    /// <summary>
    /// The downstream link id is not stored anywhere.
    /// </summary>
    public override void SetDirectedNodeDownstreamLinkId(IDomainProject iProj, 
        int elementTypeId, int id, int downstreamLinkId)
    {
    }

    /// <summary>
    /// Visibility flags passed to the Show methods have no effect, because no feature exists to
    /// show or hide.
    /// </summary>
    public override void ShowFeatures(IDomainProject __unnamed000, int symbologyDefinitionId, int elementTypeID, bool visible)
    {
    }

    public override void ShowFeaturesLandaVioions(IDomainProject __unnamed000, 
        int symbologyDefinitionId, int elementTypeID, bool visible)
    {
    }

    public override void ShowFeatureConnectionForElementType(IDomainProject iProj, 
        int symbologyDefinitionId, int startElementTypeID, bool showConnections)
    {
    }

    /// <summary>
    /// Any SelectElements call made earlier does not change this result.
    /// </summary>
    public override int GetSelectedElementIdentifiers(IDomainProject iProj, out int[] __unnamed001, out int[] __unnamed002)
    {
        // A zero count with empty arrays means nothing is selected; callers
        // should rely on the count and not on the arrays.
        __unnamed001 = new int[0];
        __unnamed002 = new int[0];
        return 0;
    }

    public override void CenterOn(IDomainProject __unnamed000, int elementTypeId, int Id, double zoom)
    {
    }

    /// <summary>
    /// Returns 0.0 on every call. ZoomTo and CenterOn discard their zoom argument, so a zoom set
    /// through them is never read back here.
    /// </summary>
    public override double GetCurrentZoom()
    {
        return 0.0;
    }

    public override void ZoomTo(double zoom)
    {
    }

    /// <summary>
    /// Neither this overload nor the one without X and Y creates a legend, so the position
    /// arguments change nothing.
    /// </summary>
    public override void CreateColorCodingLegend(IDomainProject __unnamed000, int elementTypeID, 
        int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers,
        string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue, double X, double Y)
    {
    }

    public override void CreateColorCodingLegend(IDomainProject __unnamed000, int elementTypeID, int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
    {
    }

    /// <summary>
    /// No legend was created, so there is nothing to remove.
    /// </summary>
    public override void RemoveColorCodingLegend(IDomainProject __unnamed000, int elementTypeID, int colorCodingLegendId)
    {
    }

    public override void CreateContourLegend(IDomainProject __unnamed000, int contourDefinitionId, 
        string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, 
        string inrangeOperator)
    {
    }

    public override void RemoveContourLegend(IDomainProject __unnamed000, int contourDefinitionId)
    {
    }
    
    /// <summary>
    /// The toolbar state is not touched, whether disable is true or false.
    /// </summary>
    public override void DisableLayoutToolbar(bool disable)
    {
    }

    /// <summary>
    /// The selection set is dropped, so GetSelectedElementIdentifiers still reports a count of zero
    /// afterwards.
    /// </summary>
    public override void SelectElements(IDomainProject __unnamed000, SelectionSetItemCollection elements, bool clearSelection)
    {
    }

    /// <summary>
    /// Both points come back as default points, since no drawing is attached.
    /// </summary>
    public override void GetCurrentViewWindow(out GeometryPoint pLowerLeft, out GeometryPoint pUpperRight)
    {
        pLowerLeft = default(GeometryPoint);
        pUpperRight = default(GeometryPoint);
    }

    /// <summary>
    /// The window is not stored, so GetCurrentViewWindow still returns default points after this
    /// call.
    /// </summary>
    public override void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight)
    {
    }

    /// <summary>
    /// points, lengths and colors are not read, so the lengths are never checked to add up to the
    /// number of points.
    /// </summary>
    public override void UpdateContourLines(IDomainProject pProject, int scenarioId, int contourId, 
        GeometryPoint[] points, int[] lengths, DrawingColor[] colors, double lineWeight)
    {
    }

    public override void ShowContourLines(IDomainProject pProject, int contourId, bool visible)
    {
    }

    public override void RemoveContourLines(IDomainProject pProject, int contourId)
    {
    }

    /// <summary>
    /// No contour lines are kept, so there is no drawing order to swap.
    /// </summary>
    public override void SwapContourLinesOrder(IDomainProject pProject, int contourId1, int contourId2)
    {
    }

    /// <summary>
    /// Returns false on every call, so callers always get the not-exported result, and the
    /// formatters are never used.
    /// </summary>
    public override bool ExportContourLines(IDomainProject pProject, int contourId, 
        ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues, 
        NumericFormatter xyFormatter, NumericFormatter zFormatter)
    {
        return false;
    }

    public virtual void ContourSettings(string pickedString)
    {
    }

    /// <summary>
    /// BeginUpdate and EndUpdate keep no nesting count, so calling either one without the other
    /// changes nothing here.
    /// </summary>
    public virtual void BeginUpdate(IDomainProject pProject)
    {
    }

    public virtual void EndUpdate(IDomainProject pProject, bool bRefresh)
    {
    }

    public override void DoSmartActiveTopologySelection(IMultipleSelectEx amultipleSelectEx, IDomainManager domainManager)
    {
    }

    /// <summary>
    /// Returns null, not an empty set, so a caller that enumerates the result without a null check
    /// will throw NullReferenceException.
    /// </summary>
    public override ISet ElementIDs(IDomainProject pProject, int iElementTypeId)
    {
        return null;
    }

    /// <summary>
    /// None of the geometry, length or color arrays are read or kept for this id.
    /// </summary>
    public override void UpdateAfterDraw(IDomainProject pProject, int id, 
        GeometryPoint[] pointGeometry,
        DrawingColor[] pointColors,
        GeometryPoint[] polylineGeometry,
        int[] polylineLengths,
        DrawingColor[] polylineColors,
        GeometryPoint[] polygonGeometry,
        int[] polygonLengths,
        DrawingColor[] polygonColors)
    {
    }

    public override void RemoveAfterDraw(IDomainProject pProject, int id)
    {
    }

    /// <summary>
    /// Always false, even right after UpdateAfterDraw for the same id, because nothing is recorded.
    /// </summary>
    public override bool IsAfterDrawEnabled(IDomainProject pProject, int id)
    {
        return false;
    }
}

namespace Syrofen.ComInterfaces
{
    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////
    // SinglePick
    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////

    internal partial class SinglePickHandler : IDisposable
    {
        /// <summary>
        /// The managed pick object fetched from the component by InitializeEvents. It is null
        /// before that call and after UnInitializeEvents, and at those times CancelSelection and
        /// SelectElement throw NullReferenceException.
        /// </summary>
        protected ISinglePick pSinglePick;

        /// <summary>
        /// Static, so every instance of this class shares one component pointer. It must be set
        /// with SetValueByComponent before InitializeEvents dereferences it.
        /// </summary>
        unsafe protected static CSyrofenComponent* pixdaNixComponent;

        /// <summary>
        /// Static pointer recorded by SetReferenceByComponent and shared by every instance.
        /// </summary>
        unsafe protected static CSinglePickBase* psRefClass;

        //////////////////////////////////////////////////////////////////////////////////////////
        // construction / destruction
        //////////////////////////////////////////////////////////////////////////////////////////
        public SinglePickHandler()
        {
        }

        /// <summary>
        /// Each call adds another subscription, so each call should be matched by one
        /// UnInitializeEvents. Otherwise HandleSelectionEnded runs once for each extra subscription
        /// on every event.
        /// </summary>
        unsafe public void InitializeEvents()
        {
            pSinglePick = pixdaNixComponent->singlePick;

            pSinglePick.SelectionEnded += new
                SelectionEndedEventHandler(this.HandleSelectionEnded);
        }

        unsafe public void UnInitializeEvents()
        {
            // A new delegate still removes the earlier subscription, because delegate equality
            // compares the target object and the method, not the delegate instance.
            pSinglePick.SelectionEnded -= new
                SelectionEndedEventHandler(this.HandleSelectionEnded);

            // Clears both the cached reference and the component's field. A later InitializeEvents
            // then reads null from the component unless someone sets that field again.
            pSinglePick = null;
            pixdaNixComponent->singlePick = null;

        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // methods and properties
        //////////////////////////////////////////////////////////////////////////////////////////
        public void CancelSelection()
        {
            pSinglePick.CancelSelection();
        }

        /// <summary>
        /// If the pick object also implements ISinglePickWithOffset, the offsets are passed on.
        /// Otherwise they are dropped, so offsetX 2.5 and offsetY -1 on a plain ISinglePick become
        /// SelectElement(id).
        /// </summary>
        public bool SelectElement(int id, double offsetX, double offsetY)
        {
            ISinglePickWithOffset pSinglePickWithOffset = pSinglePick as ISinglePickWithOffset;
            return pSinglePickWithOffset != null ?
                pSinglePickWithOffset.SelectElement(id, offsetX, offsetY) : pSinglePick.SelectElement(id);
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // global set functions
        //////////////////////////////////////////////////////////////////////////////////////////
        unsafe public static void SetValueByComponent
            (CSyrofenComponent* value)
        {
            // Replaces the pointer for all instances, so it affects the next InitializeEvents of
            // every handler, not only this one.
            pixdaNixComponent = value;
        }

        unsafe public static void SetReferenceByComponent
            (CSinglePickBase* value)
        {
            psRefClass = value;
        }

        protected void Dispose(bool disposing)
        {
        }

        public virtual void Dispose()
        {
            // Stops the runtime from running a finalizer for this object. Dispose does not
            // unsubscribe anything, so UnInitializeEvents is still needed to detach the handlers.
            GC.SuppressFinalize(this);
        }
    };

    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////
    // MultiPick
    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////

    internal partial class MultiPickHandler : IDisposable
    {
        /// <summary>
        /// Set only by InitializeEvents and cleared by UnInitializeEvents; every method below
        /// dereferences it, so it must not be null when they run.
        /// </summary>
        protected IMultiplePick pMultiPick;

        /// <summary>
        /// A static component pointer shared by every MultiPickHandler, kept apart from the
        /// SinglePickHandler field of the same name.
        /// </summary>
        unsafe protected static CSyrofenComponent* pixdaNixComponent;

        /// <summary>
        /// Static pointer recorded by SetReferenceByComponent.
        /// </summary>
        unsafe protected static CMultiPickBase* psRefClass;

        //////////////////////////////////////////////////////////////////////////////////////////
        // construction / destruction
        //////////////////////////////////////////////////////////////////////////////////////////
        public MultiPickHandler()
        {
        }

        /// <summary>
        /// Subscribes three handlers. As in SinglePickHandler, repeated calls stack up
        /// subscriptions until they are removed one for one.
        /// </summary>
        unsafe public void InitializeEvents()
        {
            pMultiPick = pixdaNixComponent->multiplePick;

            pMultiPick.SelectionModeChanged += new
                MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
            pMultiPick.SelectionEnded += new
                MultiPickSelectionEndedEventHandler(this.HandleSelectionEnded);
            pMultiPick.InteractionModeChanged += new
                InteractionModeChangedEventHandler(
                this.HandleInteractionModeChanged);
        }

        /// <summary>
        /// Removes all three handlers, then clears both the cached reference and the component's
        /// multiplePick field.
        /// </summary>
        unsafe public void UnInitializeEvents()
        {
            pMultiPick.SelectionModeChanged -= new
                MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
            pMultiPick.SelectionEnded -= new
                MultiPickSelectionEndedEventHandler(this.HandleSelectionEnded);
            pMultiPick.InteractionModeChanged -= new
                InteractionModeChangedEventHandler(this.HandleInteractionModeChanged);

            pMultiPick = null;
            pixdaNixComponent->multiplePick = null;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // methods and properties
        //////////////////////////////////////////////////////////////////////////////////////////
        public void HandleInteractionModeChanged(object pSender,
            InteractionModeChangedEventArgs pArgs)
        {
            // currently not implemented
        }

        /// <summary>
        /// Maps RubberBand to 0 and every other mode to 1. Adjustment therefore reads as 1, and so
        /// would any other enum value.
        /// </summary>
        public int getInteractionMode()
        {
            return (pMultiPick.InteractionMode != InteractionMode.
                RubberBand) ? 1 : 0;
        }

        /// <summary>
        /// Only 0 selects RubberBand. Any other value, for example 1, -1 or 7, selects Adjustment,
        /// so putInteractionMode(7) followed by getInteractionMode() returns 1.
        /// </summary>
        public void putInteractionMode(int mode)
        {
            if (mode == 0)
                pMultiPick.InteractionMode =
                    InteractionMode.RubberBand;
            else
                pMultiPick.InteractionMode =
                    InteractionMode.Adjustment;
        }

        /// <summary>
        /// None reads as 0 and every other selection mode reads as 1.
        /// </summary>
        public int getSelectionMode()
        {
            return (pMultiPick.SelectionMode != MultiPickSelectionMode.
                None) ? 1 : 0;
        }

        /// <summary>
        /// 0 selects None and any non-zero value selects AreaSelection, which matches the 0 and 1
        /// reading of getSelectionMode.
        /// </summary>
        public void putSelectionMode(int mode)
        {
            if (mode == 0)
                pMultiPick.SelectionMode =
                    MultiPickSelectionMode.None;
            else
                pMultiPick.SelectionMode =
                    MultiPickSelectionMode.AreaSelection;
        }

        public HmIDCollection CurrentSelection()
        {
            return pMultiPick.CurrentSelection();
        }

        /// <summary>
        /// Returns whatever collection the pick object returns after adding the id. No duplicate
        /// check is made here.
        /// </summary>
        public HmIDCollection AddElement(int id)
        {
            return pMultiPick.AddElement(id);
        }

        public HmIDCollection RemoveElement(int id)
        {
            return pMultiPick.RemoveElement(id);
        }

        public void ClearSelection()
        {
            pMultiPick.ClearSelection();
        }

        /// <summary>
        /// EndSelection and CancelSelection pass straight through to the pick object; whatever
        /// either does to the selection happens there.
        /// </summary>
        public void EndSelection()
        {
            pMultiPick.EndSelection();
        }

        public void CancelSelection()
        {
            pMultiPick.CancelSelection();
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // global set functions
        //////////////////////////////////////////////////////////////////////////////////////////
        unsafe public static void SetValueByComponent
            (CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }

        unsafe public static void SetReferenceByComponent
            (CMultiPickBase* value)
        {
            psRefClass = value;
        }

        protected void Dispose(bool disposing)
        {
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    };
    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////
    // MultiSelect
    //////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////

    internal partial class MultiSelectHandler : IDisposable
    {
        /// <summary>
        /// The multiple select object cached by InitializeEvents and read by every method below.
        /// </summary>
        protected IMultipleSelect pMultiSelect;


        /// <summary>
        /// A static pointer shared by every MultiSelectHandler and separate from the same-named
        /// fields of the other handlers.
        /// </summary>
        unsafe protected static CSyrofenComponent* pixdaNixComponent;

        unsafe protected static CMultiSelectBase* psRefClass;

        //////////////////////////////////////////////////////////////////////////////////////////
        // construction / destruction
        //////////////////////////////////////////////////////////////////////////////////////////
        public MultiSelectHandler()
        {
        }

        /// <summary>
        /// Subscribes the same three event types as MultiPickHandler, using the multipleSelect
        /// object that the component holds.
        /// </summary>
        unsafe public void InitializeEvents()
        {
            pMultiSelect = pixdaNixComponent->multipleSelect;

            pMultiSelect.SelectionModeChanged += new
                MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
            pMultiSelect.SelectionEnded += new
                MultiPickSelectionEndedEventHandler(this.HandleSelectionEnded);
            pMultiSelect.InteractionModeChanged += new
                InteractionModeChangedEventHandler(this.HandleInteractionModeChanged);
        }

        /// <summary>
        /// Not marked unsafe, because it never touches the component pointer. It clears only the
        /// cached reference, so the component's multipleSelect field still holds the object, and a
        /// later InitializeEvents will subscribe to it again.
        /// </summary>
        public void UnInitializeEvents()
        {
            pMultiSelect.SelectionModeChanged -= new
                MultiPickSelectionModeChangedEventHandler(this.HandleSelectionModeChanged);
            pMultiSelect.SelectionEnded -= new
                MultiPickSelectionEndedEventHandler(this.HandleSelectionEnded);
            pMultiSelect.InteractionModeChanged -= new
                InteractionModeChangedEventHandler(this.HandleInteractionModeChanged);

            pMultiSelect = null;
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // methods and properties
        //////////////////////////////////////////////////////////////////////////////////////////
        public void HandleInteractionModeChanged(object pSender,
            InteractionModeChangedEventArgs pArgs)
        {
        }

        /// <summary>
        /// Uses the same 0 and 1 encoding as MultiPickHandler: RubberBand reads as 0, and anything
        /// else reads as 1.
        /// </summary>
        public int getInteractionMode()
        {
            return (pMultiSelect.InteractionMode != InteractionMode.
                RubberBand) ? 1 : 0;
        }

        /// <summary>
        /// 0 selects RubberBand and any other value selects Adjustment.
        /// </summary>
        public void putInteractionMode(int mode)
        {
            if (mode == 0)
                pMultiSelect.InteractionMode =
                    InteractionMode.RubberBand;
            else
                pMultiSelect.InteractionMode =
                    InteractionMode.Adjustment;
        }

        public int getSelectionMode()
        {
            return (pMultiSelect.SelectionMode != MultiPickSelectionMode.
                None) ? 1 : 0;
        }

        /// <summary>
        /// 0 selects None and any non-zero value selects AreaSelection.
        /// </summary>
        public void putSelectionMode(int mode)
        {
            if (mode == 0)
                pMultiSelect.SelectionMode =
                    MultiPickSelectionMode.None;
            else
                pMultiSelect.SelectionMode =
                    MultiPickSelectionMode.AreaSelection;
        }

        public void ClearSelection()
        {
            pMultiSelect.ClearSelection();
        }

        public void EndSelection()
        {
            pMultiSelect.EndSelection();
        }

        public void CancelSelection()
        {
            pMultiSelect.CancelSelection();
        }

        /// <summary>
        /// Takes a whole collection at once, unlike MultiPickHandler, which adds one id per call.
        /// The result comes from the select object.
        /// </summary>
        public HmIDCollection AddElements(HmIDCollection e)
        {
            return pMultiSelect.AddElements(e);
        }

        public HmIDCollection RemoveElements(HmIDCollection e)
        {
            return pMultiSelect.RemoveElements(e);
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        // global set functions
        //////////////////////////////////////////////////////////////////////////////////////////
        unsafe public static void SetValueByComponent
            (CSyrofenComponent* value)
        {
            // Replaces the static pointer for every MultiSelectHandler at once.
            pixdaNixComponent = value;
        }

        unsafe public static void SetReferenceByComponent
            (CMultiSelectBase* value)
        {
            psRefClass = value;
        }

        protected void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// As in the other handlers, this only suppresses finalization and leaves any event
        /// subscriptions in place.
        /// </summary>
        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    };
}
