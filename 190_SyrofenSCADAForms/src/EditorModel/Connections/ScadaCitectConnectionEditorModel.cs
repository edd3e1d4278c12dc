/*
 * Builds the editable field list for one kind of SCADA data-source connection, on top of the
 * shared connection editor base, which supplies the element id, the source adapter and the lookup
 * helpers used here. Each field is looked up by name from the support element, wrapped in a field
 * definition and appended to FieldDefinitions in the order shown. The server-name field, and the
 * user-name and password fields, get read-only delegates. Each delegate reads the current boolean
 * value of its controlling flag field for the same element id, so the field can be edited only
 * while that flag is true.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;


namespace Syrofen.SCADA.Forms.EditorModel.Connections
{
	///////////////////////////////////////////////////////////////////////////////////////////
	#region Class ScadaCitectConnectionEditorModel

	public class ScadaCitectConnectionEditorModel : ScadaConnectionEditorModelBase
	{
		#region Constructors

		public ScadaCitectConnectionEditorModel(int dataSourceID, IModelingElementManager manager, IScadaSourceAdapter scadaSource, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project)
			: base(dataSourceID, manager, scadaSource, npm, channel, undomanager, project)
		{
		}

		#endregion


		#region Class Property Implementation

		/// <summary>
		/// Each delegate is attached through FieldDefinitions[FieldDefinitions.Count - 1], which
		/// must be the definition just added, so a delegate has to be set right after its Add and
		/// before the next one.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField edit = null;

			/////////////////////////////////////////////////////////////////////
			edit = EditableSupportElementField("CitectType_SamplePeriod");
			// The sample period is unitized: its formatter is picked from the numeric presentation
			// manager by the formatter name on the field's type, so the edit field must also be an
			// IDomainField.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue, NumericPresentationManager[((IDomainField)edit).FieldType.NumericFormatterName]));

			edit = EditableSupportElementField("CitectType_IsRemoteServer");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("CitectType_IsRemoteServer_ServerName");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
			{
				// Evaluated for each element id whenever read-only state is queried; false in the
				// remote-server flag makes the server name read-only, and true makes it editable.
				// The cast assumes that field holds a bool.
				IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsRemoteServer") as IDomainFieldDefinition;
				return !((bool)field.GetValue(id));
			};

			edit = EditableSupportElementField("CitectType_IsAuthenticationRequired");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));

			edit = EditableSupportElementField("CitectType_IsAuthenticationRequired_Password");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
			{
				// Both credential fields below share this rule: while authentication is not
				// required (false), the value stays read-only.
				IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsAuthenticationRequired") as IDomainFieldDefinition;
				return !((bool)field.GetValue(id));
			};

			edit = EditableSupportElementField("CitectType_IsAuthenticationRequired_UserName");
			FieldDefinitions.Add(new DomainFieldDefinition(this, edit, edit.Name, edit.DefaultValue));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
			{
				IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsAuthenticationRequired") as IDomainFieldDefinition;
				return !((bool)field.GetValue(id));
			};
		}

		#endregion Class Property Implementation


		/// <summary>
		/// Same rule as the server-name delegate: read-only while the remote-server flag is false.
		/// </summary>
		private bool serverName_ReadOnlyDefinition(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsRemoteServer") as IDomainFieldDefinition;
			return !((bool)field.GetValue(id));
		}

		/// <summary>
		/// Read-only while the authentication flag is false, like the password delegate.
		/// </summary>
		private bool password_ReadOnlyDefinition(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsAuthenticationRequired") as IDomainFieldDefinition;
			return !((bool)field.GetValue(id));
		}

		private bool userName_ReadOnlyDefinition(IFieldDefinition fd, int id)
		{
			IDomainFieldDefinition field = FieldDefinitionNamed("CitectType_IsAuthenticationRequired") as IDomainFieldDefinition;
			return !((bool)field.GetValue(id));
		}
	}

	#endregion

}
