/*
 * Editor model for one OPC datasource that keeps an OPC source adapter in step with the
 * computer-name, local-machine and server fields. Value-set handlers copy field values into the
 * adapter, clear the dependent server choice, commit and reset the connection. Host and server
 * lists are fetched from the adapter once and cached; a refresh command or a host change clears
 * the cache so the next list request queries again. IsCommitting lets the local-machine and
 * computer-name handlers ignore calls that arrive while a handler is already writing fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources
	{
	public class SingleScadaOpcDatasourceEditorModel : ScadaConnectionDatasourceEditorModelBase
		{
		public SingleScadaOpcDatasourceEditorModel(int dataSourceID, IScadaSourceAdapter scadaSource, IModelingElementManager manager,
			NumericPresentationManager npm, DomainElementEventChannel channel,
			UndoManager undomanager, UndoActionCountDelegate undoActionCountDelegate,
			IDomainProject project)
		:	base(scadaSource, manager, npm, channel, undomanager, undoActionCountDelegate, project)
			{
			// The single datasource ID is added before InitializePosition so the position refers
			// to that row.
			ElementIds.Add(dataSourceID);
			InitializePosition();
			// Starting with an empty, non-null list means the host list is not queried until the
			// refresh command sets HostNames to null.
			HostNames = new List<string>();
			}

		protected override void InitializeElementIds()
			{
			ElementIds = new HmIDCollection();
			}

		protected override void InitializeFieldDefinitions()
			{
			base.InitializeFieldDefinitions();

			// The computer-name choice accepts typed text, so a host missing from the list can
			// still be entered.
			IDomainFieldDefinition host = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_ComputerName);
			((ChoiceDomainFieldDefinition)host).MakeAcceptCustomTextValue();

			host.ExtraEditCommands.Add(new CommandItem(TextManager.Current["refresh"],
				new SimpleCommand((CommandDelegate)delegate
				{
				// Clearing the cache and raising ItemsModified for the current row makes the next
				// GetHostnames call query the adapter again.
				HostNames = null;
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(
					new int[] { Position })));
				})));
			}

		protected override void LoadDatasource(bool loadColumns)
			{
			}
		/// <summary>
		/// Copies the host and server fields into the adapter when they differ; the host is copied
		/// only while UseLocalMachine is true. The connection counts as valid only if the server
		/// name is non-empty, so an empty server field yields false.
		/// </summary>
		protected override bool IsDatasourceConnectionValid()
			{
			IDomainFieldDefinition useLocalMachine = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.UseLocalMachine);
			IDomainFieldDefinition host = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_ComputerName);
			IDomainFieldDefinition server = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_Server);

			string computer = (string)host.GetValue(ElementId);
			string opcServerName = (string)server.GetValue(ElementId);
			if ((bool)useLocalMachine.GetValue(ElementId) && OPCSource.HostName != computer)
				{
				OPCSource.HostName = computer;
				}
			if (OPCSource.OPCServerName != opcServerName)
				{
				OPCSource.OPCServerName = (string)server.GetValue(ElementId);
				}

			return !String.IsNullOrEmpty(OPCSource.OPCServerName);
			}

		protected override void ResetConnection()
			{
			}

		protected override void ResetFieldSelection()
			{
			}

		protected override void OpenDatasource()
			{
			}

		private IList<string> HostNames { get; set; }

		private IList<string> OpcServerNames { get; set; }

		private bool IsCommitting { get; set; }

		private IScadaOPCSourceAdapter OPCSource
			{
			get
				{
				// Null when the current source is not an OPC adapter.
				return ScadaSource as IScadaOPCSourceAdapter;
				}
			}

		/// <summary>
		/// Returns a copy of the cached host list, querying the adapter first if the cache is null.
		/// The Opening and Opened events bracket the query, and finally makes sure Opened is raised
		/// even if the query throws.
		/// </summary>
		protected override IList GetHostnames(IFieldDefinition fd, int id)
			{
			string host = (string)((IDomainFieldDefinition)fd).GetValue(id);

			IList list = new ArrayList();

			if (HostNames == null)
				{
				OnDatasourceOpening(this, EventArgs.Empty);
				try
					{
					HostNames = new List<string>(OPCSource.GetHostList());
					}
				finally
					{
					OnDatasourceOpened(this, EventArgs.Empty);
					}
				}

			if (HostNames == null)
				{
				HostNames = new List<string>();
				}

			// add the current host to the list.
			if (HostNames != null && !String.IsNullOrEmpty(host))
				{
				bool found = false;
				for (int i = 0; i < HostNames.Count; i++)
					{
					// The comparison ignores case: with a cached HOSTA, a current value of hosta
					// is not added again, but HOSTB is appended, so the current value always
					// appears as a choice.
					if (HostNames[i].ToLowerInvariant() == host.ToLowerInvariant())
						{
						found = true;
						}
					}
				if (!found)
					{
					HostNames.Add(host);
					}
				}

			if (HostNames != null && HostNames.Count > 0)
				{
				for (int i = 0; i < HostNames.Count; i++)
					{
					list.Add(HostNames[i]);
					}
				}

			return list;
			}

		/// <summary>
		/// Clears the server field whichever way the box is set, and clears the server-name cache
		/// so the next server list comes from the newly selected host.
		/// </summary>
		protected override void UseLocalMachine_ValueSet(object sender, EventArgs e)
			{
			if (IsCommitting)
				{
				return;
				}

			IsCommitting = true;
			try
				{	
				base.UseLocalMachine_ValueSet(sender, e);

				ScadaSource.ResetConnection();

				IDomainFieldDefinition useLocalComputer = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.UseLocalMachine);
				bool isChecked = (bool)useLocalComputer.GetValue(ElementId);

				IDomainFieldDefinition host = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_ComputerName);
				IDomainFieldDefinition server = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_Server);
				if (!isChecked)
					{
					// When the box is unchecked the adapter's host is cleared; when it is checked
					// the host comes from the computer-name field.
					OPCSource.HostName = String.Empty;
					server.SetValue(ElementId, String.Empty);
					}
				else
					{
					OPCSource.HostName = (string)host.GetValue(ElementId);
					server.SetValue(ElementId, String.Empty);
					}

				OpcServerNames = null;
				}
			finally
				{
				IsCommitting = false;
				}
			}

		/// <summary>
		/// On a host change the server name is cleared on the adapter and in the field, and the
		/// server cache is dropped. The first commit stores the new host; the second stores the
		/// cleared server after the connection has been reset.
		/// </summary>
		protected override void ComputerName_ValueSet(object sender, EventArgs e)
			{
			if (IsCommitting)
				{
				return;
				}

			IsCommitting = true;
			try
				{
				IDomainFieldDefinition host = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_ComputerName);
				OPCSource.HostName = (string)host.GetValue(ElementId);
				OPCSource.OPCServerName = String.Empty;

				OpcServerNames = null;

				Commit();
				ScadaSource.ResetConnection();

				IDomainFieldDefinition server = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_Server);
				server.SetValue(ElementId, String.Empty);

				Commit();
				}
			finally
				{
				IsCommitting = false;
				}
			}

		/// <summary>
		/// Each server becomes an entry whose key and value are both its name. If the adapter
		/// returns null, the list holds a single none entry with an empty value, and the cache
		/// stays null so the next call queries again.
		/// </summary>
		protected override IList GetOpcServerNames(IFieldDefinition fd, int id)
			{
			IList list = new ArrayList();

			if (OpcServerNames == null)
				{
				OnDatasourceOpening(this, EventArgs.Empty);
				try
					{
					OpcServerNames = OPCSource.GetServerList();
					}
				finally
					{
					OnDatasourceOpened(this, EventArgs.Empty);
					}
				}

			if (OpcServerNames != null)
				{
				for (int i = 0; i < OpcServerNames.Count; i++)
					{
					list.Add(new DictionaryEntryEx(OpcServerNames[i], OpcServerNames[i], DictionaryEntryExStringType.Key));
					}
				}
			else
				{
				list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], String.Empty, DictionaryEntryExStringType.Key));
				}

			return list;
			}

		/// <summary>
		/// Copies the chosen server into the adapter, commits, and then resets the connection so
		/// the next open uses that server.
		/// </summary>
		protected override void Server_ValueSet(object sender, EventArgs e)
			{
			IsCommitting = true;
			try
				{
				IDomainFieldDefinition server = (IDomainFieldDefinition)FieldDefinitionNamed(ModelingElementFields.OPCDatasource_Server);
				string s = (string)server.GetValue(ElementId);
				OPCSource.OPCServerName = s;

				Commit();
				ScadaSource.ResetConnection();
				}
			finally
				{
				IsCommitting = false;
				}
			}
		}
	}
