/*
 * Backs the pump definition editor form. It holds the element ID, the optional transient data and
 * the efficiency and NPSH flags, and it owns a lazily created PumpDefinitionListViewControlModel.
 * The list control model receives this form model, the transient data and the flags at the moment
 * it is created. Ok commits through that control model before the base form completes, and Dispose
 * releases it. The Format, Convert and label methods each look up a named numeric formatter in the
 * current project's NumericPresentationManager. They then turn stored values into display strings
 * or display-unit coefficients. Stored elevations are taken as feet and stored flows as cubic feet
 * per second (CFS).
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Application.EngineeringLibraries;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions {

    public class PumpDefinitionEditorFormModel : Framework.Application.SyrofenFormModel {
        #region Fields

        PumpDefinitionListViewControlModel m_controlModelPumpDefinition;
        Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions.ITransientPumpDefinitionData m_itransientPumpDefinitionData;
        /// <summary>
        /// Set to -1 by the constructors that take no element ID and returned unchanged by
        /// SelectedElementID.
        /// </summary>
        int m_intElementID;

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults to supporting both efficiency and NPSH, with element ID -1 and no transient
        /// data.
        /// </summary>
        public PumpDefinitionEditorFormModel( IApplicationModel aapplicationModel )
            : this( aapplicationModel, true, true ) { }

        public PumpDefinitionEditorFormModel( IApplicationModel aapplicationModel, bool supportsEfficiency, bool supportsNPSH )
            : this( aapplicationModel, -1, null, supportsEfficiency, supportsNPSH ) { }

        public PumpDefinitionEditorFormModel( IApplicationModel aapplicationModel, int elementID, bool supportsEfficiency, bool supportsNPSH )
            : this( aapplicationModel, elementID, null, supportsEfficiency, supportsNPSH ) { }

        /// <summary>
        /// Every other constructor chains here. Transient data can only be supplied through this
        /// overload, and its presence alone decides SupportsTransientSettings.
        /// </summary>
        public PumpDefinitionEditorFormModel(IApplicationModel aapplicationModel, int elementID, ITransientPumpDefinitionData itransientPumpDefinitionData, bool supportsEfficiency, bool supportsNPSH) : base("PumpDefinitionEditorFormModel", aapplicationModel)
        {
            m_intElementID = elementID;
            m_boolSupportsEfficiency = supportsEfficiency;
            m_boolSupportsNPSH = supportsNPSH;
            m_itransientPumpDefinitionData = itransientPumpDefinitionData;
        }

        #endregion

        #region SyrofenFormModel overrides

        /// <summary>
        /// The list control model commits its editor model's pending edits first, and only then
        /// does the base form complete. Calling base.Ok first would finish the form before the
        /// edits are stored.
        /// </summary>
        public override void Ok() {
            PumpDefinitionListViewControlModel.Ok();
            base.Ok();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Unitless, so no unit conversion applies. Only the DecimalNumber00 formatter's display
        /// settings shape the string.
        /// </summary>
        public string FormatCoefficient( double coefficient ) {
            Syrofen.Support.Units.NumericFormatter formatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalNumber00 )];
            NumericConversionHandler nch = new NumericConversionHandler( Unit.UnitlessUnit, formatter );
            return nch.ViewStringFromStorageDouble( coefficient );
        }

        /// <summary>
        /// Same as FormatCoefficient, but uses the SmallCoefficient formatter.
        /// </summary>
        public string FormatSmallCoefficient( double coefficient ) {
            Syrofen.Support.Units.NumericFormatter formatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallCoefficient )];
            NumericConversionHandler nch = new NumericConversionHandler( Unit.UnitlessUnit, formatter );
            return nch.ViewStringFromStorageDouble( coefficient );
        }

        /// <summary>
        /// Treats the stored value as feet and converts it to the elevation formatter's display
        /// unit. Unlike FormatFlow, the unit label is not appended.
        /// </summary>
        public string FormatElevation( double coefficient ) {
            Syrofen.Support.Units.NumericFormatter formatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation )];
            NumericConversionHandler nch = new NumericConversionHandler( Unit.Feet, formatter );
            return nch.ViewStringFromStorageDouble( coefficient );
        }

        /// <summary>
        /// Rescales B from storage units (feet and CFS) to the current display units. Because flow
        /// is raised to the power C, the flow factor is raised to C as well. Example: with an
        /// elevation factor of 1, a flow factor of 2, B = 10 and C = 2, the result is 10 × 1 / 2² =
        /// 2.5.
        /// </summary>
        public double ConvertBCoefficient( double bCoefficient, double cCoefficient ) {
            Syrofen.Support.Units.NumericFormatter elevationFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation )];
            Syrofen.Support.Units.NumericFormatter flowFormatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow )];
            double elevationConversionFactor = Unit.Feet.ConversionFactor( elevationFormatter.DisplayUnit );
            double flowConversionFactor = Unit.CFS.ConversionFactor( flowFormatter.DisplayUnit );
            double result = bCoefficient * elevationConversionFactor / Math.Pow( flowConversionFactor, cCoefficient );
            return result;
        }

        /// <summary>
        /// Label of the display unit of the project's Elevation formatter, read fresh on every call
        /// so it follows unit changes.
        /// </summary>
        public string ElevationDisplayUnitLabel() {
            return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation )].DisplayUnit.Label;
        }

        public string FlowDisplayUnitLabel() {
            return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow )].DisplayUnit.Label;
        }

        /// <summary>
        /// C is an exponent and is returned as is. The unit change caused by C is already applied
        /// to B in ConvertBCoefficient.
        /// </summary>
        public double ConvertCCoefficient( double cCoefficient ) {
            return cCoefficient;
        }

        /// <summary>
        /// Converts from CFS storage to the Flow formatter's display unit and appends a space and
        /// the unit label, for example "12.5 " plus the label.
        /// </summary>
        public string FormatFlow( double flow ) {
            Syrofen.Support.Units.NumericFormatter formatter = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow )];
            NumericConversionHandler nch = new NumericConversionHandler( Unit.CFS, formatter );
            return nch.ViewStringFromStorageDouble( flow ) + " " + formatter.DisplayUnit.Label;
        }

        /// <summary>
        /// Disposes the control model only if it was created. Clearing the field means a later read
        /// of PumpDefinitionListViewControlModel would build a new one rather than return a
        /// disposed instance.
        /// </summary>
        public override void Dispose() {
            if ( null != m_controlModelPumpDefinition ) {
                m_controlModelPumpDefinition.Dispose();
            }

            m_controlModelPumpDefinition = null;
            base.Dispose();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Resolves the pump definition support element manager from the project that is current at
        /// the time of each read. The project must implement IDomainProject for the cast to
        /// succeed.
        /// </summary>
        public ISupportElementManager PumpCurveManager {
            get {
                return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).
                    DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            }
        }

        public NumericPresentationManager NumericPresentationManager {
            get { return CurrentNumericPresentationManager; }
        }

        public bool SupportsComplexPumpData {
            get { return m_SupportsComplexPumpData; }
            set { m_SupportsComplexPumpData = value; }
        }

        public bool SupportsEfficiency {
            get { return m_boolSupportsEfficiency; }
            set { m_boolSupportsEfficiency = value; }
        }

        public bool SupportsNPSH {
            get { return m_boolSupportsNPSH; }
            set { m_boolSupportsNPSH = value; }
        }

        /// <summary>
        /// True exactly when the constructor received non-null transient data. It cannot change
        /// afterwards because the field is only set in the constructor.
        /// </summary>
        public bool SupportsTransientSettings {
            get { return null != m_itransientPumpDefinitionData; }
        }

        /// <summary>
        /// The efficiency and NPSH flags are copied into the control model when it is created.
        /// Changing SupportsEfficiency or SupportsNPSH after the first read does not affect the
        /// existing control model.
        /// </summary>
        public PumpDefinitionListViewControlModel PumpDefinitionListViewControlModel {
            get {
                if ( null == m_controlModelPumpDefinition ) {
                    m_controlModelPumpDefinition
                        = new PumpDefinitionListViewControlModel( ApplicationModel, this,
                            m_itransientPumpDefinitionData, SupportsEfficiency, SupportsNPSH );
                }

                return m_controlModelPumpDefinition;
            }
        }

        public Int32 SelectedElementID {
            get { return m_intElementID; }
        }

        #endregion

        /// <summary>
        /// These three flags default to true. The constructors overwrite the efficiency and NPSH
        /// flags, but SupportsComplexPumpData only changes through its setter.
        /// </summary>
        bool m_SupportsComplexPumpData = true;
        bool m_boolSupportsEfficiency = true;
        bool m_boolSupportsNPSH = true;
    }
}
