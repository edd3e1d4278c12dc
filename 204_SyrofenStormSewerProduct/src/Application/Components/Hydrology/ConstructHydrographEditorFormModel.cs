/*
 * Backs the form that builds a new hydrograph from a table of rows for one support element ID in
 * the current project's hydrograph manager. The constructor resets that ID's working fields to an
 * empty construct collection and the default new start time, increment and end time. IsValid
 * commits pending edits through Ok and then checks the row count and the increment;
 * GenerateHydrograph then runs the data set's numerical engine on a modeling element for the same
 * ID. The editor model is created lazily on first use and works with the project's undo manager
 * and the application's support element event channel.
 */
using System;

using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydrology;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

using HydraulicsModel = Syrofen.Calculations.HydrologyAndHydraulics;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    /// <summary>
    /// Model of the Construct Hydrograph form of storm and sanitary
    /// sewer product.
    /// </summary>
    public class ConstructHydrographEditorFormModel : SyrofenFormModel
    {
        #region Private Data

        /// <summary>
        /// Support element ID whose construct fields this form edits; every field read and write
        /// below is keyed by it.
        /// </summary>
        private int m_intID;
        private ConstructHydrographEditorModel m_editorModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Class construct.  Set the focus item of this class.
        /// </summary>
        /// <param name="id"></param>
        public ConstructHydrographEditorFormModel(int id, IApplicationModel aapplicationModel) 
            : base("ConstructHydrographEditorFormModel", aapplicationModel)
        {
            m_intID = id;

            //Create the collection fieldlistmanager
            ISupportElementManager supportMgr = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
            // The collection field is used both as an IEditField and, by a hard cast, as an
            // ICollectionField, so the constructor needs a field implementing both.
            IEditField collectionField = supportMgr.SupportElementField("ConstructHydrographCollection") as IEditField;
            // A new empty list manager replaces whatever rows the ID held before, so each time
            // this form model is built the table starts with no rows.
            ICollectionFieldListManager collMgr = ((ICollectionField)collectionField).GetEmptyCollectionFieldListManager();

            //set the value to the support manager
            collectionField.SetValue(ID, collMgr);

            //set the default value for start time
            IEditField startAttr = supportMgr.SupportElementField("Hydrographs_NewStartTime") as IEditField;
            // Start time, increment and end time are each reset to their field's DefaultValue, so
            // values left from an earlier use of this ID are not carried into the new form.
            startAttr.SetValue(ID, startAttr.DefaultValue);

            //set the default value for increment
            IEditField incrementAttr = supportMgr.SupportElementField("Hydrographs_NewIncrement") as IEditField;
            incrementAttr.SetValue(ID, incrementAttr.DefaultValue);

            //set the default value for end time
            IEditField endTimeAttr = supportMgr.SupportElementField("Hydrographs_NewEndTime") as IEditField;
            endTimeAttr.SetValue(ID, endTimeAttr.DefaultValue);            
        }

        #endregion

        #region Methods

        public bool IsValid()
        {
            // Commits pending edits first, so the checks below read the values the user entered;
            // the commit happens even when validation then fails.
            Ok();

            ISupportElementManager supportMgr = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
            
            IField collectionField = supportMgr.SupportElementField("ConstructHydrographCollection");
            ICollectionFieldListManager coll = (ICollectionFieldListManager)collectionField.GetValue(ID);
            // At least three rows are required; with two rows the user gets the
            // ConstructHYG_InvalidRowCount warning and the method returns false before the
            // increment is checked.
            if (coll.Count < 3)
            {
                MessageBoxLibrary.ShowWarning(DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window, 
                    TextManager.Current["ConstructHYG_InvalidRowCount"], DomainApplicationModel.Description.Label);
                
                return false;
            }

            IDomainDataSet dataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            IUnitizedField unitizedField = dataSet.FieldManager.SupportElementField("Hydrographs_NewIncrement", "Hydrographs") as IUnitizedField;                 
            // The increment is read in hours; only its sign matters for the check below, so zero
            // or a negative value fails in whatever unit it was entered.
            unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            if (unitizedField.GetDoubleValue(ID) <= 0.0)
            {
                NumericFormatter fraction = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Fraction)];

                // The message text is filled with the display unit label of the project's fraction
                // numeric formatter.
                System.Windows.Forms.MessageBox.Show(DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ConstructHYG_InvalidIncrement", fraction.DisplayUnit.Label], DomainApplicationModel.Description.Label);
                return false;
            }
            return true;
        }

        public void GenerateHydrograph(object ownerWindow)
        {
            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet dataset = project.DomainDataSet;
            ISupportElementManager supportMgr = dataset.SupportElementManager((int)SupportElementType.HydrographManager);
            // The data set's engine is hard cast to IHHNumericalEngine, so an engine of another
            // type throws InvalidCastException here.
            HydraulicsModel.Domain.IHHNumericalEngine engine = (HydraulicsModel.Domain.IHHNumericalEngine)dataset.NumericalEngine("PondPackNumericalEngine");
            IField labelField = supportMgr.ModelingElementField("Label");
            IField notesField = supportMgr.ModelingElementField("Notes");
            // Wraps the ID as a hydrograph-typed modeling element carrying the label and notes
            // stored for that ID, the shape the engine's Run takes inside a
            // ModelingElementCollection.
            HydraulicsModel.IHHModelingElement element = new HydraulicsModel.Domain.HHModelingElement(ID, (int)SupportElementType.HydrographManager, 
                supportMgr, (string)labelField.GetValue(ID), (string)notesField.GetValue(ID), Syrofen.Calculations.HHSolver.Domain.DataType.Hydrograph);

            ModelingElementCollection elements = new ModelingElementCollection();
            elements.Add(element);

            HydraulicsModel.Domain.NumericalEngineProgressAdapter adapter = new HydraulicsModel.Domain.NumericalEngineProgressAdapter(engine);
            EyeCandyProgressForm hydrographGenerationProgress = null;

            // The progress form, tied to the engine through the progress adapter, is not created
            // while test units run, and the reference then stays null.
            if(!TestUnitPermission.IsTestUnitRunning())
               hydrographGenerationProgress = new EyeCandyProgressForm(adapter, ApplicationModel.UserInterface.OwnerWindow);
            try
            {
                // Exceptions from the engine are passed on to the caller; the finally block still
                // closes all forms, including the progress form.
                engine.Run(elements);
            }
            finally
            {
                FormManager.Current.CloseAll();
            }

       }

        /// <summary>
        /// When ok is called this function commits the edit and releases the model.
        /// </summary>
        public override void Ok()
        {
            // Reading the property creates the editor model if needed, so there is a model to
            // commit before the base form handles Ok.
            ConstructHydrographEditorModel.Commit();
            base.Ok();
        }

        /// <summary>
        /// When cancel is called this function cancels the edit and releases the model.
        /// </summary>
        public override void Cancel()
        {
            ConstructHydrographEditorModel.CancelEdit();
            // BeginEdit right after CancelEdit discards the pending changes and then opens a new
            // edit, so the form can keep editing after a cancel.
            ConstructHydrographEditorModel.BeginEdit();
            base.Cancel();
        }

        public override void Dispose()
        {
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            base.Dispose();
        }

        /// <summary>
        /// The Editor Model Used for construct dialog.
        /// </summary>
        public ConstructHydrographEditorModel ConstructHydrographEditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
                    ISupportElementManager supportMgr = project.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
                    // This model gets the project's UndoManager and the application's
                    // SupportElementEventChannel, where the compare form's list model gets new
                    // ones of its own.
                    m_editorModel = new ConstructHydrographEditorModel(ID, (int)SupportElementType.HydrographManager, supportMgr,
                                                    CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, project.UndoManager,
                                                    DomainApplicationModel, project);                
                }
                return m_editorModel;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The id property used to determine which model to display
        /// </summary>
        private int ID
        {
            get 
            { 
                return m_intID; 
            }
        }

        #endregion
    }
}
