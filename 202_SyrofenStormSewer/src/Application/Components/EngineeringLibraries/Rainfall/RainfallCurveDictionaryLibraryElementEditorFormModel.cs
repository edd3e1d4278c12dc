/*
 * Backs the editor form for a rainfall curve dictionary library element. It wraps a
 * RainfallDictionaryEngineeringLibraryElementEditorModel and hands its field definitions,
 * attributes and number formatters to the form. Validate reads the element's time data type, then
 * its start, increment and stop values, taken either from the seconds-based fields or from the
 * percent-based dimensionless fields. It rounds those values, passes them to
 * StormEventLibrary.ValidateTimes and joins any returned notifications into one warning box.
 * ShowGraph opens a generic graph viewer over a table editor model supplied by the form. The time
 * type given to the constructor is kept only for the TimeType property, because Validate reads the
 * type from the element each time it runs.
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
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support;

using System.Windows.Forms;
#endregion

namespace Syrofen.StormSewer.Application.Components.EngineeringLibraries.Rainfall
{
    /// <summary>
    /// Hec form model object for the RainfallLibraryElementEditor form.
    /// </summary>
    public class RainfallCurveDictionaryLibraryElementEditorFormModel : PreInitializedSyrofenFormModel 
    {
        /// <summary>
        /// Editor model for the library element; every field lookup in this class goes through it
        /// by way of LibraryEditorModel.
        /// </summary>
        private RainfallDictionaryEngineeringLibraryElementEditorModel m_editormodelDimensionless;
        /// <summary>
        /// Curve type fixed at construction and returned unchanged by TimeType; Validate does not
        /// consult it.
        /// </summary>
        private Domain.LibraryObjects.DimensionlessRainfallCurveType m_typeTimeType;

        public RainfallCurveDictionaryLibraryElementEditorFormModel(
            RainfallDictionaryEngineeringLibraryElementEditorModel aeditormodelDimensionless,
            DimensionlessRainfallCurveType atypeTimeType)
            : base("RainfallCurveDictionaryLibraryElementEditorFormModel")
        {
            m_editormodelDimensionless = aeditormodelDimensionless;
            m_typeTimeType = atypeTimeType;
        }

        public void ShowGraph(ITableEditorModel amodelTable)
        {
            string ownerWindowTitle = TextManager.Current["RainfallCurveDictionaryLibraryElementEditorForm"];
            // The table model must be a CollectionElementTableEditorModelBase, otherwise this cast
            // throws InvalidCastException; the window title comes from the form's text resource,
            // not from the element.
            GenericGraphViewerFormModel graphingModel = new GenericGraphViewerFormModel(
                "GenericGraphViewerFormModel", ownerWindowTitle, (CollectionElementTableEditorModelBase)amodelTable);
            GenericGraphViewerForm graphForm = new GenericGraphViewerForm(graphingModel);

            // The viewer is shown with the application model's owner window as its parent.
            FormLibrary.Show(graphForm, this.ApplicationModel.UserInterface.OwnerWindow);
        }

        public IField EngineeringLibraryAttributeNamed(string astringFieldName)
        {
            return LibraryEditorModel.EngineeringLibraryAttributeNamed(astringFieldName);
        }

        public bool Validate()
        {
            // The curve type is read from the element's TimeDataType attribute at validation time,
            // so it follows the value the element holds now rather than m_typeTimeType.
            IField field = LibraryEditorModel.EngineeringLibraryAttributeNamed("TimeDataType");
            DimensionlessRainfallCurveType timeType = (DimensionlessRainfallCurveType)field.GetValue(LibraryEditorModel.ElementId);

            IUnitizedField startTime = null;
            IUnitizedField increment = null;
            IUnitizedField endTime = null;
            // These NaN values, the seconds unit and the seconds formatter stay in force if the
            // type matches neither case below, so ValidateTimes then receives three NaN values.
            double valueStart = double.NaN;
            double valueIncrement = double.NaN;
            double valueEnd = double.NaN;
            Unit unit = Unit.Seconds;
            string formatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_SecondDecimals);
            IList<IUserNotification> returnList;
            bool dimensionless = false;
            
            switch (timeType)
            {
                case DimensionlessRainfallCurveType.Time:
                    {
                        // If the attribute is not an IUnitizedField the as-cast yields null and
                        // the next line throws NullReferenceException.
                        startTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StartTime") as IUnitizedField;
                        // The working unit is set to seconds before the value is read, so
                        // GetDoubleValue returns seconds, which are then rounded to whole seconds;
                        // for example 90.6 s becomes 91.
                        startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                        valueStart = Math.Round(startTime.GetDoubleValue(LibraryEditorModel.ElementId), 0);

                        increment = LibraryEditorModel.EngineeringLibraryAttributeNamed("IncrementTime") as IUnitizedField;
                        increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                        valueIncrement = Math.Round(increment.GetDoubleValue(LibraryEditorModel.ElementId), 0);

                        endTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StopTime") as IUnitizedField;
                        endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                        valueEnd = Math.Round(endTime.GetDoubleValue(LibraryEditorModel.ElementId), 0);
                        // dimensionless is set true in the Time branch and left false in the
                        // Dimensionless branch. It is passed as it stands.
                        dimensionless = true;
                    }
                    break;
                case DimensionlessRainfallCurveType.DimensionlessTime:
                    {
                        formatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent);
                        // Rounding precision for percent values is the Percent formatter's display
                        // digits, raised to at least 2; with a formatter showing 0 digits, 12.3456
                        // rounds to 12.35, and with 4 digits it stays 12.3456.
                        int idisplayPercision = this.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)].DecimalDigits;

                        if (idisplayPercision < 2)
                        {
                            idisplayPercision = 2;
                        }

                        startTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StartDimTime") as IUnitizedField;
                        // Dimensionless values are read in the PercentPercent working unit, and
                        // unit is switched to UnitlessPercent below so that unit, values and the
                        // Percent formatter agree.
                        startTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                        valueStart = Math.Round(startTime.GetDoubleValue(LibraryEditorModel.ElementId), idisplayPercision);

                        increment = LibraryEditorModel.EngineeringLibraryAttributeNamed("DimIncrement") as IUnitizedField;
                        increment.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                        valueIncrement = Math.Round(increment.GetDoubleValue(LibraryEditorModel.ElementId), idisplayPercision);

                        endTime = LibraryEditorModel.EngineeringLibraryAttributeNamed("StopDimTime") as IUnitizedField;
                        endTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
                        valueEnd = Math.Round(endTime.GetDoubleValue(LibraryEditorModel.ElementId), idisplayPercision);

                        unit = Unit.UnitlessPercent;
                    }
                    break;
                    
                default: //should never occur
                    break;
            }
            
            // The three rounded values, the unit, the formatter name and the dimensionless flag
            // are passed on; a non-empty result list means the times failed validation.
            returnList = StormEventLibrary.ValidateTimes(105, 
                                                        LibraryEditorModel.ElementId, 
                                                        0, 
                                                        valueStart, 
                                                        valueIncrement, 
                                                        valueEnd, 
                                                        unit, 
                                                        formatter, 
                                                        dimensionless);
            if (returnList.Count > 0)
            {
                IUserNotificationManager unm = this.DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager;
                string sCompleteMsg = string.Empty;
                // Messages are joined with a newline between each pair and none at the end, so
                // three notifications give two line breaks.
                for (int i = 0; i < returnList.Count; i++)
                {
                    sCompleteMsg += unm.GetMessageFor(returnList[i]);
                    if (i < returnList.Count - 1)
                    {
                        sCompleteMsg += "\n";
                    }
                }

                // If every notification maps to an empty message the combined text is empty, no
                // warning is shown and the method falls through to return true.
                if (sCompleteMsg != string.Empty)
                {
                    MessageBoxLibrary.ShowWarning(this.DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window, sCompleteMsg, this.DomainApplicationModel.Description.Label);

                    return false;
                }
            }
            return true;
        }

        public NumericFormatter Time_SyntheticFormatter
        {
            get
            {
                // Returns the project's Percent formatter, the same one whose digit count sets the
                // rounding in the dimensionless branch of Validate.
                return this.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)];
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

        public CollectionDomainFieldDefinition CollectionDomainFieldDefinition
        {
            get
            {
                // The cast throws InvalidCastException if the DimensionlessDepthsList definition
                // is not a CollectionDomainFieldDefinition.
                return (CollectionDomainFieldDefinition)LibraryEditorModel.FieldDefinitionNamed("DimensionlessDepthsList");
            }
        }

        /// <summary>
        /// The model for this form.
        /// </summary>
        public RainfallDictionaryEngineeringLibraryElementEditorModel LibraryEditorModel
        {
            get
            {
                return m_editormodelDimensionless;
            }
        }

        /// <summary>
        /// Returns the Start Time Field.
        /// </summary>
        public IBindingFieldDefinition StartTimeFieldDefinition
        {
            get
            {
                // This binding and the other five below use the same attribute names that Validate
                // reads in its Time and DimensionlessTime branches.
                return LibraryEditorModel.BindingFieldDefinitionNamed("StartTime");
            }
        }

        /// <summary>
        /// Returns the Time Increment Field.
        /// </summary>
        public IBindingFieldDefinition IncrementFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("IncrementTime");
            }
        }

        /// <summary>
        /// Returns the Stop Time field.
        /// </summary>
        public IBindingFieldDefinition EndTimeFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("StopTime");
            }
        }

        /// <summary>
        /// Returns the Start Time Field.
        /// </summary>
        public IBindingFieldDefinition DimStartTimeFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("StartDimTime");
            }
        }

        /// <summary>
        /// Returns the Time Increment Field.
        /// </summary>
        public IBindingFieldDefinition DimIncrementFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("DimIncrement");
            }
        }

        /// <summary>
        /// Returns the Stop Time field.
        /// </summary>
        public IBindingFieldDefinition DimEndTimeFieldDefinition
        {
            get
            {
                return LibraryEditorModel.BindingFieldDefinitionNamed("StopDimTime");
            }
        }

        public object OwnerWindow
        {
            get
            {
                // Taken from DomainApplicationModel, whereas ShowGraph parents its viewer on
                // ApplicationModel's owner window.
                return this.DomainApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public Domain.LibraryObjects.DimensionlessRainfallCurveType TimeType
        {
            get
            {
                return m_typeTimeType;
            }
        }
    }
}
