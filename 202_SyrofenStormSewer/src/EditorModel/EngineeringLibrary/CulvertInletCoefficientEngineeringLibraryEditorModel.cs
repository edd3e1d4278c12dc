/*
 * Builds the editable field list for a storm-sewer engineering-library entry of culvert inlet
 * coefficients. Construction forwards everything to StormSewerEngineeringLibraryEditorModelBase.
 * InitializeFieldDefinitions adds the guid and source definitions first, then an inlet
 * description, then the choice fields and then the numeric coefficients. It ends with a code field
 * that uses a fixed default. FilteredFieldDefinitions returns the whole list, and AllowNew and
 * AllowRemove are fixed to false.
 */
using System.ComponentModel;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	/// <summary>
	/// ElementEditorModelTypeConverter handles System.ComponentModel conversion; all other
	/// behaviour apart from the field list and the two Allow flags is inherited.
	/// </summary>
	[TypeConverterAttribute(typeof(ElementEditorModelTypeConverter))]
	public class CulvertInletCoefficientEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
	{
		#region Constructors
		/// <summary>
		/// The arguments pass straight to the base, with the application model moved ahead of the
		/// library element id.
		/// </summary>
		public CulvertInletCoefficientEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, int aintLibraryElementId, IApplicationModel aapplicationmodel, bool aboolAllowEdit)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
		{
		}
		#endregion

		#region Public methods

		public override int Commit()
		{
			return base.Commit ();
		}

		/// <summary>
		/// The unfiltered FieldDefinitions list is returned, so its order matches the Add calls
		/// below.
		/// </summary>
		public override IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
		#endregion //Public methods
		#region Public properties
			
		/// <summary>
		/// Adding and removing entries is refused regardless of the allow-edit flag given at
		/// construction.
		/// </summary>
		public override bool AllowNew
		{
			get {return false;}
		}

		public override bool AllowRemove
		{
			get {return false;}
		}
		#endregion // Public properties
		#region Protected methods
		protected override void InitializeFieldDefinitions()
		{
			IField fld = null;

			FieldDefinitions.Add(NewGuidFieldDefinition());
			FieldDefinitions.Add(NewSourceFieldDefinition());
			// The description is the only field fetched with EngineeringLibraryEditFieldNamed. It
			// becomes a plain DomainFieldDefinition with no numeric formatter and keeps the
			// field's own default.
			fld = EngineeringLibraryEditFieldNamed("CulvertInletCoefficients_InletDescription");
			FieldDefinitions.Add(new DomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue));

			// Four enumerated fields follow; each is wrapped by ChoiceFieldDefinitionFactory, and
			// the as-cast gives null for a field that is not an IEnumeratedField.
			fld = EngineeringLibraryFieldNamed("BarrelShape");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("CulvertInletChart");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this ,fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("CulvertNomographType");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("InletEquationForm");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertK");
			// The numeric coefficients each keep their field's DefaultValue and are displayed
			// through the formatter registered under the UnitPreferenceFormatter name.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertM");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertC");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertY");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertKe");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertKr");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_CulvertSlopeCorrection");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("CulvertInletCoefficients_SwmmCulvertCode");
			// Unlike the other fields, this one is seeded with a fixed 0 instead of the field's
			// DefaultValue, and it gets no numeric formatter.
			FieldDefinitions.Add(new DomainFieldDefinition(this, fld, fld.Name, 0));

		}
		#endregion //Protected methods
	}
}
