/*
 * Table editor model for pattern curve rows, with two editable numeric columns: time from start
 * and pattern multiplier. Field definitions are built from the collection's own fields, and the
 * column definitions then look those definitions up by the same field names.
 */
namespace Syrofen.StormSewer.EditorModel.Collections
{
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;
	
	/// <summary>
	/// <see cref="PatternCurveCollectionTableEditorModel"/>
	/// </summary>
	public class PatternCurveCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aicflm">The CollectionFieldListManager.</param>
		/// <param name="stringName">The name of the Table Model.</param>
		/// <param name="anpm"><see cref="NumericPresentationManager"/>The NumericPresentationManager.</param>
		public PatternCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
			NumericPresentationManager anpm) : base(aicflm, stringName, anpm) {}

		/// <summary>
		/// Initializes the columns.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// Each field is read as IField and cast to IEditField for its default value and to
			// IDomainField for its formatter name.
			IField field = null;

			field = CollectionFieldListManager.Field("PatternCurve_TimeFromStart");
			// The number formatter is chosen by the field type's own formatter name, not by a
			// fixed standard formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
			field = CollectionFieldListManager.Field("PatternCurve_PatternMultiplier");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
		}

		/// <summary>
		/// Initializes the column definitions.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			// Time comes first and the multiplier second, each 25 wide; the names must match the
			// field names used in InitializeFieldDefinitions.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternCurve_TimeFromStart"),25));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternCurve_PatternMultiplier"),25));
		}
	}
}
