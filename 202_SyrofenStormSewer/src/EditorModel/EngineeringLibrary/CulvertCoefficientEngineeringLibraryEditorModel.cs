/*
 * Builds the editable field list for a storm-sewer engineering-library entry that holds culvert
 * coefficients. The constructor only forwards its arguments to
 * StormSewerEngineeringLibraryEditorModelBase. When InitializeFieldDefinitions runs, it first adds
 * the guid and source definitions. It then looks up each coefficient field in the engineering
 * library by name and wraps it in one of two ways. Enumerated fields become choice definitions,
 * and numeric fields become unitized definitions that use the unit-preference formatter.
 * FilteredFieldDefinitions hands back that list unchanged, and AllowNew and AllowRemove are both
 * fixed to false.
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
	/// The attribute ties the model to ElementEditorModelTypeConverter for System.ComponentModel
	/// consumers; all behaviour apart from the field list and the two Allow flags comes from the
	/// base class.
	/// </summary>
	[TypeConverterAttribute(typeof(ElementEditorModelTypeConverter))]
	public class CulvertCoefficientEngineeringLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
	{
		#region Constructors
		/// <summary>
		/// The base receives the application model before the library element id, which is a
		/// different order from this constructor's own parameter list.
		/// </summary>
		public CulvertCoefficientEngineeringLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, int aintLibraryElementId, IApplicationModel aapplicationmodel, bool aboolAllowEdit)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
		{}
		#endregion

		#region Public methods

		public override int Commit()
		{
			return base.Commit();
		}

		/// <summary>
		/// No filtering is applied, so callers get every definition in the exact order
		/// InitializeFieldDefinitions added them.
		/// </summary>
		public override IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
		#endregion //Public methods

		#region Public properties
			
		/// <summary>
		/// AllowNew and AllowRemove are fixed to false and do not depend on the allow-edit flag
		/// passed to the constructor.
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

			// The guid and source definitions are added before any coefficient field, so they
			// always head the list.
			FieldDefinitions.Add(NewGuidFieldDefinition());
			FieldDefinitions.Add(NewSourceFieldDefinition());

			// The result of each lookup is used without a null check, so every named field must
			// exist in the engineering library for initialization to finish.
			fld = EngineeringLibraryFieldNamed("HmiCulvertInletShape");
			// Enumerated fields go through ChoiceFieldDefinitionFactory; the as-cast passes null
			// to the factory if the field does not implement IEnumeratedField.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletC");
			// Each numeric coefficient is seeded with its field's own DefaultValue and formatted
			// by the formatter registered under the UnitPreferenceFormatter name.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletM");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletK");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletY");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			// After four numeric fields come three enumerated ones and then three more numeric
			// ones; the statement order here is the order of the definition list.
			fld = EngineeringLibraryFieldNamed("HmiCulvertInletNomograph");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletChart");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletEquationForm");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fld.Name, this, fld as IEnumeratedField));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletKe");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletKr");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));

			fld = EngineeringLibraryFieldNamed("HmiCulvertInletSlopeCorrectionFactor");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, (fld as IEditField).DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitPreferenceFormatter)]));


		}
		#endregion //Protected methods
	}
}
