/*
 * Sends the network elements behind the map's current feature selection to a graph. The Enabled
 * property reads the current project through the application manager singleton. It allows the
 * command only while that project's graph element manager holds at least one entry. OnClick
 * collects four inputs: the application model, the domain data set, the parent form UI model and
 * the project geodatabase. It then maps each selected feature to an element id and element type
 * id, and passes that table to the UI model as an AddToGraph command.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.Idaho.Application;
using System.Collections;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("2E1A8A03-656F-4fb8-8046-A13D0F07A483")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AddToGraphCommand")]
    [ComVisible(true)]
    public class AddToGraphCommand : ParentCommandBase
    {
        #region Constructors

        public AddToGraphCommand() : base()
        {
            base.SetCaptionKey("mldAddToGraphMenuItem");
            m_bEnabled = true;
        }

        #endregion //Constructors

        #region Public Properties

        public override bool Public
        {
            get { return false; }
        }
        /// <summary>
        /// Each link is checked in turn: manager, model, current project, then project type. Any
        /// missing link, or a project that is not a GraphicalDomainProjectBase, leaves the command
        /// disabled. Example: a graph element manager with 2 entries gives Count &gt; 0 and enables
        /// it; one with 0 entries does not.
        /// </summary>
        public override bool Enabled
        {
            get 
            {
                IApplicationManager appMgr = ApplicationManagerBase.GetInstance();
                if (appMgr != null)
                {
                    IDomainApplicationModel appModel 
                        = appMgr.ApplicationModel;
                    if (appModel != null && appMgr.CurrentProject != null)
                    {
                        GraphicalDomainProjectBase prj =
                            appMgr.CurrentProject.Project as GraphicalDomainProjectBase;
                        if ( prj != null && prj.GraphElementManager != null )
                            return prj.GraphElementManager.Count > 0;
                    }
                }
                return false;

            }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// The four inputs are read only when there is an application manager with both a current
        /// project and a parent form surrogate. If any input is still null after that, the click
        /// does nothing.
        /// </summary>
        public override void OnClick()
        {
            //get the current selection set
            IApplication pApp = (IApplication)m_pMxApplication;
            IMxDocument pDoc = (IMxDocument)pApp.Document;
            IMap pMap = pDoc.FocusMap;

            IApplicationManager appMgr = null;
            IDomainApplicationModel appModel = null;
            IDomainDataSet dmProjectData = null;
            WaterGEMSParentFormUIModel uiModel = null;
            IArcGISProjectGeodatabase gdb = null;

            appMgr = ApplicationManagerBase.GetInstance();

            if (appMgr != null && appMgr.CurrentProject != null &&
                appMgr.ParentFormSurrogate != null)
            {
                appModel = appMgr.ApplicationModel;
                IDomainProject dmProject = appMgr.CurrentProject.Project;
                if (dmProject != null)
                    dmProjectData = dmProject.DomainDataSet;
                uiModel = appMgr.ParentFormSurrogate.ParentFormUIModel
                            as WaterGEMSParentFormUIModel;
                gdb = appMgr.CurrentProject.ArcGISProjectGeodatabase;
            }

            // All four must be present, and the UI model must be a WaterGEMSParentFormUIModel;
            // otherwise the selection is never read.
            if (appModel != null && dmProjectData != null && uiModel != null && gdb != null)
            {
                IEnumFeature pEnumFeature = (IEnumFeature)pMap.FeatureSelection;
                // The selection count is only the starting capacity. The table can end up smaller
                // when features are skipped or share an element.
                Hashtable pElements = new Hashtable(pMap.SelectionCount);
                IFeature pFeature = pEnumFeature.Next();
                while (pFeature != null)
                {
                    IArcGISFeature pGem = gdb.FindFeature(pFeature);
                    // Features whose geodatabase lookup gives an element id of -1 or below are
                    // left out of the table.
                    if (pGem.ElementId > -1)
                    {
                        // Two selected features mapping to the same element keep a single
                        // entry in the table.
                        pElements[pGem.ElementId] = pGem.ElementTypeId;
                    }
                    pFeature = pEnumFeature.Next();
                }
                // The table is sent even when it is empty, together with the localized text stored
                // under noElementSelectedInCurrentProject.
                MessageGraphRequestedEventArgs e = new MessageGraphRequestedEventArgs(
                        pElements, TextManager.Current["noElementSelectedInCurrentProject"]);
                uiModel.ExecuteCommand(CommandType.AddToGraph, e);

            }
        }
        #endregion //Public Methods
    }
}
