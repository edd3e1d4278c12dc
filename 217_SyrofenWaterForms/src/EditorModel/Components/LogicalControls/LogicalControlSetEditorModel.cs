/*
 * Supplies an editable table model whose rows can be added, edited and removed, and defines its
 * five columns of data from the element manager: ID, label, notes, a count, and a collection of
 * controls edited through its own list model. Subclasses look these columns up by field name, so
 * the names read here tie the two together.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
namespace Syrofen.Water.Forms.EditorModel.Components.LogicalControls
{
	public class LogicalControlSetEditorModel : SelectableDomainElementTableEditorModelBase	
	{
		/// <summary>
		/// Passes a fixed model name and type number through to the base unchanged; everything else
		/// comes from the base and from InitializeFieldDefinitions.
		/// </summary>
		public LogicalControlSetEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel eventChannelSupport, UndoManager aundoManager, IDomainProject aproject) : base("LogicalControlSetEditorModel", 59, amanager, anpm, eventChannelSupport, aundoManager, aproject) { }
		public override void Dispose()
		{
			base.Dispose();
		}
		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}
		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Builds the default label for a new row from the localized LogicalControlSet text and the
		/// current manager.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel(TextManager.Current["LogicalControlSet", new string[0]], base.Manager);
		}
		/// <summary>
		/// ElementID and the count start at 0, while Label and Notes start at their fields' own
		/// defaults. The collection definition gets an empty list manager and the support manager
		/// for the IdahoControlElementManager type. The casts to IEditField throw if the manager
		/// returns a field that is not editable.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			field = base.Manager.ModelingElementField("ElementID");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			IEditField editField = (IEditField)base.Manager.ModelingElementField("Label");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
			IEditField editField2 = (IEditField)base.Manager.ModelingElementField("Notes");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, editField2, editField2.Name, editField2.DefaultValue));
			IField field2 = ((ISupportElementManager)base.Manager).SupportElementField("LogicalControlCollectionCount");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, field2, field2.Name, 0));
			IEditField editField3 = (IEditField)((ISupportElementManager)base.Manager).SupportElementField("LogicalControlCollection");
			this.FieldDefinitions.Add(new LogicalControlSetCollectionFieldDefinition(editField3.Name, typeof(LogicalControlCollectionListViewEditorModel), this, base.NumericPresentationManager, editField3, editField3.Name, ((ICollectionField)editField3).GetEmptyCollectionFieldListManager(), base.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager)));
		}
		private IField GetLogicalControlSetCollection(string name)
		{
			return ((ISupportElementManager)base.Manager).SupportElementField(name);
		}
	}
}
