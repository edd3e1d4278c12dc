/*
 * Six COM-visible classes for ArcMap views: five commands derived from ParentCommandBase and one
 * dockable window. ApplyIdahoRendererCommand toggles an ActiveTopologyRenderer on layer 0 of each
 * domain feature class. It flips the static RendererInstalled and MarkInactive flags on
 * ActiveTopologyRendererBase, and its Checked property reads MarkInactive back.
 * CustomerTableCommand runs a graphical action, ContoursCommand and CustomizationsCommand show
 * docking windows through the DockingWindowManager singleton, and AutoRefreshCommand only sets a
 * caption. AnimationDockWin registers as an ArcMap dockable window and supplies the AnimationForm
 * held by DockingWindowManager as its child window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Support.Actions;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The toggle state lives in static fields of ActiveTopologyRendererBase rather than in this
    /// object, so every instance of the command shares it.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00BC209A-DD32-431c-A824-342FA5F61ACF")]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.ApplyIdahoRendererCommand" )]
    public class ApplyIdahoRendererCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {

        #region Constructors ............................................................
        public ApplyIdahoRendererCommand()
            : base()
        {
            // No bitmap is set, so the command shows only its caption.
            this.SetCaptionKey( "ViewApplyIdahoRenderer" );
            this.RequiresProject = true;
        }
        #endregion

        #region Overrides ................................................................
        /// <summary>
        /// Returns whether the command should be checked or not in application controller.
        /// </summary>
        public override bool Checked
        {
            get
            {
                // Checked mirrors MarkInactive, which OnClick flips on every click, so the check
                // mark follows the toggle.
                return ActiveTopologyRendererBase.MarkInactive;
            }
        }
        
        public override void OnClick()
        {
            IApplicationManager appMan     = ApplicationManagerBase.GetInstance();
            IArcGISProjectGeodatabase apcfg = appMan.CurrentProject.ArcGISProjectGeodatabase;

            // The feature tracking mark is recorded on every click, whether the renderer is being
            // installed or removed.
            appMan.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark( FeatureTrackingGUIDs.ViewProjectRendering );

            // The domain ids drive both loops. With an empty array no layer changes, but both
            // flags still flip.
            int[] domainIds = apcfg.GetDomainIds();

            // RendererInstalled picks the direction: false installs and true uninstalls. Each
            // branch sets the flag to the opposite value at its end.
            if ( !ActiveTopologyRendererBase.RendererInstalled )
            {
                // Apply Renderer
                for ( int ii = 0; ii < domainIds.Length; ii++ )
                {   
                    IArcGISFeatureClass aFC = apcfg.get_FeatureClass( domainIds[ii] );
                    // Only layer 0 of each feature class is touched; a class whose layer 0 is null
                    // is skipped.
                    IArcGISLayer         agl = aFC.GetLayer( 0 );
                    if ( agl == null )
                        continue;
                    
                    // The cast to IGeoFeatureLayer reaches the layer's current renderer, which is
                    // handed to the new ActiveTopologyRenderer. A layer that does not implement
                    // IGeoFeatureLayer throws InvalidCastException.
                    ESRI.ArcGIS.Carto.IGeoFeatureLayer geoFeatureLayer = (ESRI.ArcGIS.Carto.IGeoFeatureLayer)agl.Layer;
                    ActiveTopologyRenderer renderer = new ActiveTopologyRenderer( geoFeatureLayer.Renderer );
                    agl.SetRenderer( renderer );

                }
                ActiveTopologyRendererBase.RendererInstalled = true;
            }
            else
            {
                // Uninstall renderer
                for ( int ii = 0; ii < domainIds.Length; ii++ )
                {
                    IArcGISFeatureClass aFC = apcfg.get_FeatureClass( domainIds[ii] );
                    IArcGISLayer         agl = aFC.GetLayer( 0 );
                    if ( agl == null )
                        continue;

                    // RestoreRenderer is called on the same layer 0 of each domain class that the
                    // install branch changed.
                    agl.RestoreRenderer();
                }
                // If both flags start false, the first click installs the renderer and sets both
                // flags to true, and the second click restores the layers and sets both back to
                // false.
                ActiveTopologyRendererBase.RendererInstalled = false;
            }

            // Toggle MarkInactive
            ActiveTopologyRendererBase.MarkInactive = !ActiveTopologyRendererBase.MarkInactive;

            // Refresh map
            if ( !appMan.BlockActiveViewRefreshOnRendererStateChange )
            {
                // The refresh is skipped while the application manager blocks active-view refresh
                // on renderer state changes. m_pMxApplication comes from the base class.
                ArcGISUtil.RefreshActiveView( m_pMxApplication );
            }
        }
        #endregion
    }

    /// <summary>
    /// Sets only a caption. Without an OnClick override, a click runs only what ParentCommandBase
    /// defines.
    /// </summary>
    [System.Runtime.InteropServices.Guid("218A5FC1-D95C-4c6b-89EE-803F26938BB0")]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.AutoRefreshCommand" )]
    public class AutoRefreshCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        public AutoRefreshCommand() : base()
        {
            this.SetCaptionKey( "ViewAutoRefresh" );
        }
    }

    [System.Runtime.InteropServices.Guid("3851876E-0FC4-4623-8853-769925AB5AF4")]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.CustomerTableCommand" )]
    public class CustomerTableCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors ............................................................

        public CustomerTableCommand()
            :
            base()
        {
            this.SetBitmap("customerexternaldatatable");
            this.SetCaptionKey("ViewCustomerTable");
            // Like SynchronizeDrawingCommand, this command sets a feature tracking GUID at
            // construction.
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.CustomerTable);
            this.RequiresProject = true;
        }
        #endregion

        #region Overrides ....................................................................
        /// <summary>
        /// The action comes from the application model's GraphicalActionFactory and is executed as
        /// soon as it is built.
        /// </summary>
        public override void OnClick()
        {
            // A new SyrofenArcGisHelper is passed each time the customer table action is built.
            ApplicationManagerBase.GetInstance().ApplicationModel.GetActionFactory<GraphicalActionFactory>()
                .GetCustomerTableAction( new SyrofenArcGisHelper() ).Execute();
        }	
        #endregion
    }

    /// <summary>
    /// Passes FeatureTrackingGUIDs.ViewContours and DockingManagerType.Contour to
    /// DockingWindowManager to show a docking window.
    /// </summary>
    [System.Runtime.InteropServices.Guid( "E8635D52-0FBF-4a7d-A15A-056957C7FBB8" )]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.ContoursCommand" )]
    public class ContoursCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        public ContoursCommand()
            : base()
        {
            this.SetBitmap( "contours" );
            this.SetCaptionKey( "ViewContours" );
        }

        public override void OnClick()
        {
            // The base OnClick runs first. If DockingWindowManager.GetInstance returns null, no
            // window is shown.
            base.OnClick();

            DockingWindowManager dwm = DockingWindowManager.GetInstance();

            if ( dwm != null )
            {
                dwm.ShowDockingWindow( FeatureTrackingGUIDs.ViewContours, DockingManagerType.Contour );
            }
        }

    }

    /// <summary>
    /// Follows the same pattern as ContoursCommand, using the property grid customizations GUID and
    /// the ToolTipCustomization docking type.
    /// </summary>
    [System.Runtime.InteropServices.Guid("8C899649-62B2-4315-80DB-5A3A89EA7C00")]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.CustomizationsCommand" )]
    public class CustomizationsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        public CustomizationsCommand() : base()
        {
            this.SetBitmap( "customizations" );
            this.SetCaptionKey( "ViewCustomizations" );
        }

        public override void OnClick()
        {
            base.OnClick();

            DockingWindowManager dwm = DockingWindowManager.GetInstance();

            if ( dwm != null )
            {
                dwm.ShowDockingWindow( FeatureTrackingGUIDs.ViewPropertyGridCustomizations, DockingManagerType.ToolTipCustomization );
            }
        }
    }

    /// <summary>
    /// A Windows Form that ArcMap hosts through IDockableWindowDef. It shows no content of its own
    /// and instead hands ArcMap the handle of the AnimationForm taken from DockingWindowManager.
    /// </summary>
    [System.Runtime.InteropServices.Guid("4D596ABA-58E4-4884-827E-76B329EAFCD3")]
    [System.Runtime.InteropServices.ComVisible( true )]
    [System.Runtime.InteropServices.ProgId( "Syrofen.Idaho.ArcGIS.UI.AnimationDockWin" )]
    public class AnimationDockWin : Form, IDockableWindowDef
    {
        /// <summary>
        /// Assigned in OnCreate and null before then, so OnCreate must run before ChildHWND is
        /// read.
        /// </summary>
        private AnimationForm m_animationForm;

        public AnimationDockWin()
        {

        }

        #region Register and unregister docking window in ArcMap control
        
        /// <summary>
        /// Runs during COM registration and adds the class to the ArcMap dockable window component
        /// category.
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction]
        public static void Register( string regKey )
        {
            ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Register( regKey );
        }

        [System.Runtime.InteropServices.ComUnregisterFunction]
        public static void Unregister( string regKey )
        {
            // Runs during COM unregistration and removes the class from that same category.
            ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Unregister( regKey );
        }

        #endregion

        #region IDockableWindowDef Members
        /// <summary>
        /// The dockable window caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // Caption and Name return the same fixed literal rather than text looked up
                // through TextManager.
                return "WaterGEMS Results Navigator";
            }
        }

        /// <summary>
        /// Optional object that can be used to provide information specific to a docking window.
        /// </summary>
        public object UserData
        {
            get 
            {
                // No user data is offered to ArcMap.
                return null;
            }
        }

        /// <summary>
        /// The dockable window name.
        /// </summary>
        string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
        {
            get
            {
                return "WaterGEMS Results Navigator";
            }
        }

        /// <summary>
        /// The handle of a dockable window.
        /// </summary>
        public int ChildHWND
        {
            get 
            {
                // Reading Handle creates the form's window handle if it does not exist yet, and
                // the value is then narrowed to an int.
                return m_animationForm.Handle.ToInt32();
            }
        }

        /// <summary>
        /// The method that is called by the system when the user opens the dockable 
        /// window or restores it from a saved state.
        /// </summary>
        /// <param name="hook"></param>
        public void OnCreate( object hook )
        {
			// The form is shared with DockingWindowManager rather than created here, and the hook
			// argument is not used.
			m_animationForm = DockingWindowManager.GetInstance().AnimationForm;
        }

        /// <summary>
        /// The method that is called by the system when the dockable window is closed. 
        /// </summary>
        public void OnDestroy()
        {
            // Do nothing.
        }

        #endregion
    }
}
