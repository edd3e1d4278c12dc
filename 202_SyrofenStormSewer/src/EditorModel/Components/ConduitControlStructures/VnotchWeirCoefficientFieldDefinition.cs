/*
 * Defines the field for the Vnotch weir coefficient. It passes a fixed key and numeric value to
 * the base unitized field definition, then gives the field a unitless conversion handler.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Components.ConduitControlStructures
{
    public class VnotchWeirCoefficientFieldDefinition : UnitizedDomainFieldDefinition
    {
        public const string VNOTCH_WEIR_COEFF = "CsWeirStructureType_CsWeirCoefficient_VNOTCH";

        #region Constructors

        public VnotchWeirCoefficientFieldDefinition(IElementEditorModel aelementeditormodel, IField anattribute, NumericFormatter aformatter)
            : base(aelementeditormodel, anattribute, VNOTCH_WEIR_COEFF, 0.58, aformatter)
		{
			// Conversion uses the unitless unit together with the formatter that was also given to
			// the base constructor.
			NumericConversionHandler = new NumericConversionHandler( Unit.UnitlessUnit, aformatter );
		}

		#endregion Constructors
    }
}
