/*
 * Editor model over a list of named views that exposes five fields: the label and the two corners
 * of the view rectangle. InitializeFieldDefinitions looks each field up by name in the base's
 * supported attribute map. It appends them in the order label, lower-left X, upper-right X,
 * lower-left Y, upper-right Y, and the property-grid subclass relies on that order when it indexes
 * and removes fields by position.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	public class NamedViewElementEditorModel: DisconnectedObjectEditorModelBase
	{
		/// <summary>
		/// The base receives the fixed name "NamedViews" along with the manager and presentation
		/// manager given here.
		/// </summary>
		public NamedViewElementEditorModel(IObjectListManager amanager, NumericPresentationManager anpm) : base ("NamedViews", amanager, anpm)
		{
		}

		#region Overridden Properties/Definitions/Methods

#region Initializing Field Definitions

		protected override void InitializeFieldDefinitions()
		{
			IField field;
			System.Collections.IDictionary attributeMap = SupportedAttributeMap();
			field = (IField)attributeMap["Label"];
			IFieldDefinition labelField = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(labelField);


			// Both X values come before both Y values rather than corner by corner;
			// FilteredFieldDefinitions in the subclass removes positions 1 to 4 and depends on
			// this order.
			field = (IField)attributeMap["LowerLeftX"];
			IFieldDefinition lowerleftxField = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(lowerleftxField);

			field = (IField)attributeMap["UpperRightX"];
			IFieldDefinition upperrightxField = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(upperrightxField);

			field = (IField)attributeMap["LowerLeftY"];
			IFieldDefinition lowerlefttyField = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(lowerlefttyField);

			field = (IField)attributeMap["UpperRightY"];
			IFieldDefinition upperrighttyField = Syrofen.Framework.Adapting.FieldDefinition.NewFieldDefinition(this, field);
			FieldDefinitions.Add(upperrighttyField);
		}
#endregion
		private IUnitizedFieldDefinition NewCoordinateFieldDefinition(IField field)
		{
			return new UnitizedFieldDefinition(this, field, field.Name, 
				 StandardFormatters.Coordinate());
		}

		#endregion	// End Overridden Properties/Definitions/Methods

	}
}
