/*
 * Part of a WinForms control that shows an OpenGL device and maps between window, world and
 * physical coordinates. It holds several pieces of state that its methods share: a suspend counter
 * with a pending-redraw flag, the bound project whose drawing events and reference count it
 * manages, and a cached id of the last control that acquired the GL resource context.
 * AcquireResourceContext is called before the device is read, so the GL calls act on this
 * control's context. Background drawing walks a tree of folders and file layers slot by slot,
 * removes layers that fail to draw, and loads image layers into the device.
 */
namespace Syrofen.Drawing.Windows.Forms.Components
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Maps.Domain;
    using Syrofen.Framework.Support.Export.DXFWriter;
    using Syrofen.Support.Support;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    //WAITUSING using Syrofen.Framework.ChangeLog.Forms;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Support.Actions;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Drawing.Control;
    using Syrofen.Drawing.Control.Adapting;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Drawing.Control.Forms;
    using Syrofen.Drawing.Control.Properties;
    using Syrofen.Drawing.Control.Support.Actions;
    using Syrofen.Drawing.Domain;
    using Syrofen.GraphicsLibrary.OpenGL;
    using Syrofen.GraphicsLibrary.Support;
    using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
    using Syrofen.Support.User;
    using Syrofen.Framework.Windows.Forms.Reporting;

    /// <summary>
    /// This is a UserControl which contains all the necessary functionality to
    /// display a IGLDevice.
    /// </summary>
    public partial class GLDrawingControl : SyrofenUserControl, IGLDrawingControl
    {
        #region class functions

        #region implement IGLDrawingControl members

        /// <summary>
        /// Acquires this control's GL context first, so the device's viewport and coordinate system
        /// are read in the right context.
        /// </summary>
        public void WindowToWorld(IDevice device, int winX, int winY, out double worldX, out double worldY)
        {
            AcquireResourceContext();
            if (device.Viewport != null)
            {
                int x;
                int y;
                int width;
                int height;

                device.Viewport.GetViewport(out x, out y, out width, out height);
                // OpenGL window coordinates count rows from the bottom, while WinForms counts them
                // from the top, so the row is flipped: with a height of 600, window row 0 becomes
                // 599 and row 599 becomes 0. The viewport read here is the one of the device that
                // was passed in.
                device.CoordinateSystem.WindowToWorld(winX, height - winY - 1, out worldX, out worldY);
            }
            else
            {
                // Without a viewport there is no height to flip against, so the window row is
                // passed on unchanged.
                device.CoordinateSystem.WindowToWorld(winX, winY, out worldX, out worldY);
            }
        }

        /// <summary>
        /// Adds a new record to the editor model before the dialog opens. The dialog shows and
        /// edits physical coordinates, while the camera and the ZoomCenter overload work in world
        /// coordinates, so the point is converted in both directions.
        /// </summary>
        public void ZoomCenter(ZoomCenterFormModel formModel)
        {
            AcquireResourceContext();
            formModel.ZoomCenterEditorModel.AddNew();
            //Assign value to User interface
            GeometryRectangle curEx = GLDevice.Camera.Extents;
            double x;
            double y;

            // Midpoint of the camera extents: with Left 100, Right 300, Bottom 20 and Top 80, the
            // centre is (200, 50).
            x = curEx.Left + (curEx.Right - curEx.Left)*0.5;
            y = curEx.Bottom + (curEx.Top - curEx.Bottom)*0.5;
            GeometryPoint p = new GeometryPoint(x, y);
            p = this.Drawing.ConvertWorldToPhysicalCoordinate(p);

            ZoomCenterForm zcf = new ZoomCenterForm(formModel, p.X, p.Y, DrawingControlModel.HelpFile);
            // Only OK applies the entered centre and zoom. Any other result leaves the view
            // unchanged.
            if (FormLibrary.ShowDialog(zcf, this, false) == DialogResult.OK)
            {
                ZoomCenterData zoomCenterData = zcf.ZoomCenterData;
                p = this.Drawing.ConvertPhysicalToWorldCoordinate(new GeometryPoint(zoomCenterData.X,
                                                                                    zoomCenterData.Y));
                ZoomCenter(p.X, p.Y, zoomCenterData.Zoom);
            }
            // The form is disposed after either dialog result.
            zcf.Dispose();
        }

        /// <summary>
        /// Only raises the flag. The pan itself is done by other Pan calls while Panning is true.
        /// </summary>
        public void BeginPan()
        {
            Panning = true;
        }

        public void EndPan()
        {
            // The flag is cleared before the closing Pan(0, 0, true) call, so that call runs with
            // Panning already false.
            Panning = false;
            Pan(0, 0, true);
        }

        /// <summary>
        /// Calls nest as a counter. Each SuspendDrawing needs its own ResumeDrawing, so two
        /// suspends need two resumes to bring the count back to its start.
        /// </summary>
        public void SuspendDrawing()
        {
            ++SuspendCount;
        }

        public void ResumeDrawing()
        {
            ResumeDrawing(false);
        }

        /// <summary>
        /// The counter is decremented before the redraw check. A redraw asked for while
        /// BlockDrawing is true stays pending in RedrawWaiting. A later call that finds
        /// BlockDrawing false runs it, even if that call passes false.
        /// </summary>
        public void ResumeDrawing(bool doRedraw)
        {
            --SuspendCount;

            if (doRedraw)
            {
                RedrawWaiting = true;
            }

            if (!BlockDrawing && RedrawWaiting)
            {
                Redraw();
                // The pending flag is cleared only after Redraw returns, so one redraw serves
                // every request made while drawing was blocked.
                RedrawWaiting = false;
            }
        }

        /// <summary>
        /// False without a project, false for the three listed product kinds, and true for every
        /// other product.
        /// </summary>
        public bool SupportsOpenQuickGraph
        {
            get
            {
                if (Project == null)
                    return false;
                return (
                    Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.CoreModelBuilder &&
                    Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.SewerGEMS &&
                    Project.ProjectManager.ApplicationModel.Description.HmiProduct != HmiProduct.WaterGEMS);
            }
        }

        /// <summary>
        /// Does nothing when no project is bound. Otherwise it takes the graphical action factory
        /// from the application model and runs the action that shows the quick-graph docking
        /// manager.
        /// </summary>
        public void OpenQuickGraph()
        {
            if (Project != null)
            {
                Project.ProjectManager.ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetShowDockingManagerAction(FeatureTrackingGUIDs.ViewQuickGraph, DockingManagerType.QuickGraph).Execute();
            }
        }

        /// <summary>
        /// Wraps the element type id and element id in event args and raises them through
        /// OnElementDoubleClicked.
        /// </summary>
        public void NotifyDoubleClick(int aintElementTypeId, int aintElementId)
        {
            ElementDoubleClickedEventArgs e = new ElementDoubleClickedEventArgs(aintElementTypeId, aintElementId);
            OnElementDoubleClicked(e);
        }

        /// <summary>
        /// Clears the virtual map drawing cache and the given virtual map.
        /// </summary>
        public void ResetVirtualMaps(IVirtualMaps virtualMap)
        {
            // The drawing cache is cleared before the map. A null virtualMap throws
            // NullReferenceException only after the cache has already been cleared.
            VirtualMapDrawingCacheManager.Clear();
            virtualMap.Clear();
        }

        #endregion implement IGLDrawingControl members

        #region GL-specific functionality

        /// <summary>
        /// Each GL statistic property follows the same pattern. It gives an empty value when no
        /// device exists, and otherwise acquires this control's context before reading the device
        /// statistics.
        /// </summary>
        public String Vendor
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    return GLDevice.DeviceStatistics.Vendor;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public String Renderer
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    return GLDevice.DeviceStatistics.Renderer;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public String GLVersion
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    // The device is cast to the concrete GLDevice to reach the GL-specific
                    // statistics. Any other IDevice implementation would throw
                    // InvalidCastException here.
                    return ((GLDevice)GLDevice).GLDeviceStatistics.GLVersion;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public String GLUVersion
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    return ((GLDevice)GLDevice).GLDeviceStatistics.GLUVersion;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public String[] GLExtensions
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    return ((GLDevice)GLDevice).GLDeviceStatistics.GLExtensions;
                }
                else
                {
                    // An empty array rather than null, so callers can enumerate the result without
                    // a null check.
                    return new String[0];
                }
            }
        }

        public String[] GLUExtensions
        {
            get
            {
                if (GLDevice != null)
                {
                    AcquireResourceContext();
                    return ((GLDevice)GLDevice).GLDeviceStatistics.GLUExtensions;
                }
                else
                {
                    return new String[0];
                }
            }
        }

        #endregion GL-specific functionality

        #region IDrawingControl Properties

        /// <summary>
        /// The setter detaches from the old drawing, stores the new project, then attaches to the
        /// new drawing. Setting the same project again unsubscribes and resubscribes once and
        /// decrements and increments once, so handlers and counts stay balanced.
        /// </summary>
        public IGraphicalProject GraphicalProject
        {
            get
            {
                return m_project;
            }
            set
            {
                // Handlers come off the old drawing first, so that drawing can no longer raise
                // view-window, aerial-view or offset events into this control.
                if (m_project != null)
                {
                    if (m_project.Drawing != null)
                    {
                        m_project.Drawing.CurrentViewWindowChanged -= HandleCurrentViewWindowChanged;
                        m_project.Drawing.RedrawAerialViewWindowRequested -= HandleRedrawAerialViewWindowRequested;
                        m_project.Drawing.DrawingOffsetChanged -= Drawing_DrawingOffsetChanged;

                        //Assume that if the new value is null, then we are not referencing
                        //the drawing, so it will not be deleted in this Dispose.
                        if (value != null)
                        {
                            m_project.Drawing.DecrementReferenceCount();
                        }
                    }
                }

                m_project = value;

                if (m_project != null)
                {
                    if (m_project.Drawing != null)
                    {
                        // This increment pairs with the decrement done when a later non-null
                        // project replaces this one.
                        this.Drawing.IncrementReferenceCount();
                        // Only a control that does not draw the current-view-window decoration
                        // installs the coordinate transformer and the bitmap, metafile, legend,
                        // options and view-window callbacks on the drawing.
                        if (DrawCurrentViewWindowDecoration == false)
                        {
                            this.Drawing.CoordinateTransformer = NewCoordinateTransformer();

                            this.Drawing.GetBitmapCallback = NewGetBitmapCallback();

                            this.Drawing.GetMetafilesCallback = NewGetMetafilesCallback();

                            this.Drawing.GetMetafileFromBoundsCallback = NewGetMetafileFromBoundsCallback();

                            this.Drawing.GetNewColorCodingLegendDrawingData = this.NewGetNewColorCodingLegendDrawingData();

                            this.Drawing.UpdateDrawingOptionsCallback = NewUpdateDrawingOptionsCallback();

                            this.Drawing.GetCurrentViewWindowCallback = NewGetCurrentViewWindowCallback();

                            this.Drawing.SetCurrentViewWindowCallback = NewSetCurrentViewWindowCallback();
                        }
                        else
                        {
                            //the current view window decoration must be updated
                            //when the current view is used - this is the case when creating a new project
                            //and when opening a project. It in fact is an initialization, as the current
                            //drawing view is not changed.
                            this.Drawing.GetCurrentViewWindow(out var p1, out var p2);
                            // Copies the drawing's current view window into the decoration corners
                            // without changing the view itself.
                            CurrentViewWindowDecorationLowerLeft = p1;
                            CurrentViewWindowDecorationUpperRight = p2;
                        }
                        // Handlers are attached after the callbacks or decoration corners are set
                        // up, so an event from the new drawing finds the control ready.
                        m_project.Drawing.CurrentViewWindowChanged += HandleCurrentViewWindowChanged;
                        m_project.Drawing.RedrawAerialViewWindowRequested += HandleRedrawAerialViewWindowRequested;
                        m_project.Drawing.DrawingOffsetChanged += Drawing_DrawingOffsetChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Both zoom-history properties pass through the internal flags unchanged.
        /// </summary>
        public bool CanZoomPrevious
        {
            get
            {
                return CanZoomPreviousInternal;
            }
        }

        public bool CanZoomNext
        {
            get
            {
                return CanZoomNextInternal;
            }
        }

        public bool BypassSelectionRectangle
        {
            get { return m_bypassSelectionRectangle; }
            set { m_bypassSelectionRectangle = value; }
        }

        public bool IgnoreActiveTopology
        {
            get { return m_ignoreActiveTopology; }
            set { m_ignoreActiveTopology = value; }
        }

        /// <summary>
        /// the drawing control can be in a application wide screen lock mode by
        /// setting this ApplicationLockContext object (it is a marker mechanism,
        /// used to lock the screen for multiple parties that set a marker).
        /// </summary>
        private object ApplicationLockContext { get; set; }

        /// <summary>
        /// Whether or not the screen is in the application wide lock mode.
        /// </summary>
        public bool InLockDownMode { get; private set; }
        #endregion IDrawingControl Properties

        #region IDrawingControl Methods

        internal void ZoomInAndCenterOnCurrentViewWindowDecoration()
        {
            // Midpoint of the decoration rectangle: with lower-left (0, 0) and upper-right (100,
            // 50), the zoom centre is (50, 25).
            double x = ((this.CurrentViewWindowDecorationUpperRight.X - this.CurrentViewWindowDecorationLowerLeft.X) * 0.50d) + this.CurrentViewWindowDecorationLowerLeft.X;
            double y = ((this.CurrentViewWindowDecorationUpperRight.Y - this.CurrentViewWindowDecorationLowerLeft.Y) * 0.50d) + this.CurrentViewWindowDecorationLowerLeft.Y;
            ZoomInAndCenterOn(x, y);
        }

        internal void ZoomOutAndCenterOnCurrentViewWindowDecoration()
        {
            // Same midpoint as the zoom-in variant. Only the zoom direction differs.
            double x = ((this.CurrentViewWindowDecorationUpperRight.X - this.CurrentViewWindowDecorationLowerLeft.X) * 0.50d) + this.CurrentViewWindowDecorationLowerLeft.X;
            double y = ((this.CurrentViewWindowDecorationUpperRight.Y - this.CurrentViewWindowDecorationLowerLeft.Y) * 0.50d) + this.CurrentViewWindowDecorationLowerLeft.Y;
            ZoomOutAndCenterOn(x, y);
        }

        #endregion IDrawingControl Methods

        #region DrawingControl protected data members and functions

        protected int DrawingControlID
        {
            get
            {
                return m_drawingControlId;
            }
        }

        protected int LastResourceContextID
        {
            get
            {
                return m_lastResourceContextId;
            }
            set
            {
                m_lastResourceContextId = value;
            }
        }

        /// <summary>
        /// Skips the device call when the cached id already equals this control's id, which saves
        /// repeated context switches.
        /// </summary>
        protected void AcquireResourceContext()
        {
            if (DrawingControlID == LastResourceContextID)
            {
                return;
            }

            // If GLDevice is null (the control has been closed) do not try and change the context.
            if (GLDevice == null)
            {
                return;
            }

            GLDevice.AcquireResourceContext();
            // The id is recorded only after the device call returns. If acquiring throws, the next
            // call tries again instead of wrongly skipping.
            LastResourceContextID = DrawingControlID;
        }

        /// <summary>
        /// Hands out the current value, then advances it. If the field holds 5, the caller gets 5
        /// and the field becomes 6.
        /// </summary>
        protected int GetNextDrawingControlID()
        {
            int nextDrawingControlId = m_nextDrawingControlId;
            ++m_nextDrawingControlId;
            return nextDrawingControlId;
        }

        /// <summary>
        /// Draws the virtual map first, then walks background slots 0..n-1 of the root folder at
        /// position 0 of the folder manager. A slot is filled by the top-level folder with that
        /// Index, or else by the first file layer with ParentID -1 and that Index.
        /// </summary>
        protected void DrawBackgroundLayers(IDevice device, IFontInfo fontInfo)
        {
            if (this.Drawing == null)
            {
                return;
            }

            // Resets the background extents before anything is drawn.
            this.Drawing.BackgroundExtents = GeometryRectangle.Empty;

            BackgroundLayerFolderDefinitionManager backgroundFolderManager = this.GraphicalProject.BackgroundLayerFolderManager;
            BackgroundLayerDefinitionManager backgroundManager = GraphicalProject.BackgroundLayerManager;
            IBackgroundLayerBingMapsDefinitionData bingMapDefinition = GetBackgroundLayerBingMapsDefinitionData();
            // If either manager or the map definition is missing, nothing is drawn, including the
            // virtual map.
            if (backgroundManager == null ||
                backgroundFolderManager == null ||
                bingMapDefinition == null)
            {
                return;
            }

            DrawVirtualMap(device);

            if (backgroundFolderManager.Count == 0)
            {
                return;
            }

            // Element 0 of the folder manager acts as the root. Its ElementCount is the number of
            // top-level slots, and folders at positions 1 and above are real folders.
            int numberOfStoredBackgroundLayers = backgroundFolderManager.ElementAt(0).ElementCount;
            if (numberOfStoredBackgroundLayers == 0)
            {
                return;
            }

            // Example: a root ElementCount of 3 and one folder with ParentID -1 and Index 1 fill
            // slot 1 through that folder, while slots 0 and 2 are filled by top-level file layers.
            for (int i = 0; i < numberOfStoredBackgroundLayers; i++)
            {
                bool backgroundBasedOnFoldersOnly = false;
                if (backgroundFolderManager.Count > 1)
                {
                    for (int j = 1; j < backgroundFolderManager.Count; j++)
                    {
                        BackgroundLayerFolderData parentFolderElement = backgroundFolderManager.ElementAt(j);
                        // ParentID -1 marks a top-level folder. The first folder found for the
                        // slot wins, and the break skips any others with the same Index.
                        if (parentFolderElement.ParentID == -1 && parentFolderElement.Index == i)
                        {
                            this.DrawbackgroundLayersInThisFolder(
                                parentFolderElement,
                                backgroundFolderManager,
                                backgroundManager,
                                device,
                                fontInfo);
                            backgroundBasedOnFoldersOnly = true;
                            break;
                        }
                    }
                }
                if (backgroundBasedOnFoldersOnly == false)
                {
                    Int32Collection backgroundLayersMarkedForDeletion = new Int32Collection();
                    for (int j = 0; j < backgroundManager.Count; j++)
                    {
                        IBackgroundLayerDefinitionData backgroundDefinition = backgroundManager.ElementAt(j);
                        // Only file layer definitions can fill a slot here. Definitions of other
                        // kinds are passed over.
                        if (backgroundDefinition is IBackgroundLayerFileDefinitionData)
                        {
                            IBackgroundLayerFileDefinitionData layerDefinition = (IBackgroundLayerFileDefinitionData)backgroundDefinition;

                            if (layerDefinition.ParentID == -1 && layerDefinition.Index == i)
                            {
                                if (!this.DrawBackgroundLayers((BackgroundLayerFileDefinitionData)layerDefinition,
                                    device,
                                    fontInfo))
                                {
                                    // A layer that cannot be drawn (e.g. missing file) is removed.
                                    backgroundLayersMarkedForDeletion.Add(j);
                                }
                                // Only the first matching layer is drawn for a slot, so the list
                                // holds at most one position.
                                break;
                            }
                        }
                    }

                    if (backgroundLayersMarkedForDeletion.Count > 0)
                    {
                        // Deletes from the highest position down, so earlier positions in the
                        // manager stay valid while later ones are removed.
                        for (int j = backgroundLayersMarkedForDeletion.Count - 1; j >= 0; --j)
                        {
                            backgroundManager.Delete(backgroundLayersMarkedForDeletion[j]);
                        }
                        // Raised once for each slot that lost a layer, after its deletions are
                        // done.
                        OnBackgroundsModified();
                    }
                }
            }
        }

        /// <summary>
        /// Same slot scheme as the root loop, one folder level down. A child matches when its
        /// ParentID equals this folder's FolderID and its Index equals the slot. Nested folders
        /// recurse to any depth, and a subfolder takes a slot before any file layer does.
        /// </summary>
        private void DrawbackgroundLayersInThisFolder(BackgroundLayerFolderData parentFolderElement,
            BackgroundLayerFolderDefinitionManager backgroundFolderManager, BackgroundLayerDefinitionManager backgroundManager,
            IDevice device, IFontInfo fontInfo)
        {
            for (int childIndex = 0; childIndex < parentFolderElement.ElementCount; childIndex++)
            {
                bool backgroundBasedOnFoldersOnly = false;
                if (backgroundFolderManager.Count > 1)
                {
                    for (int folderIndex = 1; folderIndex < backgroundFolderManager.Count; folderIndex++)
                    {
                        BackgroundLayerFolderData childFolderElement = backgroundFolderManager.ElementAt(folderIndex);
                        // Position 0 is skipped because it holds the root, not a folder that can
                        // have a parent.
                        if (childFolderElement.ParentID == parentFolderElement.FolderID && childFolderElement.Index == childIndex)
                        {
                            this.DrawbackgroundLayersInThisFolder(
                                childFolderElement,
                                backgroundFolderManager,
                                backgroundManager,
                                device,
                                fontInfo);
                            backgroundBasedOnFoldersOnly = true;
                            break;
                        }
                    }
                }
                if (backgroundBasedOnFoldersOnly == false)
                {
                    Int32Collection backgroundLayersMarkedForDeletion = new Int32Collection();
                    for (int j = 0; j < backgroundManager.Count; j++)
                    {
                        // Only definitions of the file type are considered here, as in the root
                        // loop.
                        BackgroundLayerFileDefinitionData layerDefinition =
                            backgroundManager.ElementAt(j) as BackgroundLayerFileDefinitionData;
                        if (layerDefinition != null && layerDefinition.ParentID == parentFolderElement.FolderID && layerDefinition.Index == childIndex)
                        {
                            if (!this.DrawBackgroundLayers(layerDefinition,
                                device,
                                fontInfo))
                            {
                                // A layer that cannot be drawn (e.g. missing file) is removed.
                                backgroundLayersMarkedForDeletion.Add(j);
                            }
                            break;
                        }
                    }
                    // Removes any undrawable layer from the manager before the next slot is
                    // searched, and signals the change once.
                    if (backgroundLayersMarkedForDeletion.Count > 0)
                    {
                        for (int j = backgroundLayersMarkedForDeletion.Count - 1; j >= 0; --j)
                        {
                            backgroundManager.Delete(backgroundLayersMarkedForDeletion[j]);
                        }
                        OnBackgroundsModified();
                    }
                }
            }
        }



        /// <summary>
        /// The return value tells the caller whether to keep the layer: false marks it for
        /// deletion.
        /// </summary>
        protected bool DrawBackgroundLayers(
            BackgroundLayerFileDefinitionData backgroundLayer,
            IDevice device,
            IFontInfo fontInfo)
        {
            // A layer that is not loaded has nothing to draw. It counts as success, so it is not
            // deleted.
            if (!backgroundLayer.BackgroundLoaded)
            {
                return true;
            }
            BackgroundLayerType backgroundLayerType = backgroundLayer.BackgroundLayerType;
            if (backgroundLayerType == BackgroundLayerType.Image)
            {
                // Image layers take the raster path. Every other layer type goes to the vector
                // path along with its type.
                return DrawImageBackgroundLayers(backgroundLayer, device);
            }
            else
            {
                return DrawVectorBackgroundLayers(backgroundLayer, backgroundLayerType, device, fontInfo);
            }
        }


        /// <summary>
        /// Works only when the visible state changed and UpdateBackgroundLayers is true. Otherwise
        /// it returns true and leaves the device untouched.
        /// </summary>
        protected bool LoadImageBackgroundLayer(BackgroundLayerFileDefinitionData backgroundLayer, IDevice device)
        {
            bool retVal = true;
            if (backgroundLayer.IsVisibleStateModified && UpdateBackgroundLayers == true)
            {
                // The earlier device drawing for this layer is removed before a new one is made
                // from the bitmap.
                DeleteBackgroundLayerFileDefinitionData(backgroundLayer, device);

                // Transparency and the split magnification and minification filters are captured
                // now. They are applied only after the new image exists.
                double transparency = backgroundLayer.Transparency;
                ImageFilter imageFilter = backgroundLayer.ImageFilter;
                Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap bitmap = backgroundLayer.Image;
                GraphicsLibrary.Support.MagnificationFilter magnificationFilter;
                MinificationFilter minificationFilter;
                SplitImageFilter(imageFilter, out magnificationFilter, out minificationFilter);

                if (bitmap == null)
                {
                    // A missing bitmap fails the load and returns before the modified flag is
                    // cleared, so the flag stays set.
                    return false;
                }

                IList imagePointMapManager = backgroundLayer.BackgroundLayerImageManager.Elements();
                int numberOfMapPoints = imagePointMapManager.Count;
                GeometryPoint[] worldPoints = new GeometryPoint[numberOfMapPoints];
                GeometryPoint[] localImagePoints = new GeometryPoint[numberOfMapPoints];
                // Builds matching control-point pairs by index: element i of localImagePoints is
                // the image position that maps to element i of worldPoints.
                for (int i = 0; i < numberOfMapPoints; ++i)
                {
                    ImagePointMap imagePointMap = (ImagePointMap)imagePointMapManager[i];
                    worldPoints[i] = new GeometryPoint(imagePointMap.WorldX, imagePointMap.WorldY);
                    localImagePoints[i] = new GeometryPoint(imagePointMap.ImageX, imagePointMap.ImageY);
                }
                // The stored map points are in physical coordinates, and the raster helper needs
                // world coordinates.
                worldPoints = this.Drawing.ConvertPhysicalToWorldCoordinates(worldPoints);

                //Convert origin from physical coordinate to world coordinate.
                //Drawing origin is physical coordinate, but we need world coordinate for further processing
                GeometryRectangle rect = backgroundLayer.Extents;
                GeometryPoint point = this.Drawing.ConvertPhysicalToWorldCoordinate(new GeometryPoint(rect.X, rect.Y));
                rect.X = point.X;
                rect.Y = point.Y;
                // The adjusted rectangle is written back through the Extents property, so later
                // readers see the origin in world coordinates.
                backgroundLayer.Extents = rect;

                // The compression and raster-mode hints are set before the image is generated, so
                // the new drawing uses them.
                if (device.AdvancedRasterFileDrawingHelper != null)
                {
                    device.AdvancedRasterFileDrawingHelper.UseCompressionHint = backgroundLayer.UseImageCompression;
                    device.AdvancedRasterFileDrawingHelper.UseOptimalRasterMode = backgroundLayer.UseOptimalRasterMode;
                }

                try
                {
                    backgroundLayer.ImageID = device.RasterFileDrawingHelper.GenerateDrawingFromBitmap(bitmap,
                        localImagePoints, worldPoints);
                }
                catch (OutOfMemoryException ex)
                {
                    // When memory runs out and HandleBackgroundLayerException is true, a visible
                    // layer is hidden, the user is warned, and the load returns false. A layer
                    // that is already hidden returns true, so it is kept and no second warning
                    // appears.
                    if (HandleBackgroundLayerException)
                    {
                        if (backgroundLayer.Visible)
                        {
                            backgroundLayer.Visible = false;
                            MessageBoxLibrary.ShowWarning(this, TextManager.Current["notEnoughMemoryForImageBackground"],
                                DrawingControlModel.ApplicationDescription.Label);
                            retVal = false;
                        }
                        else
                        {
                            retVal = true;
                        }
                    }
                    else
                    {
                        retVal = false;
                        // When HandleBackgroundLayerException is false, the exception leaves the
                        // method and the modified flag stays set.
                        throw ex;
                    }
                }
                finally
                {
                    // The source bitmap is released on every path, including success, the handled
                    // failure and the rethrow.
                    backgroundLayer.DeleteBitmap();

                }

                if (retVal)
                {
                    // Filters and transparency are applied only when generation succeeded and the
                    // device offers the advanced raster helper.
                    if (device.AdvancedRasterFileDrawingHelper != null)
                    {
                        device.AdvancedRasterFileDrawingHelper.UpdateImageFilters(backgroundLayer.ImageID,
                        magnificationFilter, minificationFilter);
                        device.AdvancedRasterFileDrawingHelper.UpdateImageTransparency(backgroundLayer.ImageID,
                            transparency);
                    }
                }
                // The flag is cleared once an attempt has completed, so the image is not rebuilt
                // until the visible state changes again.
                backgroundLayer.IsVisibleStateModified = false;
            }

            return retVal;
        }

        #endregion DrawingControl protected data members and functions
        #endregion class functions
    }
}
