/*
 * An editor model over the external tool element manager. It defines four editable fields taken
 * from the manager's supported attributes. The command, arguments and initial directory fields
 * each get an extra edit command with localized text. Adding, editing and removing all follow one
 * flag, the manager's IsEditable, so turning editing off locks the whole list.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using System.Collections;

namespace Syrofen.Drawing.Control.Adapting
{
    public class ExternalToolEditorModel : DisconnectedObjectEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// The model name string and both managers are handed to the base class, which keeps them.
        /// </summary>
        public ExternalToolEditorModel(ExternalToolElementManager amanager, 
            NumericPresentationManager anpm)
          : base("ExternalToolEditorModel", amanager, anpm)
        { 
        }
        #endregion

        #region IEditorModel Implementation
        /// <summary>
        /// New items are allowed exactly when editing is, so no element can be added to a read-only
        /// manager.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return AllowEdit;
            }
        }

        /// <summary>Indicates if the model supports element editing.</summary>
        /// <return>
        /// <para>false - Editing is disabled.</para>
        /// <para>true  - Editing is enabled.</para>
        /// </return>
        /// <remarks>
        /// This method is used to determine if the element defined by the model is
        /// editable. If the method returns false then any attempt to edit the field
        /// values will be disabled.
        /// </remarks>
        public override bool AllowEdit
        {
            get
            {
                // The cast holds because the constructor only accepts an
                // ExternalToolElementManager.
                return ((ExternalToolElementManager)ElementManager).IsEditable;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return AllowEdit;
            }
        } 
        #endregion

        #region DisconnectedObjectEditorModelBase Overrides

        protected override void InitializeFieldDefinitions()
        {
            IField ifield;
            // Fields are looked up by attribute name. They are added in the order Label, command,
            // arguments, directory, which sets their order in FieldDefinitions.
            IDictionary dictfield = SupportedAttributeMap();

            //text Label
            ifield = (IField)dictfield["Label"];
            IFieldDefinition fielddefinition =
                FieldDefinition.NewFieldDefinition(this, ifield);
            FieldDefinitions.Add(fielddefinition);


            ifield = (IField)dictfield["CommandDisplayString"];
            fielddefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            // The command's caption comes from the current text manager under the EditCommand key.
            fielddefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditCommand"], new SimpleCommand(new CommandDelegate(HandleEditCommand))));
            FieldDefinitions.Add(fielddefinition);


            ifield = (IField)dictfield["Arguments"];
            fielddefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            fielddefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditArguments"], new SimpleCommand(new CommandDelegate(HandleEditArguments))));
            FieldDefinitions.Add(fielddefinition);


            ifield = (IField)dictfield["InitialDirectory"];
            fielddefinition = FieldDefinition.NewFieldDefinition(this, ifield);
            fielddefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditDirectory"], new SimpleCommand(new CommandDelegate(HandleEditDirectory))));
            FieldDefinitions.Add(fielddefinition);

        }
        #endregion

        #region Handlers
        /// <summary>
        /// Bound to the extra edit commands created in InitializeFieldDefinitions.
        /// </summary>
        private void HandleEditCommand() { }  
        
        private void HandleEditArguments(){}

        private void HandleEditDirectory(){}

        #endregion
    }
}
