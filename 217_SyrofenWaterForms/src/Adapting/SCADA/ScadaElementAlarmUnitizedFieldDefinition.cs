/*
 * Shows an alarm value in the units of the attribute the SCADA element targets, not in this
 * field's own units. GetValue reads the stored double and the TargetAttribute and
 * ScadaTargetElementType values of the same editor model. It then asks WaterScadaElementLibrary
 * for the field they name and formats the double with that field's formatter from the
 * NumericPresentationManager.
 */
namespace Syrofen.Water.Forms.Adapting.SCADA
{
	#region Using Directives


	using Syrofen.Calculations.Scada.Domain;
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Water.Forms.Library;

	#endregion

	public class ScadaElementAlarmUnitizedFieldDefinition : UnitizedDomainFieldDefinition
	{
		private NumericPresentationManager NPM { get; set; }
		private IDomainDataSet DomainDataSet {get; set;}
		
		public ScadaElementAlarmUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter, NumericPresentationManager npm, IDomainDataSet domainDataSet) : base(aeditormodel, anattribute, aname, adefaultValue, aformatter)
		{
			NPM = npm;
			DomainDataSet = domainDataSet;
		}

		public override object GetValue(int aid)
		{
			// Prototype grids use the base formatting and skip the target lookup.
			if (this.EditorModel is IPrototypePropertyGridEditorModel)
			{
				return base.GetValue(aid);
			}
			double adata = (double)GetValueBasic(aid);
			IDomainFieldDefinition targetAttributeFd = (((IDomainElementEditorModel)EditorModel).FieldDefinitionNamed("TargetAttribute")) as IDomainFieldDefinition;
			IDomainFieldDefinition targetTypeFd = ((IDomainElementEditorModel)EditorModel).FieldDefinitionNamed("ScadaTargetElementType") as IDomainFieldDefinition;
			int targetAttribute = (int)targetAttributeFd.GetValue(aid);
			int targetType = (int)targetTypeFd.GetValue(aid);
			IUnitizedField currentUnitizedField = WaterScadaElementLibrary.GetIFieldForAttribute(DomainDataSet, targetAttribute, targetType) as IUnitizedField;
			// Without a unitized target field, the value is shown through this field's own
			// conversion handler instead.
			if (currentUnitizedField != null)
			{
				NumericFormatter currentNF = NPM[(currentUnitizedField as IDomainField).FieldType.NumericFormatterName];
				NumericConversionHandler currentNCH = new NumericConversionHandler(currentNF.DisplayUnit, currentNF);
				return currentNCH.ViewStringFromStorageDouble(adata);
			}
			// NaN becomes 0 only on this fallback path.
			if (double.IsNaN(adata))
			{
				adata = 0;
			}
			return NumericConversionHandler.ViewStringFromStorageDouble(adata);
		}
	}
}
