/*
 * Edits the global user options that govern change-tracking prompts. It binds one boolean
 * show-prompt field and two pick-only choice fields, which set the default behaviour for new
 * projects and for opened projects. Each field is an ObjectAttributeModel over a property of the
 * edited element. Each choice field gets its list from a delegate that builds localized entries
 * and sorts them. Commit can first switch the prompt off and then hands over to the base commit.
 */
using System;
using BCrypt.Net;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using System.Collections;
using ChangeTrackingOptions = Syrofen.Framework.Application.OpenProjectChangeTracking;

namespace Syrofen.Framework.EditorModel
{
    // ******************************************************************
    public class ChangeTrackingPromptEditorModel : SingleElementEditorModelBase
    // ******************************************************************
    {
        #region Constructors

        /// <summary>
        /// resetShowPrompt only decides whether Commit turns the prompt flag off; it does not
        /// change the fields.
        /// </summary>
        public ChangeTrackingPromptEditorModel(Object aoElement, Boolean resetShowPrompt)
            : base("ChangeTrackingPromptEditorModel", aoElement)
        {
            ResetShowPrompt = resetShowPrompt;
        }
        #endregion
        #region Methods
        public override Int32 Commit()
        {
            // The flag is cleared before base.Commit runs. GlobalOptions is null when the element
            // is not an IGlobalUserOptions.
            if (ResetShowPrompt)
                GlobalOptions.ShowChangeTrackingOptionsPrompt = false;

            return base.Commit();
        }
        #endregion

        #region Methods
        protected override void InitializeFieldDefinitions()
        {

            IAttributeDefinition attributeDefinition = null;
            IField field = null;

            // Boolean field whose default is true, so the prompt is shown unless it has been
            // turned off.
            attributeDefinition = new DisconnectedAttributeDefinition("ShowChangeTrackingOptionsPrompt", typeof(bool), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ShowChangeTrackingOptionsPromptLabel", String.Empty, String.Empty, true);
            field = new ObjectAttributeModel(attributeDefinition, Element, "ShowChangeTrackingOptionsPrompt");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));


            // The option enum is stored as an int, and the default is AlwaysPrompt.
            attributeDefinition = new DisconnectedAttributeDefinition("DefaultChangeTrackingNewProject", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "DefaultChangeTrackingNewProjectLabel", String.Empty, String.Empty, (int)ChangeTrackingOptions.AlwaysPrompt);
            field = new ObjectAttributeModel(attributeDefinition, Element, "DefaultChangeTrackingNewProject");
            // The choice field just added sits at index Count - 1 and is configured in place. Key
            // holds the localized text shown to the user, Value holds the int that is stored,
            // PickOnly rejects free text, and DoMapping is off. The list comes from
            // GetNewPromptChangeTrackingChoices.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).DoMapping = false;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetNewPromptChangeTrackingChoices;


            // Same pattern as the new-project field, but for opened projects, with its own choice
            // delegate.
            attributeDefinition = new DisconnectedAttributeDefinition("DefaultChangeTrackingOpenProject", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "DefaultChangeTrackingOpenProjectLabel", String.Empty, String.Empty, (int)ChangeTrackingOptions.AlwaysPrompt);
            field = new ObjectAttributeModel(attributeDefinition, Element, "DefaultChangeTrackingOpenProject");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).DoMapping = false;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetOpenPromptChangeTrackingChoices;
        }

        /// <summary>
        /// Lists the element property names for this editor model.
        /// </summary>
        protected override String[] ElementProperties
        {
            get
            {
                return new String[]
            {
               "AlwaysPromptChangeTrackingOnNewProject",
               "AlwaysPromptChangeTrackingOnProjectOpen",
               "DefaultChangeTrackingNewProject",
               "DefaultChangeTrackingOpenProject",
            };
            }
        }

        #endregion
        #region Properties
        IGlobalUserOptions GlobalOptions
        {
            get
            {
                return Element as IGlobalUserOptions;
            }
        }

        Boolean ResetShowPrompt { get; set; }
        #endregion


        /// <summary>
        /// Offers three options for new projects: track, do not track, or prompt. Entries are
        /// sorted by their localized key text, so the order seen in the list depends on the current
        /// language.
        /// </summary>
        IList GetNewPromptChangeTrackingChoices(IFieldDefinition aifd, Int32 aintIdOrPosition)
        {
            ArrayList choices = new ArrayList();
            choices.Add(new DictionaryEntryEx(TextManager.Current["NewProjectChangeTracking_Track"], (int)ChangeTrackingOptions.Track, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["NewProjectChangeTracking_DoNotTrack"], (int)ChangeTrackingOptions.DoNotTrack, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["NewProjectChangeTracking_Prompt"], (int)ChangeTrackingOptions.AlwaysPrompt, DictionaryEntryExStringType.Key));
            choices.Sort(new StringKeyDictionaryEntryExComparer());

            return choices;
        }


        /// <summary>
        /// Offers the same three options for opened projects plus PromptOnceOlderModels, making
        /// four. It is sorted by localized text in the same way.
        /// </summary>
        IList GetOpenPromptChangeTrackingChoices(IFieldDefinition aifd, Int32 aintIdOrPosition)
        {
            ArrayList choices = new ArrayList();
            choices.Add(new DictionaryEntryEx(TextManager.Current["OpenProjectChangeTracking_Track"], (int)ChangeTrackingOptions.Track, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["OpenProjectChangeTracking_DoNotTrack"], (int)ChangeTrackingOptions.DoNotTrack, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["OpenProjectChangeTracking_AlwaysPrompt"], (int)ChangeTrackingOptions.AlwaysPrompt, DictionaryEntryExStringType.Key));
            choices.Add(new DictionaryEntryEx(TextManager.Current["OpenProjectChangeTracking_PromptOnce"], (int)ChangeTrackingOptions.PromptOnceOlderModels, DictionaryEntryExStringType.Key));
            choices.Sort(new StringKeyDictionaryEntryExComparer());

            return choices;
        }
    }
}
