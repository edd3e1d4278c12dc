using System;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
                                        
namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The class and ProgId names are used as spelled here; menus and tools refer to them by this
    /// exact string.
    /// </summary>
    [Guid("7D259B7D-AB72-4562-8604-987EC484B4FF")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.RetangularBoundSelectionToolCommand")]
    [ComVisible(true)]
    public class RetangularBoundSelectionToolCommand : PickToolBase 
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public RetangularBoundSelectionToolCommand()
		{
		}

        /// <summary>
        /// Called when the command creates.
        /// </summary>
        /// <param name="hook">The object.</param>
        public override void OnCreate(object hook) 
        {
            base.OnCreate(hook);
            // The cursor handle is cached once at creation, so get_Cursor can return it on every
            // mouse move without another lookup.
            m_cursorHandle = m_pCursorFactory.ProfileAddCursor.Handle.ToInt32();		
        }

        /// <summary>
        /// Retrieves the cursor to be displayed for this tool
        /// </summary>
        public virtual Int32 get_Cursor() 
        {
            // Returns the cached handle; it stays zero until OnCreate has run.
            return m_cursorHandle;
        }
       
        protected override string AddNodeProgId
        {
            // This tool has no add or remove modes, so the property throws; code must not ask this
            // tool for it.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Called when the mouse down.
        /// </summary>
        /// <param name="button">The mouse button.</param>
        /// <param name="shift">The shift key.</param>
        /// <param name="x">The x coordinate of the mouse down.</param>
        /// <param name="y">The y coordinate of the mouse down.</param>
        public override void OnMouseDown(int button, int shift, int x, int y)
		{
            // Clearing the feedback first means a new rectangle starts each time and none from an
            // earlier drag carries over.
            m_pSelFeedback = null;
            
            OnMouseDownMultiSelect(button, shift, x, y);            		
		}

        /// <summary>
        /// Called when the mouse up.
        /// </summary>
        /// <param name="button">The mouse button.</param>
        /// <param name="shift">The shift key.</param>
        /// <param name="x">The x coordinate of the mouse up.</param>
        /// <param name="y">The y coordinate of the mouse up.</param>
        public override void OnMouseUp(int button, int shift, int x, int y)
		{
            IApplicationManager hmApp = ApplicationManagerBase.GetInstance();
            ArcGISFeatureManager layoutCont = (ArcGISFeatureManager)hmApp.LayoutController.FeatureManager;
            
            // The view is refreshed before and after selecting so the previous selection's
            // highlight is cleared.
            IActiveView pActiveView = hmApp.FocusMap as IActiveView;
            IArcGISProject current = hmApp.CurrentProject;

            pActiveView.PartialRefresh( esriViewDrawPhase.esriViewGeoSelection, null, null );
                        

            // The cast assumes the current picker is a rectangular bound picker.
            ArcGISRectangularBoundSelect recSelect = (ArcGISRectangularBoundSelect)layoutCont.CurrentPicker;

            // A mouse-up with no matching mouse-down, such as a drag begun outside the map, is
            // ignored.
            if (true == m_bIsMouseDown)
            {   
                IMap pMap = (IMap)hmApp.FocusMap;
                ISelectionEnvironment pSelectionEnvironment = new SelectionEnvironmentClass();
                pSelectionEnvironment.CombinationMethod = esriSelectionResultEnum.esriSelectionResultNew;

                // With a rectangle drawn, its corners go to the report view; with no rectangle,
                // the click selects at the point instead.
                if (null != m_pSelFeedback)
                {
                    IEnvelope env = m_pSelFeedback.Stop();

                    // In SI projects the map works in meters, so each corner is passed through a
                    // feet and meters unit conversion.
                    double x1 = current.IsSI ? Syrofen.Support.Units.Unit.Feet.ConvertFrom(env.LowerLeft.X, Syrofen.Support.Units.Unit.Meters) : env.LowerLeft.X;
                    double y1 = current.IsSI ? Syrofen.Support.Units.Unit.Feet.ConvertFrom(env.LowerLeft.Y, Syrofen.Support.Units.Unit.Meters) : env.LowerLeft.Y;
                    double x2 = current.IsSI ? Syrofen.Support.Units.Unit.Feet.ConvertFrom(env.UpperRight.X, Syrofen.Support.Units.Unit.Meters) : env.UpperRight.X;
                    double y2 = current.IsSI ? Syrofen.Support.Units.Unit.Feet.ConvertFrom(env.UpperRight.Y, Syrofen.Support.Units.Unit.Meters) : env.UpperRight.Y;

                    recSelect.ReportViewSelect.AddGroupBoxPoints(x1, y1, x2, y2);

                    // The mouse-down flag is reset before the completion event, so a handler that
                    // reacts to it sees the drag as finished.
                    m_bIsMouseDown = false;
                    recSelect.ReportViewSelect.OnSelectionCompleted();
                    
                }
                else
                {
                    // New selection, as set above; this replaces the old selection instead of
                    // adding to it.
                    pMap.SelectByShape(m_pPoint, pSelectionEnvironment, false);
                }      
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);                            
            }
            // The point and feedback are cleared on every mouse-up so the next drag starts fresh.
            m_pPoint = null;
            m_pSelFeedback = null;
        }
    }
}
