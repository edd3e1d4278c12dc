/*
 * Applies a new start time, time increment and end time to one hydrograph support element. In Ok,
 * the lazily created editor model is committed first. The new and current time fields are then
 * read in seconds and validated; any problems are shown to the user and recorded in CancelClose. A
 * hydrograph that already has rows is recalculated by running the numerical engine on it. An empty
 * one gets the new times copied into its current time fields and a collection of zero-flow rows
 * sized to them. The base Ok runs only on these successful paths.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    public class HydrographChangeIncrementEditorFormModel : SyrofenFormModel
    {
        #region Private Fields
        /// <summary>
        /// Created on the first read of ChangeIncrementEditorModel and released in Dispose.
        /// </summary>
        private HydrographChangeIncrementEditorModel m_editorModel;
        private int m_intID;
        /// <summary>
        /// Shows whether the last Ok stopped on validation errors (true) or completed (false).
        /// </summary>
        private bool m_boolCancel = false;
        #endregion

        #region Constructors
        public HydrographChangeIncrementEditorFormModel(IApplicationModel aapplicationModel, int id)
            : base("HydrographChangeIncrementEditorFormModel", aapplicationModel)
        {
            m_intID = id;
        }
        #endregion

        #region Public Methods

        public override void Dispose()
        {
            if ( m_editorModel != null )
                m_editorModel.Dispose();
            m_editorModel = null;

            base.Dispose();
        }

        public override void Ok()
        {
            // Commit comes first so the new time values entered in the editor are in the data set
            // before the fields below read them.
            ChangeIncrementEditorModel.Commit();

            string fieldName;
            IField field;
            //Time
            fieldName = "Hydrographs_NewStartTime";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IUnitizedField fldStartTime = field as IUnitizedField;
            // Every time field is switched to seconds, so all values read and written here agree
            // with the Unit.Seconds passed to ValidateTimes.
            fldStartTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double time;
            //Increment
            fieldName = "Hydrographs_NewIncrement";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IUnitizedField fldIncrement = field as IUnitizedField;
            fldIncrement.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double increment;
            //EndTime
            fieldName = "Hydrographs_NewEndTime";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IUnitizedField fldEndTime = field as IUnitizedField;
            fldEndTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double endTime;

            // The current start, increment and end fields are written only on the empty-hydrograph
            // path below, where they take the new values.
            fieldName = "Hydrographs_StartTime";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IEditField fldOldStartTime = field as IEditField;
            (fldOldStartTime as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            fieldName = "Hydrographs_Increment";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IEditField fldOldIncrement = field as IEditField;
            (fldOldIncrement as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            fieldName = "Hydrographs_EndTime";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            IEditField fldOldEndTime = field as IEditField;
            (fldOldEndTime as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            time = fldStartTime.GetDoubleValue(ID);
            increment = fldIncrement.GetDoubleValue(ID);
            endTime = fldEndTime.GetDoubleValue(ID);

            // The new times are validated against the active scenario; any returned notification
            // stops the change.
            IList<IUserNotification> notification = StormEventLibrary.ValidateTimes((int)SupportElementType.HydrographManager, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                time, increment, endTime, Unit.Seconds, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General));

            if ( notification.Count > 0 )
            {
                //Get the string from the notification
                IUserNotificationManager manager = ProjectApplicationModel.ProjectManager.CurrentProject.UserNotificationManager;
                string sError = String.Empty;
                // Messages are joined in order. Because i never exceeds Count - 1, each message,
                // the last one included, ends with a newline; for example, two notifications A and
                // B give "A\nB\n".
                for ( int i = 0; i < notification.Count; i++ )
                {
                    sError += manager.GetMessageFor(notification[i]);
                    if ( i <= (notification.Count - 1) )
                        sError += "\n";
                }

                MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, sError, ProjectApplicationModel.Description.Label);
                // Marks Ok as cancelled and returns before base.Ok, leaving the current start,
                // increment and end fields unchanged.
                CancelClose = true;
                return;
            }

            fieldName = "HydrographCollectionCount";
            field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");
            // The existing row count picks the path: any rows means recalculation by the engine,
            // and zero rows means the collection is built here.
            int count = (int)field.GetValue(ID);

            //Calc if not empty
            if ( count > 0 )
            {
                // Wraps this hydrograph element so the engine calculates only this single element.
                IHHModelingElement element = new HHModelingElement(ID, (int)SupportElementType.HydrographManager,
                    (((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager)),
                    ChangeIncrementEditorModel.Label, String.Empty, DataType.Hydrograph);

                IHHNumericalEngine engine = ((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject).DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IHHNumericalEngine;

                ModelingElementCollection elementsToCalc = new ModelingElementCollection();
                elementsToCalc.Add(element);

                NumericalEngineProgressAdapter calcAdapter = new NumericalEngineProgressAdapter(engine);
                Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm pif = null;

                // The progress form is created only outside test-unit runs. The finally block
                // calls CloseAll either way.
                if ( !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() )
                    pif = new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(calcAdapter);

                try
                {
                    engine.Run(elementsToCalc);
                }
                finally
                {
                    Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
                }

                // Cleared so a success after an earlier failed attempt is not still reported as
                // cancelled.
                CancelClose = false;
                base.Ok();
            }

            else
            {
                // timeField takes the new start and step converted from seconds to hours (for
                // example, an 1800 s increment becomes a 0.5 h step) and is sized to the row count
                // computed below.
                TimeField timeField = new TimeField();
                //Validate changes
                if ( notification.Count == 0 )
                {
                    // Copy the validated new times into the element's current start, increment and
                    // end fields.
                    fldOldStartTime.SetValue(ID, fldStartTime.GetDoubleValue(ID));
                    fldOldIncrement.SetValue(ID, fldIncrement.GetDoubleValue(ID));
                    fldOldEndTime.SetValue(ID, fldEndTime.GetDoubleValue(ID));

                    //Set Collections
                    count = MathLibrary.GetRowCount(time, increment, endTime, 0);

                    timeField.Start = Unit.Hours.ConvertFrom(fldStartTime.GetDoubleValue(ID), Unit.Seconds);
                    timeField.Step = Unit.Hours.ConvertFrom(fldIncrement.GetDoubleValue(ID), Unit.Seconds);
                    timeField.SetValues(SetValuesOperation.ArrayLength, count);

                    fieldName = "HydrographCollection";
                    field = DomainDataSet.FieldManager.SupportElementField(fieldName, "Hydrographs");

                    IEditField editField = field as IEditField;
                    // The collection manager is read from the element, filled, and then written
                    // back to the element with SetValue.
                    ICollectionFieldListManager collectionManager = editField.GetValue(ID) as ICollectionFieldListManager;

                    fieldName = "HydrographCollection_Flow";
                    field = collectionManager.Field(fieldName);
                    IEditField collectionEditField = field as IEditField;
                    (collectionEditField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                    // One row per computed time step, each with a flow of 0.0 in cubic feet per
                    // second; Add returns the index of the new row, and that index is used to set
                    // the row's flow.
                    for ( int i = 0; i < count; i++ )
                    {
                        int index = collectionManager.Add();
                        collectionEditField.SetValue(index, 0.0);
                    }

                    editField.SetValue(ID, collectionManager);

                    CancelClose = false;
                    base.Ok();
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds the editor model lazily over the current project's hydrograph support element
        /// manager for this element id.
        /// </summary>
        public HydrographChangeIncrementEditorModel ChangeIncrementEditorModel
        {
            get
            {
                if ( m_editorModel == null )
                {
                    IModelingElementManager manager = ((IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);
                    m_editorModel = new HydrographChangeIncrementEditorModel(ID, manager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel,
                                                                            ProjectApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel);
                }
                return m_editorModel;
            }
        }

        public bool CancelClose
        {
            set
            {
                m_boolCancel = value;
            }
            get
            {
                return m_boolCancel;
            }
        }

        private int ID
        {
            get
            {
                return m_intID;
            }
        }

        /// <summary>
        /// Resolved from the current project on every read rather than cached.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return (ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            }
        }
        #endregion
    }
}
