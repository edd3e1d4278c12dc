/*
 * Field definition for snapshot diff tables. It sends value writes to the editor model, cast to
 * SnapshotDiffPreviewDataTableModel, and makes the base class's per-position read public.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	public class SnapshotFieldDefinition : DomainFieldDefinition
	{
		public SnapshotFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue):
			base(aeditormodel, anattribute, aname, adefaultValue)
		{
		}

		#region FieldDefinitionManagerBase Methods

		/// <summary>
		/// The casts throw InvalidCastException if the editor model or attribute is of another
		/// type.
		/// </summary>
		public override void SetValues(SetValuesOperation operation, object newValue)
		{
			((SnapshotDiffPreviewDataTableModel)this.EditorModel).SetValues((Syrofen.Framework.Manager.AttributeModelBase)this.Attribute, operation, newValue);
		}

		#endregion

		public object GetValueAtPosition(int position)
		{
			return this.GetAttributeValue(position);
		}
	}
}
