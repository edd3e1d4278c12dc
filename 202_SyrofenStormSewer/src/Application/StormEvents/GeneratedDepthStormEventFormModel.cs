/*
 * Backs a form that collects a new total depth, and for some reference curves a duration, used to
 * generate a storm event from an engineering reference. The settings live in one lazily created
 * element. The lazily created editor model edits that element and Validate checks it, so both see
 * the same object. Validate returns a localized error text for the first rule that fails, or null
 * when the settings can be used. When the form is regenerating, only the depth rule applies.
 * Dispose releases the editor model before the base form model.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class GeneratedDepthStormEventFormModel : SyrofenFormModel
    {
        StormEventDictionaryImportSettingsElement m_element;
        StormEventDictionaryImportSettingsElementEditorModel m_editorModel;
        bool m_boolIsReadOnly;
        /// <summary>
        /// When true, Validate skips the duration and start-time checks that depend on the
        /// reference.
        /// </summary>
        bool m_boolRegenerating;
        bool m_boolIsIntensityCurve;
        IEngineeringReference m_reference;

        /// <summary>
        /// The flags and reference are fixed for the life of the form; the editor model receives
        /// the read-only flag and the reference when it is first created.
        /// </summary>
        public GeneratedDepthStormEventFormModel(IApplicationModel aapplicationModel, bool isReadOnly, bool regenerating, bool isIntensityCurve, IEngineeringReference reference)
            :
            base("GeneratedDepthStormEventFormModel", aapplicationModel)
        {
            m_boolIsReadOnly = isReadOnly;
            m_boolRegenerating= regenerating;
            m_boolIsIntensityCurve = isIntensityCurve;
            m_reference = reference;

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
        /// Validates the form to ensure all of the information is correct.
        /// </summary>
        public String Validate()
        {
            // Depth must be strictly positive. A value within 1e-08 of zero, such as 5e-09, counts
            // as zero and is rejected just like a negative value.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(Element.NewDepth, 0.0, 1e-08) || Element.NewDepth < 0)
            {
                // The message shows the limit, zero, converted from inches into the project's
                // cumulative rainfall display unit and followed by that unit's label, so it reads
                // in the same unit the user sees.
                NumericFormatter nf = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CumulativeRainfall)];
                String strDistance = nf.StringFromDoubleUnit(0, Syrofen.Support.Units.Unit.Inches) + " " + nf.DisplayUnit.Label;
                return Syrofen.Support.Support.TextManager.Current["GenerateStormEvent_NewDepthInvalid", strDistance];
            }

            if(!Regenerating)
            {
                // The time data type is stored on the reference record, read by the reference's Id
                // and cast to the curve type enum.
                IField fieldType = Reference.EngineeringReferenceField("TimeDataType");
                DimensionlessRainfallCurveType dataType =
                    (DimensionlessRainfallCurveType)fieldType.GetValue(Reference.Id);
                // Curves in dimensionless time need a positive duration. Every other curve type instead
                // needs the start time to be no later than the reference's stop time.
                if(dataType == DimensionlessRainfallCurveType.DimensionlessTime)
                {
                    // A duration follows the same tolerance rule as the depth: it must exceed zero
                    // by more than 1e-08.
                    if (MathLibrary.EqualsWithinAbsoluteTolerance(Element.NewDuration, 0.0, 1e-08) || Element.NewDuration < 0)
                    {
                        NumericFormatter nf = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
                        String strDistance = nf.StringFromDoubleUnit(0, Syrofen.Support.Units.Unit.Hours) + " " + nf.DisplayUnit.Label;
                        return Syrofen.Support.Support.TextManager.Current["GenerateStormEvent_NewDurationInvalid", strDistance];
                    }
                }
                else
                {
                    // Setting the working unit before reading means GetDoubleValue returns the
                    // reference's stop time converted to hours.
                    IUnitizedField tempField = Reference.EngineeringReferenceField("StopTime") as IUnitizedField;
                    tempField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
                    double stopTumInHours = tempField.GetDoubleValue(Reference.Id);

                    // The element's start time is compared directly with that hours value; a start
                    // time equal to the stop time passes.
                    if (Element.StartTime > stopTumInHours)
                    {
                        IUserNotification userNotification;
                        userNotification = new Syrofen.Support.User.CalculationUserNotification(
                                105,
                                NotificationLevel.Error,
                                "StartGreaterThanEnd",
                                "PreCalculationSource",
                                0,
                                string.Empty,
                                (DomainApplicationModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { Element.StartTime, stopTumInHours },
                                new Syrofen.Support.Units.Unit[] { Syrofen.Support.Units.Unit.Seconds, Syrofen.Support.Units.Unit.Seconds },
                                new String[] { "time_extended", "time_extended" },
                                -1);

                        // The notification carries both times as arguments, and the project's
                        // notification manager turns it into the formatted text that is returned
                        // as the validation error.
                        return DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager.GetMessageFor(userNotification);
                    }
                }
           
            }

            // Null means every check that applies has passed.
            return null;
        }

        /// <summary>
        /// Created on first access and kept for the life of the form, so values entered through the
        /// editor model are still there when Validate reads them.
        /// </summary>
        public StormEventDictionaryImportSettingsElement Element
        {
            get
            {
                if (m_element == null)
                {
                    m_element = new StormEventDictionaryImportSettingsElement();
                }
                return m_element;
            }
        }

        /// <summary>
        /// Built on first access around Element. Dispose clears it, so any access after disposal
        /// would build a new one.
        /// </summary>
        public StormEventDictionaryImportSettingsElementEditorModel EditorModel
        {
            get
            {
                if (m_editorModel == null)
                {
                    m_editorModel = new StormEventDictionaryImportSettingsElementEditorModel(
                        "DictionaryImport", 
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        Element,
                        IsReadOnly,
                        Reference);
                }
                return m_editorModel;
            }
        }

        public Boolean IsIntensityCurve
        {
            get
            {
                return m_boolIsIntensityCurve;
            }
        }

        /// <summary>
        /// Depends only on the application's product code: any value other than 12 gives true.
        /// </summary>
        public Boolean SupportsSnowCatchFactor
        {
            get
            {
                return DomainApplicationModel.Description.HmiProduct != 12;
            }
        }

        private Boolean IsReadOnly
        {
            get
            {
                return m_boolIsReadOnly;
            }
        }

        private Boolean Regenerating
        {
            get
            {
                return m_boolRegenerating;
            }
        }

        private IEngineeringReference Reference
        {
            get
            {
                return this.m_reference;
            }
        }
    }
}
