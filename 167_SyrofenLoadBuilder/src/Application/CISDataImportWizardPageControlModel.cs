using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Application
{
    /// <summary>
    /// Wizard page for a CIS data import step; it checks that customers have associated nodes and
    /// that the chosen file exists before the file name, flow unit and file proxy are written to
    /// the selected step.
    /// </summary>
    public class CISDataImportWizardPageControlModel : LoadBuilderPageControlModelBase
    {
        #region Fields (1) 

        CISDataImportModel m_cisDataImportModel;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CISDataImportWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CISDataImportWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // The model builds its own working copy from the managers, so edits stay in the model
            // until Commit copies them onto the step.
            m_cisDataImportModel = new CISDataImportModel(amanager, anpm, acontext);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CISDataImportWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="adata">The data import to edit.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CISDataImportWizardPageControlModel(IMessageHandler ahandler, CISDataImport adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            m_cisDataImportModel = new CISDataImportModel(adata, amanager, anpm, acontext);
        }

        #endregion Constructors 

        #region Properties (3) 

        public override string Title
        {
            get { return TextManager.Current[LoadBuilderFieldNames.CISDataImportTitle]; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get { return TextManager.Current["GenericFormInstructions"]; }
        }

        public CISDataImportModel CISDataImportModel
        {
            get { return m_cisDataImportModel; }
        }
        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Commits this instance.
        /// </summary>
        public override void Commit()
        {
            // The step being edited is the element at the list view's current position, so the
            // list selection must not move between Validate and Commit.
            CISDataImport dataImport = (CISDataImport)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
            dataImport.CISDataFileName = CISDataImportModel.CISDataFileName;
            // The step stores the flow unit as an index from the unit conversion manager rather
            // than as the unit itself.
            dataImport.CISDataFlowUnit = UnitConversionManager.Current.UnitIndexFor(CISDataImportModel.CISDataFlowUnit);
            // Both the serialized string and the proxy object are stored, so the step has a
            // persisted form and a live one. A null proxy, which Validate allows, leaves the
            // persisted string null.
            dataImport.CisDataFileNamePersistenceString = CISDataImportModel.CisDataFileNamePWProxy != null ? CISDataImportModel.CisDataFileNamePWProxy.Serialize() : null;
            dataImport.CisDataFileNamePWProxy = CISDataImportModel.CisDataFileNamePWProxy;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override bool Validate()
        {
            //Ensure the latest version of the PW file proxy found in PW.
            if (
                CISDataImportModel.CisDataFileNamePWProxy != null &&
                !CISDataImportModel.CisDataFileNamePWProxy.EnsureFileIsUpToDate()
            )
                return false;
            //Make sure its customer data.
            if (Context.CustomerAssociatedNodeIDFieldType == null || Context.CustomerType == null)
                throw new ArgumentException();
            // Customers can be either support elements or domain elements, and each kind is held
            // by a different manager. Any other type is rejected with an exception rather than a
            // validation message.
            ISelectableManager elementManager;
            if (Context.CustomerType is ISupportElementType)
                elementManager = Context.ActiveDomainDataSet.SupportElementManager(Context.CustomerType.Name);
            else if (Context.CustomerType is IDomainElementType)
                elementManager = Context.ActiveDomainDataSet.DomainElementManager(Context.CustomerType.Name);
            else
                throw new ArgumentException();
            // Only customers whose associated node ID field is set are counted. If none have one,
            // there is nothing to import against and the page stops here.
            FilterContextCollection filter = new FilterContextCollection();
            // The field name is inserted into the SQL filter with the invariant culture, so the
            // text does not depend on the user's locale.
            filter.AdditionalFilterSQL = string.Format(CultureInfo.InvariantCulture, "NOT {0} IS NULL", Context.CustomerAssociatedNodeIDFieldType.Name);
            using (IHmIDDelayedCollection customersWithNodeIDs = elementManager.SelectElementIDs(new SortContextCollection(), filter))
            {
                // The ID collection is disposable and is released as soon as the count has been
                // read.
                if (customersWithNodeIDs.Count == 0)
                {
                    ValidationMessage = TextManager.Current["CISDataImport_NoAssociatedCustomers"];
                    return false;
                }
            }
            //Validate the messages
            if (String.IsNullOrEmpty(CISDataImportModel.CISDataFileName))
            {
                ValidationMessage = TextManager.Current["CISDataImport_FileNameNotProvided"];
                return false;
            }
            else if (!File.Exists(CISDataImportModel.CISDataFileName))
            {
                ValidationMessage = TextManager.Current["CISDataImport_FileDoesNotExists"];
                return false;
            }
            // Everything passed
            return true;
        }

        #endregion Methods 

        #region Other Members (1) 

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // The model is disposed before the base class and then set to null, so a second
            // Dispose does not dispose it again.
            if (m_cisDataImportModel != null)
                m_cisDataImportModel.Dispose();
            m_cisDataImportModel = null;
            base.Dispose();
        }

        #endregion Other Members 
    }
}
