/*
 * Runs the customer table command. When a project is open, it reads the elements selected in the
 * map, builds a link to the customer's external database from the project's lead settings file,
 * and tries to load table data for those elements. If loading succeeds, editor, table and form
 * models are built on one element manager and the customer table form is shown. If loading returns
 * false or any step throws, the user is asked whether to open the setup dialog instead. The wait
 * cursor covers the whole attempt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Forms;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions
{
    /// <summary>
    /// UI action whose execution yields a bool and runs against the graphical application state.
    /// </summary>
    public class CustomerTableAction : UIActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// m_setupManager
        /// </summary>
        private CustomerExtSetupManager m_setupManager = null;

        /// <summary>
        /// m_arcGisHelper
        /// </summary>
        private ISyrofenArcGisHelper m_arcGisHelper = null;

        /// <summary>
        /// m_externalDatabaseLink
        /// </summary>
        private IExternalDatabaseLink m_externalDatabaseLink = null;

        /// <summary>
        /// CustomerTableAction
        /// </summary>
        /// <param name="queryApplicationState">IQueryGraphicalApplicationState</param>
        public CustomerTableAction(IQueryGraphicalApplicationState queryApplicationState)
            : this(queryApplicationState, null) { }

        /// <summary>
        /// CustomerTableAction
        /// </summary>
        /// <param name="queryApplicationState">IQueryGraphicalApplicationState</param>
        /// <param name="arcGisHelper">ISyrofenArcGisHelper</param>
        public CustomerTableAction(IQueryGraphicalApplicationState queryApplicationState, ISyrofenArcGisHelper arcGisHelper)
            : base("CustomerTableAction", queryApplicationState, TextManager.Current["hdwf.CustomerTable"], TextManager.Current["hdwf.CustomerTable"],
            (Icon)GraphicResourceManager.Current["customerexternaldatatable"])
        {
            // The helper is null when the one-argument constructor is used, and it is passed on
            // unchanged to the database link, the table form and the setup form.
            m_arcGisHelper = arcGisHelper;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IMappingApplicationModel model = queryApplicationState.QueryApplicationModel<IMappingApplicationModel>();
            // The feature-tracking mark is recorded before the project check, so it is logged even
            // when no project is open.
            model.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            if (project != null)
            {
                // Sets a static value on the type, so it affects every user of that type, not just
                // this action.
                HmAutoCADExternalDatabaseType.ApplicationDescription = project.ProjectManager.ApplicationModel.Description;
                IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
                // Falls back to false when no feature manager is available, and the value is only
                // passed on to the setup form.
                bool shouldManuallyLoadBentleyDlls = featureManager != null ? featureManager.ShouldManuallyLoadBentleyDlls : false;

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Both casts use "as", so a project or lead file of another type gives null
                    // and a NullReferenceException here, which the catch turns into the setup
                    // prompt.
                    m_setupManager = ((project as ProjectBase).LeadProjectFile as DomainSettingsFile).CustomerExtSetupManager;

                    IShowCustomerExtDForm showCustomerExtDForm = new ShowCustomerExtDTable();

                    //Get the selected elements from the map control.
                    List<int> selectedElements = showCustomerExtDForm.GetSelectedElements((IDomainApplicationModel)model);
                    CustomerDBLink dbLink = new CustomerDBLink();
                    // The link is kept in a field and replaced on every run, so it holds the value
                    // from the last execution.
                    m_externalDatabaseLink = dbLink.ElementToDBLink(m_arcGisHelper, m_setupManager);

                    CustomerExtDElementManager elementManager = new CustomerExtDElementManager((IDomainApplicationModel)model);

                    // A false result means no table data could be loaded for the selection and
                    // leads to the setup prompt instead of the table form.
                    if (elementManager.GetDataFromTable(m_externalDatabaseLink, selectedElements))
                    {
                        CustomerExtDEditorModel editorModel =
                            new CustomerExtDEditorModel(elementManager, TextManager.Current["DialogPreferences_customerextdform"], (IDomainApplicationModel)model);

                        CustomerExtDTableModel tableModel =
                            new CustomerExtDTableModel(elementManager, TextManager.Current["DialogPreferences_customerextdform"], (IDomainApplicationModel)model);

                        // The editor and table models share one element manager, so both work on
                        // the same loaded data.
                        CustomerExtDFormModel formModel =
                            new CustomerExtDFormModel(model, editorModel, tableModel);

                        //Show the form.
                        showCustomerExtDForm.ShowCustomerExtDForm(formModel, tableModel, model, m_arcGisHelper);
                    }
                    else
                    {
                        // The setup form is built before the question is asked, so it is created
                        // even when the user answers No.
                        CustomerExtSetupForm customerExtSetupForm = new CustomerExtSetupForm(
                            project.ProjectManager, showCustomerExtDForm, ArcGISHelper, shouldManuallyLoadBentleyDlls);

                        if (MessageBoxLibrary.ShowQuestion(model.UserInterface.OwnerWindow,
                            TextManager.Current["hdwf.setupCustomerTable"], model.Description.Label) == DialogResult.Yes)

                            customerExtSetupForm.ShowSetupDialog();
                    }
                }
                catch
                {
                    // Any exception from the try block, including one raised while showing the
                    // table form, ends here. A new form object is needed because the one from the
                    // try block is out of scope.
                    IShowCustomerExtDForm showCustomerExtDForm = new ShowCustomerExtDTable();

                    CustomerExtSetupForm customerExtSetupForm = new CustomerExtSetupForm(
                        project.ProjectManager, showCustomerExtDForm, ArcGISHelper, shouldManuallyLoadBentleyDlls);

                    if (MessageBoxLibrary.ShowQuestion(model.UserInterface.OwnerWindow,
                            TextManager.Current["hdwf.setupCustomerTable"], model.Description.Label) == DialogResult.Yes)

                        customerExtSetupForm.ShowSetupDialog();
                }
                finally
                {
                    // Restores the default cursor on every path: success, declined setup, or
                    // exception.
                    Cursor.Current = Cursors.Default;
                }
            }

            // Returns true whether or not a project was open and whatever the user chose.
            return true;
        }

        /// <summary>
        /// ArcGISHelper
        /// </summary>
        protected ISyrofenArcGisHelper ArcGISHelper
        {
            // Exposes the helper given at construction, which may be null.
            get { return m_arcGisHelper; }
        }

        /// <summary>
        /// FeatureTrackingMark
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            // Mark recorded by ExecuteImpl to track use of this feature.
            get { return FeatureTrackingGUIDs.CustomerTable; }
        }
    }
}
