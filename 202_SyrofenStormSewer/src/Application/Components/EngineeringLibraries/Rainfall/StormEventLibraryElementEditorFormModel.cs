/*
 * Backs the storm event library element editor form, wrapping a
 * StormEventEngineeringLibraryElementEditorModel and the storm event data type chosen when the
 * form model is built. The data type selects the help topic, and through
 * StormEventCollectionFieldDefinition it also decides whether the intensities or the depths
 * collection is edited. Validate reads the start, increment and end times in seconds, rounds them
 * to whole seconds and passes them to StormEventLibrary.ValidateTimes. Any resulting notifications
 * are shown in one warning box and the method returns false. ShowGraph opens a generic graph
 * viewer on a table model supplied by the form, and the remaining properties hand out binding
 * field definitions and formatter details.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support;
using Syrofen.Support.User;

using System.Windows.Forms;
#endregion

namespace Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall
{
    /// <summary>
    /// Hec form model object for the StormEventLibraryElementEditor form.
    /// </summary>
    public class StormEventLibraryElementEditorFormModel : PreInitializedSyrofenFormModel
    {
        /// <summary>
        /// Model for the dialog.
        /// </summary>
        private StormEventEngineeringLibraryElementEditorModel m_editormodelStormEventLibrary;
        /// <summary>
        /// Fixed at construction; it drives HelpId and is exposed as StormEventData.
        /// </summary>
        private StormEventDataType m_typeStormEventData;

        public StormEventLibraryElementEditorFormModel(
            StormEventEngineeringLibraryElementEditorModel aeditormodelStormEventLibrary,
            StormEventDataType atypeStormEventData)
            : base("StormEventLibraryElementEditorFormModel")
        {
            m_editormodelStormEventLibrary = aeditormodelStormEventLibrary;
            m_typeStormEventData = atypeStormEventData;
        }

        public override string HelpId
        {
            get
            {
                // Intensity events get their own help topic; depth events and any other value fall
                // back to the second id.
                if (m_typeStormEventData == StormEventDataType.IntensityStormEvent)
                {
                    return "60059";
                }

                return "35106";
            }
        }

        public CollectionDomainFieldDefinition StormEventCollectionFieldDefinition(StormEventDataType atypeStormDataType)
        {
            // Maps the data type to its collection field; any value other than intensity or depth
            // throws NotSupportedException, and a definition that is not a
            // CollectionDomainFieldDefinition fails the cast.
            switch (atypeStormDataType)
            {
                case StormEventDataType.IntensityStormEvent:
                    {
                        return (CollectionDomainFieldDefinition)LibraryEditorModel.FieldDefinitionNamed("StormEventIntensities");
                    }
                case StormEventDataType.DepthStormEvent:
                    {
                        return (CollectionDomainFieldDefinition)LibraryEditorModel.FieldDefinitionNamed("StormEventDepths");
                    }
                default:
                    {
                        throw new NotSupportedException("Undefined type.");
                    }
            }
        }

        public void ShowGraph(ITableEditorModel amodelTable)
        {
            IBindingFieldDefinition fd = LibraryEditorModel.BindingFieldDefinitionNamed("Label");
            string labelTitle = fd != null ? (string)fd.Value : string.Empty;
            labelTitle = TextManager.Current["StormEventGraphLabel"];
            // The table model must be a StormSewerCollectionElementTableEditorModelBase, otherwise
            // the cast throws InvalidCastException.
            GenericGraphViewerFormModel model = new GenericGraphViewerFormModel(
                "GenericGraphViewerFormModel", labelTitle, (StormSewerCollectionElementTableEditorModelBase)amodelTable);
            GenericGraphViewerForm stormEventGraphForm = new GenericGraphViewerForm(model);

            FormLibrary.Show(stormEventGraphForm, this.ApplicationModel.UserInterface.OwnerWindow);
        }

        public IField AttributeNamed(string astringFieldName)
        {
            return LibraryEditorModel.EngineeringLibraryAttributeNamed(astringFieldName);
        }

        public bool Validate()
        {
            IUnitizedField startTime = null;
            IUnitizedField increment = null;
            IUnitizedField endTime = null;
            double valueStart = double.NaN;
            double valueIncrement = double.NaN;
            double valueEnd = double.NaN;
            Unit unit = Unit.Seconds;
            // Unit and formatter keep these seconds defaults throughout, since this editor has no
            // dimensionless branch.
            string formatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_SecondDecimals);

            // If the attribute is not an IUnitizedField the as-cast yields null and the next line
            // throws NullReferenceException.
            startTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StormEvent_StartTime") as IUnitizedField;
            startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            // Each time is read in the seconds working unit and rounded to whole seconds, so 59.7
            // s becomes 60.
            valueStart = Math.Round(startTime.GetDoubleValue(LibraryEditorModel.ElementId), 0);

            increment = LibraryEditorModel.EngineeringLibraryAttributeNamed("StormEvent_Increment") as IUnitizedField;
            increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            valueIncrement = Math.Round(increment.GetDoubleValue(LibraryEditorModel.ElementId), 0);

            endTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StormEvent_EndTime") as IUnitizedField;
            endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            valueEnd = Math.Round(endTime.GetDoubleValue(LibraryEditorModel.ElementId), 0);
            
            // Unlike the rainfall curve editor, this call passes no dimensionless flag, only the
            // rounded times, the unit and the formatter name.
            IList<IUserNotification> returnList = StormEventLibrary.ValidateTimes(105, 
                                                                                  LibraryEditorModel.ElementId,
                                                                                  0, 
                                                                                  valueStart, 
                                                                                  valueIncrement, 
                                                                                  valueEnd,
                                                                                  unit,
                                                                                  formatter);
            if (returnList.Count > 0)
            {
                IUserNotificationManager unm = this.DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager;
                string sCompleteMsg = string.Empty;
                // Messages are joined with a newline between each pair and none at the end, so two
                // notifications give one line break.
                for (int i = 0; i < returnList.Count; i++)
                {
                    sCompleteMsg += unm.GetMessageFor(returnList[i]);
                    if (i < returnList.Count - 1)
                    {
                        sCompleteMsg += "\n";
                    }
                }

                // If every notification maps to an empty message, no warning appears and
                // validation still returns true.
                if (sCompleteMsg != string.Empty)
                {
                    MessageBoxLibrary.ShowWarning(this.DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window, sCompleteMsg, this.DomainApplicationModel.Description.Label);

                    return false;
                }
            }
            return true;
        }

        public object OwnerWindow
        {
            get
            {
                // Owner window comes from ApplicationModel, the same source ShowGraph uses for its
                // viewer.
                return this.ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public StormEventDataType StormEventData
        {
            get
            {
                return m_typeStormEventData;
            }
        }


        /// <summary>
        /// Returns the Start Time Field.
        /// </summary>
        public IBindingFieldDefinition StartTimeFieldDefinition
        {
            get
            {
                // The three time bindings use the same attribute names Validate reads, so the
                // fields bound on the form are the values that get validated.
                return LibraryEditorModel.BindingFieldDefinitionNamed("StormEvent_StartTime");
            }
        }

        /// <summary>
        /// Returns the Time Increment Field.
        /// </summary>
        public IBindingFieldDefinition IncrementFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("StormEvent_Increment");
            }
        }

        /// <summary>
        /// Returns the Stop Time field.
        /// </summary>
        public IBindingFieldDefinition EndTimeFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("StormEvent_EndTime");
            }
        }

        public IBindingFieldDefinition ReturnEventFieldDefinition
        {
            get
            {
                // Binding for the return event attribute, which Validate does not check.
                return LibraryEditorModel.BindingFieldDefinitionNamed("StormEvent_ReturnEvent");
            }
        }

        /// <summary>
        /// The model for this form.
        /// </summary>
        public StormEventEngineeringLibraryElementEditorModel LibraryEditorModel
        {
            get
            {
                return m_editormodelStormEventLibrary;
            }
        }

        public int TimeDisplayPrecision
        {
            get
            {
                // Number of decimal digits shown by the project's seconds-based time formatter.
                return this.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_SecondDecimals)].DecimalDigits;
            }
        }

    }
}
