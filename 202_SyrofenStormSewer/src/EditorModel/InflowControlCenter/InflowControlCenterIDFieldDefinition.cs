namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;

	// Summary:
	//    Specialized field definition for the ControlCenter to ensure the read-only state of the ID field.
	//    Class overrides the standard Read-Only attribute by returning 'false' for 'SupportsSetValues'.
	public class InflowControlCenterIDFieldDefinition : DomainFieldDefinition
	{
		/// <summary>
		/// Id field definition whose values can never be set through the grid, which keeps the ID
		/// column read-only whatever the field's own attribute says.
		/// </summary>
		public InflowControlCenterIDFieldDefinition(IElementEditorModel editorModel, 
			IField attribute, string name,
			object defaultValue) : base(editorModel, attribute, name, defaultValue)
		{	
		}

		public override bool SupportsSetValues
		{
			get {return false;}
		}
	}
}
