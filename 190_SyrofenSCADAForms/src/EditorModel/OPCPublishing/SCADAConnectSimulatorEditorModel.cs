/*
 * Edits a single SCADAConnectSimulator support element through three fields: a use-local-machine
 * flag, a computer name and an OPC server on that computer. Host names and OPC server names are
 * cached in private properties. The host list is fetched only when the user runs the computer
 * field's extra "edit" command, while the server list is fetched lazily the first time server
 * choices are requested. Changing the flag or the computer name clears the server value and, in
 * most cases, drops the server cache, so the next choice request queries the current host.
 * IsCommitting keeps either value-set handler from running while one of them is already in
 * progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.Framework.Manager;

namespace Syrofen.SCADA.Forms.EditorModel.OPCPublishing
{
   public class SCADAConnectSimulatorEditorModel : DomainElementEditorModelBase
   {
      #region Constructors
      /// <summary>
      /// HostNames starts null, meaning no host list has been fetched yet; GetHostnames later
      /// replaces null with an empty list that holds at most the current value.
      /// </summary>
      public SCADAConnectSimulatorEditorModel(int dataSourceID, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, object ownerWindow)
         : base("SCADAConnectSimulator", (int)SupportElementType.SCADAConnectSimulator, manager, npm, channel, undomanager, project)
      {
         ElementIds.Add(dataSourceID);
         InitializePosition();
         HostNames = null;
      }
      #endregion Constructors

      // Return a collection of Unit fields
      public FieldCollection GetScadaUnitFields()
      {
         // Filters the manager's supported fields by the case-sensitive prefix "OPCUnit_", keeping
         // their original order; the result is empty when none match.
         FieldCollection result = new FieldCollection();
         FieldCollection supportedFields = Manager.SupportedFields();

         for (int i = 0; i < supportedFields.Count; i++)
         {
            IField currField = supportedFields[i];
            if (currField.Name.StartsWith("OPCUnit_"))
            {
               result.Add(currField);
            }
         }

         return result;
      }

      #region Properties
      public override bool AllowNew
      {
         get { return true; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      /// <summary>
      /// Removal is never offered for this element, while creating and editing always are.
      /// </summary>
      public override bool AllowRemove
      {
         get { return false; }
      }

      #endregion Properties
      // Methods from DomainElementEditorModelBase

      #region Protected Methods
      protected override void InitializeElementIds()
      {
         // Starts with an empty id collection; the constructor then adds the one element id being
         // edited.
         ElementIds = new HmIDCollection();
      }

      /// <summary>
      /// Each customization reads FieldDefinitions[Count - 1], so it must follow its own Add and
      /// come before the next field is added; the order is flag, computer name, server.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         IEditField editField = null;

         // The flag's ValueSet is hooked so that toggling it resets the computer and server
         // values.
         editField = EditableSupportElementField("SCADAConnectSimulator_UseLocalMachine");
         FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(UseLocalMachine_ValueSet);

         // The host choices are plain strings, so no display or value member is named; PickOnly
         // false lets the user type a host missing from the list, and GetHostReadOnly ties
         // editability to the flag.
         editField = EditableSupportElementField("SCADAConnectSimulator_ComputerName");
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = string.Empty;
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = string.Empty;
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = false;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ComputerName_ValueSet);
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(GetHostnames);
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate (GetHostReadOnly);

        // Fetches the host list at most once: the animation is stopped and HostListInitialized is
        // set in the finally block even if GetHostList throws, which also disables the command, so
        // a failed lookup is not retried. OnItemsChanged runs only after a successful fetch and
        // makes the choice list be re-read.
        CommandItem editComputerCommand = new CommandItem("edit", 
          new SimpleCommand(() =>
          {
             if (!HostListInitialized)
             {
               AnimationFormManager.Current.StartAnimation(TextManager.Current["RetrievingHosts"], Project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);

               try
               {
                  HostNames = new List<string> (GetHostList());
               }
               finally
               {
                  HostListInitialized = true;
                  AnimationFormManager.Current.StopAnimation();
               }

               OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            }
          }));

        // Enabled only until the first fetch attempt. The command is attached to the computer name
        // field, because the server field has not been added yet.
        editComputerCommand.EnabledDelegate = new SimpleBooleanDelegate(() =>
        {
          return !HostListInitialized;
        });

        ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(editComputerCommand);

         // Server choices are DictionaryEntryEx items whose Key is shown and whose Value is
         // stored; PickOnly true limits input to the listed servers.
         editField = EditableSupportElementField("SCADAConnectSimulator_Server");
         FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
         (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(GetOpcServerNames);
      }
      #endregion Protected Methods

      #region Private methods
      /// <summary>
      /// Gets the editable support element field.
      /// </summary>
      /// <param name="name">The name.</param>
      /// <returns></returns>
      IEditField EditableSupportElementField(string name)
      {
         // Yields null when the named field is not an IEditField.
         return ((ISupportElementManager)Manager).SupportElementField(name) as IEditField;
      }

      /// <summary>
      /// Gets the list hostnames for this server
      /// </summary>
      /// <returns></returns>
      private IList<string> GetHostList()
      {
         return OPCDataSourceConnection.GetHostList(null);
      }

      /// <summary>
      /// Gets the OPC server names from the given host
      /// </summary>
      /// <returns></returns>
      private IList<string> GetServerList()
      {
         // Reads the computer name currently entered, so the server list always reflects the
         // chosen host rather than a cached one.
         IDomainFieldDefinition fd = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_ComputerName") as IDomainFieldDefinition;
         string hostID = (string)fd.GetValue(this.ElementId);
         return OPCDataSourceConnection.GetOPCServerList(hostID, null);
      }

      #endregion Private methods

      #region Properties

      private IList<string> HostNames { get; set; }
      /// <summary>
      /// Null means the server list must be reloaded on the next GetOpcServerNames call.
      /// </summary>
      private IList<string> OpcServerNames { get; set; }
      /// <summary>
      /// Re-entrancy guard shared by both value-set handlers.
      /// </summary>
      private bool IsCommitting { get; set; }
      /// <summary>
      /// Set once, after the first host lookup attempt, whether or not it succeeded.
      /// </summary>
      private bool HostListInitialized { get; set; }

      #endregion properties

      #region Event Handlers
      protected void UseLocalMachine_ValueSet(object sender, EventArgs e)
      {
         if (IsCommitting)
         {
            return;
         }

         IsCommitting = true;

         try
         {
            IDomainFieldDefinition fd = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_UseLocalMachine") as IDomainFieldDefinition;
            bool useLocalHost = (bool)fd.GetValue(this.ElementId);

            IDomainFieldDefinition fdComputerName = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_ComputerName") as IDomainFieldDefinition;
            IDomainFieldDefinition fdServer = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_Server") as IDomainFieldDefinition;

            // set computer and server fields depending on use local host
            if (!useLocalHost) // clear computer and server
            {
               fdComputerName.SetValue(this.ElementId, string.Empty);
               fdServer.SetValue(this.ElementId, string.Empty);

               // Make sure server names get updated.
               OpcServerNames = null;
            }
            else // clear server, but leave computer alone
            {
               // The server cache is kept here, since the computer name is unchanged.
               fdServer.SetValue(this.ElementId, string.Empty);
            }
         }
         finally
         {
            // Commit runs in the finally block, so the cleared values are committed even if a
            // lookup above throws; IsCommitting is reset only afterwards, so any handler call made
            // during the commit returns early.
            this.Commit();
            IsCommitting = false;
         }
      }


      /// <summary>
      /// Returns a fresh ArrayList copy of HostNames, first appending the field's current value to
      /// the cache when it is missing. Example: with the cache {"PLANT1"}, the current value
      /// "plant1" matches and nothing is added, while "plant2" is appended and stays in the cache
      /// for later calls.
      /// </summary>
      protected IList GetHostnames(IFieldDefinition fd, int id)
      {
         string currentValue = (string)((IDomainFieldDefinition)fd).GetValue(id);

         IList hostnames = new ArrayList();

         // After this step HostNames is never null, so the list returned is empty rather than null
         // when nothing is known.
         if (HostNames == null)
         {
            HostNames = new List<string>();
         }

         // ensure that the current value is in the list
         if (HostNames != null && !String.IsNullOrEmpty(currentValue))
         {
            bool currentValueExists = false;

            for (int i = 0; i < HostNames.Count; i++)
            {
               // Both sides are lowercased with the invariant culture, so the match ignores case.
               if (HostNames[i].ToLowerInvariant() == currentValue.ToLowerInvariant())
               {
                  currentValueExists = true;
               }
            }

            if (!currentValueExists)
            {
               HostNames.Add(currentValue);
            }
         }

         // load the list
         if (HostNames != null && HostNames.Count > 0)
         {
            for (int i = 0; i < HostNames.Count; i++)
            {
               hostnames.Add(HostNames[i]);
            }
         }

         return hostnames;
      }

      /// <summary>
      /// Clears the server value and its cache when the host changes. Unlike
      /// UseLocalMachine_ValueSet, it does not call Commit; it only raises ItemsChanged in the
      /// finally block so that views refresh.
      /// </summary>
      protected void ComputerName_ValueSet(object sender, EventArgs e)
      {
         if (IsCommitting)
         {
            return;
         }

         IsCommitting = true;

         try
         {
            IDomainFieldDefinition fdServer = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_Server") as IDomainFieldDefinition;
            fdServer.SetValue(this.ElementId, string.Empty);

            // clear the server names cache
            OpcServerNames = null;
         }
         finally
         {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            IsCommitting = false;
         }
      }

      /// <summary>
      /// Each server name becomes both the key and the value. A null list from GetServerList
      /// produces a single "none" entry with an empty value and stays null, so the next call tries
      /// again; an empty list gives an empty result.
      /// </summary>
      protected IList GetOpcServerNames(IFieldDefinition fd, int id)
      {
         IList result = new ArrayList();

         if (OpcServerNames == null)
         {
            OpcServerNames = GetServerList();
         }

         if (OpcServerNames != null)
         {
            for (int i = 0; i < OpcServerNames.Count; i++)
            {
               result.Add(new DictionaryEntryEx(OpcServerNames[i], OpcServerNames[i], DictionaryEntryExStringType.Key));
            }
         }
         else
         {
            // no ranges are available.
            result.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], string.Empty, DictionaryEntryExStringType.Key));
         }

         return result;
      }

      /// <summary>
      /// The computer name is read-only while UseLocalMachine is false and editable while it is
      /// true.
      /// </summary>
      private bool GetHostReadOnly(IFieldDefinition fd, int id)
      {
        IDomainFieldDefinition fdLocal = ((IElementEditorModel)this).FieldDefinitionNamed("SCADAConnectSimulator_UseLocalMachine") as IDomainFieldDefinition;
        return !(bool)fdLocal.GetValue(id);
      }
      #endregion Event Handlers
   }
}
