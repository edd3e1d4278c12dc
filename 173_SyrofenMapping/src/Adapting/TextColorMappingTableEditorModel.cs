/*
 * Makes a color-mapping table editor model compare against text. It builds the compare-value
 * definition from the model's CompareTextValue field and exposes it under the name CompareValue.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Mapping.Adapting
{
	public class TextColorMappingTableEditorModel : ColorMappingTableEditorModel
	{
		public TextColorMappingTableEditorModel( IElementListManager listManager, string name, NumericPresentationManager npm, IField initialField ) : base( listManager, name, npm, initialField )
		{
		}

		#region Overrides
		/// <summary>
		/// Looks up CompareTextValue by name and wraps it in a DomainFieldDefinition named
		/// CompareValue with an empty final argument.
		/// </summary>
		protected override IFieldDefinition NewCompareValueFieldDefinition()
		{
			IField field = FieldNamed( "CompareTextValue" );
			return new DomainFieldDefinition( this, field, "CompareValue", string.Empty );
		}

		#endregion
	}
}
