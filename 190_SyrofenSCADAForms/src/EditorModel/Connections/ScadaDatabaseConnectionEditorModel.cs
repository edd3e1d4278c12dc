/*
 * Editor model for a database-backed data-source connection. It defines a pick-only source-type
 * choice, connection-string and path fields, and the SQL prefix/suffix and formatting fields.
 * Changing the source type clears the path, connection string and four prefix/suffix values,
 * commits, resets the adapter's connection and refills the prefix/suffix values from the new
 * connection before committing again. The browse command on the path field commits, asks the forms
 * library for a data source, stores the path and the proxy's serialized form, and derives the
 * connection string, committing so the adapter reads the saved values. Read-only delegates tie the
 * custom-connection flag to the source type, and the connection string to that flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Calculations.Scada.Domain;

using Syrofen.SCADA.Forms.Library;


namespace Syrofen.SCADA.Forms.EditorModel.Connections
{
	///////////////////////////////////////////////////////////////////////////////////////////
	#region Class ScadaDatabaseConnectionEditorModel

	public class ScadaDatabaseConnectionEditorModel : ScadaConnectionEditorModelBase
	{
		#region Constructors

		public ScadaDatabaseConnectionEditorModel(
			int dataSourceID, IModelingElementManager manager, IScadaSourceAdapter scadaSource, NumericPresentationManager npm, 
			DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project
			)
			: base(dataSourceID, manager, scadaSource, npm, channel, undomanager, project)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The class name is stored before AddNew is called, so it is already in place when the new
		/// element is created.
		/// </summary>
		public void AddConnection(string connectionClass)
		{
			NewConnectionClassName = connectionClass;
			AddNew();
		}

		#endregion

		#region Class Property Implementation

		protected override void InitializeFieldDefinitions()
		{
			IEditField edit = null;

			/////////////////////////////////////////////////////////////////////
			edit = EditableSupportElementField("DatabaseDatasourceType");
			// Choices come from the enumerated field's members in the order GetEnumeratedMembers
			// returns them; each entry shows a localized label as Key and stores the enum value as
			// Value, PickOnly forbids free text, and ValueSet runs DatabaseDatasourceType_ValueSet
			// after each change.
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = delegate(IFieldDefinition fd, int id) { return GetUnsortedDataSourceTypes(fd, id); };
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(DatabaseDatasourceType_ValueSet);

			// Read-only whenever the source type's integer value lies in 1 through 9; see
			// GetUseCustomConnectionReadOnlyState.
			edit = EditableSupportElementField("DatabaseType_UseCustomConnectionString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id) { return GetUseCustomConnectionReadOnlyState(fd, id); };

			// Editable only while the custom-connection flag is true.
			edit = EditableSupportElementField("DatabaseType_ConnectionString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id) { return GetConnectionStringReadOnlyState(fd, id); };
			
			// The path cannot be typed; it is set only through the browse command added here,
			// which runs BrowseDatasource.
			edit = EditableSupportElementField("DatabaseType_DatasourcePath");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("browse", new SimpleCommand(delegate() { BrowseDatasource(); })));

			/////////////////////////////////////////////////////////////////////
			edit = EditableSupportElementField("DatabaseType_DateTimeSQLPrefix");
			// These four prefix/suffix values are overwritten from the new connection whenever the
			// source type changes.
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			
			edit = EditableSupportElementField("DatabaseType_DateTimeSQLSuffix");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			
			edit = EditableSupportElementField("DatabaseType_FieldNameSQLPrefix");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			
			edit = EditableSupportElementField("DatabaseType_FieldNameSQLSuffix");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			
			edit = EditableSupportElementField("DatabaseType_DateTimeFormatterString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("DatabaseType_ProjectWisePersistenceSerializeString");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
		}

		/// <summary>
		/// Builds one entry per enumerated member; the label is read from TextManager under the
		/// lower-cased key "&lt;field name&gt;_&lt;member name&gt;", e.g. field
		/// DatabaseDatasourceType and member X give "databasedatasourcetype_x".
		/// </summary>
		private IList NewFactoryChoiceList(IEnumeratedField aief)
		{
			var list = new ArrayList();
			var members = new List<IEnumeratedMember>(aief.GetEnumeratedMembers());
			for (int i = 0, count = members.Count; i < count; ++i)
			{
				var item = members[i];
				string s = string.Empty;
				var keyBuilder = new StringBuilder();
				keyBuilder.Append(aief.Name);
				keyBuilder.Append("_");
				keyBuilder.Append(item.Name);
				s = TextManager.Current[keyBuilder.ToString().ToLowerInvariant()];
				list.Add(NewFactoryChoiceListElement(s, item.EnumerationValue));
			}
			return list;
		}

		/// <summary>
		/// Wraps the label and value in a DictionaryEntryEx marked as string-keyed, matching the
		/// Key/Value members the choice field displays and stores.
		/// </summary>
		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
		}

		#endregion Class Property Implementation

		private string NewConnectionClassName { get; set; }

		private bool ShouldCommit { get; set; }

		/// <summary>
		/// Casts the shared adapter to its database interface, used below to read the connection's
		/// SQL settings and connection string.
		/// </summary>
		private IScadaDatabaseSourceAdapter ScadaDatabaseSource
		{
			get { return ScadaSource as IScadaDatabaseSourceAdapter; }
		}

		/// <summary>
		/// Guards DatabaseDatasourceType_ValueSet against re-entry while it writes fields and
		/// commits.
		/// </summary>
		private bool IsCommitting { get; set; }

		private IList GetUnsortedDataSourceTypes(IFieldDefinition fd, int id)
		{
			/////////////////////////////////////////////////////////////////////
			var field = EditableSupportElementField("DatabaseDatasourceType") as IEnumeratedField;

			return NewFactoryChoiceList(field);
		}

		/// <summary>
		/// False in the custom-connection flag makes the connection string read-only.
		/// </summary>
		private bool GetConnectionStringReadOnlyState(IFieldDefinition fd, int id)
		{
			var useCustom = FieldDefinitionNamed("DatabaseType_UseCustomConnectionString") as IDomainFieldDefinition;
			return !((bool)useCustom.GetValue(id));
		}

		/// <summary>
		/// Any ValueSet raised again while this handler runs is ignored because of the IsCommitting
		/// flag; the finally block clears the flag even if a commit throws.
		/// </summary>
		private void DatabaseDatasourceType_ValueSet(object sender, EventArgs e)
		{
			if (!IsCommitting)
			{
				IsCommitting = true;

				try
				{
					var fd = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_DateTimeSQLPrefix");
					var fdsuf = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_DateTimeSQLSuffix");
					var ffdpre = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_FieldNameSQLPrefix");
					var ffdsuf = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_FieldNameSQLSuffix");

					var filepath = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_DatasourcePath");
					// A path and connection string chosen for the previous type are cleared, so
					// the first commit saves none of them with the new type.
					filepath.SetValue(ElementId, string.Empty);

					var constring = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_ConnectionString");
					constring.SetValue(ElementId, string.Empty);
					
					// The prefix/suffix values are emptied too, so the first commit carries no
					// quoting from the old type.
					fd.SetValue(ElementId, string.Empty);
					fdsuf.SetValue(ElementId, string.Empty);
					ffdpre.SetValue(ElementId, string.Empty);
					ffdsuf.SetValue(ElementId, string.Empty);

					// save so we can create an ISCADASOURCE instance with the right values 
					Commit();

					// After the first commit the adapter's connection is reset so GetDBConnection
					// reflects the new type; its four quoting values are copied into the fields
					// and saved by the second commit.
					ScadaSource.ResetConnection();
					fd.SetValue(ElementId, this.ScadaDatabaseSource.GetDBConnection().DateTimeSQLPrefix);
					fdsuf.SetValue(ElementId, this.ScadaDatabaseSource.GetDBConnection().DateTimeSQLSuffix);
					ffdpre.SetValue(ElementId, this.ScadaDatabaseSource.GetDBConnection().FieldNameSQLPrefix);
					ffdsuf.SetValue(ElementId, this.ScadaDatabaseSource.GetDBConnection().FieldNameSQLSuffix);
					Commit();
				}
				finally
				{
					IsCommitting = false;
				}
			}
		}

		/// <summary>
		/// Returns true (read-only) when the chosen type's integer value is between 1 and 9
		/// inclusive; e.g. 3 gives read-only, while 0 or 10 leaves the flag editable.
		/// </summary>
		private bool GetUseCustomConnectionReadOnlyState(IFieldDefinition fd, int id)
		{
			var type = FieldDefinitionNamed("DatabaseDatasourceType") as IDomainFieldDefinition;
			Syrofen.SCADA.Domain.DatabaseDataSourceType dataSource = (Syrofen.SCADA.Domain.DatabaseDataSourceType)type.GetValue(id);

			int dataSourceValue = (int)dataSource;
			return dataSourceValue >= 1 && dataSourceValue <= 9;
		}

		private void BrowseDatasource()
		{
			// Pending edits are saved before the type is read and the browse dialog opens.
			Commit();
			
			/////////////////////////////////////////////////////////////////////
			var type = EditableSupportElementField("DatabaseDatasourceType");
			Syrofen.SCADA.Domain.DatabaseDataSourceType dataSource = (Syrofen.SCADA.Domain.DatabaseDataSourceType)type.GetValue(ElementId);
			
			/////////////////////////////////////////////////////////////////////
			string connectionString = string.Empty;
			// The library may also return a connection string through the out parameter; an empty
			// one is replaced later by the adapter's own string.
			var fileProxy = SCADAFormsLibrary.BrowseDataSource(dataSource, out connectionString);
			
			/////////////////////////////////////////////////////////////////////
			if (fileProxy != null && fileProxy.LocalFileName != null )
			{
				var filepath = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_DatasourcePath");
				var constring = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_ConnectionString");
				var pwPersistenceSerializeString = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_ProjectWisePersistenceSerializeString");

				var constringfd = (IDomainFieldDefinition)FieldDefinitionNamed("DatabaseType_ConnectionString");
				// The old connection string is cleared before the new path is stored, so a string
				// from an earlier source is not kept if none can be derived.
				constringfd.SetValue(ElementId, string.Empty);

				// Double quotes are stripped from the path, e.g. "C:\data\file.db" becomes
				// C:\data\file.db.
				filepath.SetValue(ElementId, fileProxy.LocalFileName.Replace("\"", ""));

				// For this facade file-proxy type the proxy is serialized into the persistence
				// field and its local file is brought up to date; any other proxy clears that
				// field.
				if(fileProxy is Syrofen.ProjectWiseFacade.ProjectWiseFileProxy)
				{
					string serializedProxyString = fileProxy.Serialize();
					pwPersistenceSerializeString.SetValue(ElementId, serializedProxyString);
					fileProxy.EnsureFileIsUpToDate(); 
				}
				else
				{
					pwPersistenceSerializeString.SetValue(ElementId, string.Empty);
				}

				// save so that the ISCADASource will have the correct connection string details 
				Commit();

				ScadaSource.ResetConnection();

				// When the dialog gave no string, the reset adapter builds one from the just-saved
				// path and type; if that is still empty, the connection-string field stays
				// cleared.
				if (string.IsNullOrEmpty(connectionString))
				{
					connectionString = this.ScadaDatabaseSource.GetConnectionString();
				}

				if (!string.IsNullOrEmpty(connectionString))
				{
					constring.SetValue(ElementId, connectionString);
				} 

				// save so that the ScadaDatabaseConnection object will have the updated connection string
				Commit();
			}
		}


	}

	#endregion

}
