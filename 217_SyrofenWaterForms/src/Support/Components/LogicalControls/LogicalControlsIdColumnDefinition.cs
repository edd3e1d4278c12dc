/*
 * Column definition for the logical controls ID column. It is right-aligned unless another
 * alignment is given. Its header always comes from the "domainIDFieldLabel" text resource,
 * whatever the field definition says, and setting Label has no effect.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public class LogicalControlsIdColumnDefinition : ColumnDefinition
	{
		public LogicalControlsIdColumnDefinition(IFieldDefinition afieldDefinition, int acharWidth) 
			: this(afieldDefinition, acharWidth, ColumnDefinitionHorizontalAlignment.Right)
		{
		}
		public LogicalControlsIdColumnDefinition(IFieldDefinition afieldDefinition, int acharWidth, ColumnDefinitionHorizontalAlignment aalignment)
			: base(afieldDefinition, acharWidth, aalignment)
		{
		}
		public override string Label
		{
			get
			{
				return TextManager.Current["domainIDFieldLabel"];
			}
			set{}
		}
	}
}
