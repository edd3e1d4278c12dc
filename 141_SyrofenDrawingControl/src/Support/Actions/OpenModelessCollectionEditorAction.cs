/*
 * Shows a modeless collection editor for one field through ModelessCollectionFormRegistry, using
 * the field name as the key. The registry receives a delegate that builds the form rather than a
 * finished form. The form's model in turn gets a delegate that picks the editor model each time it
 * is called: the property grid's current editor when that editor handles one of the allowed
 * element types, otherwise the model stored at construction.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Syrofen.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
//WAITUSING using Syrofen.Framework.ChangeLog.Forms.Support.Actions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Analysis;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support.Actions.Drawing;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Control.Support.Actions.Graphing;
using Syrofen.Drawing.Control.Support.Actions.Reports;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain.DataExchange;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Support;
//WAITUSING using Syrofen.Domain.DataExchange.IModel.Forms;
//WAITUSING using Syrofen.Domain.DataExchange.DesignSync;
using Syrofen.Drawing.Control.Support.Actions.Tools;
using Syrofen.Drawing.Control.Support.Actions.Tools.GIS;
using Syrofen.Framework;
//WAITUSING using Syrofen.Framework.ChangeLog;
//WAITUSING using Syrofen.Framework.ChangeLog.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Maps;
using Syrofen.Maps.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
//WAITUSING using Syrofen.ModelBuilder;
//WAITUSING using Syrofen.ModelBuilder.Forms;
using Syrofen.RSS;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public class OpenModelessCollectionEditorAction : ActionBase<bool, IQueryGraphicalApplicationState> 
    {
        #region Private

        private String FieldName { get; set; }
        private IDomainElementEditorModel EditorModel { get; set; }
        private HmIDCollection ElementTypeIDs { get; set; }
        private PropertyGridControl PropertyGridControl { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the concrete QueryGraphicalApplicationState, while the base is typed on the
        /// interface. The other arguments are only stored for ExecuteImpl.
        /// </summary>
        public OpenModelessCollectionEditorAction(QueryGraphicalApplicationState queryApplicationState, String fieldName, IDomainElementEditorModel editorModel, HmIDCollection elementTypeIDs, PropertyGridControl propertyGridControl) 
            : base("OpenModelessCollectionEditorAction", queryApplicationState)
        {
            this.FieldName = fieldName;
            this.EditorModel = editorModel;
            this.ElementTypeIDs = elementTypeIDs;
            this.PropertyGridControl = propertyGridControl;
        }

        #endregion

        #region ActionBase Implementation

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();

            // The field name is the registry key. The form is created only inside the delegate,
            // and applicationModel.UserInterface.OwnerWindow is passed along with it.
            ModelessCollectionFormRegistry.Current.ShowForm(this.FieldName, 
                () => new SyrofenModelessCollectionForm(new SyrofenModelessCollectionFormModel("SyrofenModelessCollectionFormModel",
                    applicationModel, () =>
                    {
                        // Read from the property grid when the delegate runs, not when the action
                        // executes, so a later selection in the grid can change which model is
                        // returned.
                        IPropertyGridEditorModel peditorModel = (IPropertyGridEditorModel)this.PropertyGridControl.ElementEditorModel;
                        if (peditorModel is IDomainElementEditorModel)
                        {
                            // Example: if ElementTypeIDs holds types 5 and 7 and the grid is
                            // editing type 7, the grid's model is returned. For type 9, or an
                            // editor that is not a domain element editor, the stored EditorModel
                            // is used.
                            if (this.ElementTypeIDs.Contains(((IDomainElementEditorModel)peditorModel).ElementTypeID))
                                return (IDomainElementEditorModel)peditorModel;
                        }
                        return this.EditorModel;
                    }, this.ElementTypeIDs, this.FieldName), this.EditorModel.ElementTypeID, featureManager), applicationModel.UserInterface.OwnerWindow);
            
            // Always reports success; the registry's outcome is not inspected.
            return true;
        }
        #endregion
    }
}
