/*
 * Editor model for the advanced SQL quoting and formatting settings of a single connection
 * element. The constructor passes a fixed model name and the given element type to the base, then
 * adds the one element id and positions the model on it. The four SQL prefix/suffix fields use the
 * connection-specific prefix/suffix definition, while the date-time formatter and
 * serialized-string fields use the plain domain definition.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


using Syrofen.SCADA.Forms.Adapting.Connections;


namespace Syrofen.SCADA.Forms.EditorModel.Connections
{
	///////////////////////////////////////////////////////////////////////////////////////////
	#region Class ScadaConnectionAdvancedSettingsEditorModel

	public class ScadaConnectionAdvancedSettingsEditorModel : ScadaEditorModelBase
	{
		#region Constructors

		public ScadaConnectionAdvancedSettingsEditorModel(int id, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project)
			: base("AdvancedScadaConnection", elementTypeID, manager, npm, channel, undomanager, project)
		{
			// ElementIds is created empty by the InitializeElementIds override below; the id is
			// added before InitializePosition so that positioning already sees it.
			ElementIds.Add(id);

			InitializePosition();
		}

		#endregion

		#region Class Property Implementation

		protected override void InitializeElementIds()
		{
			// Starts empty; the constructor supplies the single element id afterwards.
			ElementIds = new HmIDCollection();
		}

		protected override void InitializeFieldDefinitions()
		{
			// The names must match fields on the support element, since each definition takes its
			// name and default value from the looked-up edit field.
			IEditField edit = EditableSupportElementField("DatabaseType_DateTimeSQLPrefix");
			FieldDefinitions.Add(new ConnectionPrefixSuffixDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_DateTimeSQLSuffix");
			FieldDefinitions.Add(new ConnectionPrefixSuffixDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_FieldNameSQLPrefix");
			FieldDefinitions.Add(new ConnectionPrefixSuffixDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_FieldNameSQLSuffix");
			FieldDefinitions.Add(new ConnectionPrefixSuffixDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_DateTimeFormatterString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_ProjectWisePersistenceSerializeString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

		}

		#endregion Class Property Implementation
	}

	#endregion

}
