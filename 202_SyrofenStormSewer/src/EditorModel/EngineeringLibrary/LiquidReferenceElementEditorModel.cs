/*
 * Builds the editable view of one liquid entry in an engineering library. The view holds the
 * entry's reference GUID and source, the manager's ElementID, Label and Notes fields, and three
 * unitized liquid properties read from the library. InitializeFieldDefinitions fixes the order of
 * these definitions, with the GUID and source fields at positions 0 and 1, which derived models
 * read by index. Both of those fields find their element through GetReference, which looks up the
 * current ElementId in the library each time it is called. Commit saves through the base class,
 * then through the library when that library is editable.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
   public class LiquidReferenceElementEditorModel : DomainElementEditorModelBase
   {
      public LiquidReferenceElementEditorModel(IModelingElementManager amanager,
         NumericPresentationManager anpm, DomainElementEventChannel achannel,
         UndoManager aundomanager, IDomainProject project, IApplicationModel aapplicationModel, bool isReadOnly)
         : base("LiquidReferenceElementEditorModel",
         104, amanager, anpm, achannel, aundomanager, project)
      {
         // Set once here and never changed afterwards; IsReadOnly exposes it and is virtual, so
         // derived classes may replace where the flag comes from.
         m_IsReadOnly = isReadOnly;
      }
      /// <summary>
      /// The library commit runs only after the base commit. It is skipped when Manager is null or
      /// the library reports that it is not editable, and the base return value is passed back
      /// unchanged either way.
      /// </summary>
      public override int Commit()
      {
         int retValue = base.Commit();

         if (EngineeringLibrary != null)
         {
            if (EngineeringLibrary.IsEditable)
            {
               EngineeringLibrary.Commit();
            }
         }

         // Notify drawing to update the labels accordingly
         OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));

         return retValue;
      }
      #region ElementEditorModelBase Overridden Properties
      public override bool AllowEdit
      {
         get
         {
            if (IsReadOnly)
            {
               return false;
            }
            return true;
         }
      }
      public override bool AllowNew
      {
         get { return !this.IsReadOnly; }
      }
      public override bool AllowRemove
      {
         get { return this.IsReadOnly && false; }
      }


      #endregion
      #region ILabeled Implementation
      /// <summary>
      /// Label corresponding with the ILabeled interface
      /// </summary>
      /// <returns></returns>
      public override string Label
      {
         get
         {
            // The display text is looked up by the element's Name lowered with the invariant
            // culture, so a Name of "Water" uses the key "water" whatever the user's locale.
            return TextManager.Current[this.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture)];
         }
      }
      #endregion

      #region Properties
      public virtual bool IsReadOnly
      {
         get { return m_IsReadOnly; }
      }
      /// <summary>
      /// Exposes the same Manager object under another name, without casting it.
      /// </summary>
      public IModelingElementManager Library
      {
         get
         {
            return this.Manager;
         }
      }
      #endregion

      private bool m_IsReadOnly;

      #region ElementEditorModelBase Overridden Method

      /// <summary>
      /// Each definition is appended and then adjusted through FieldDefinitions[Count - 1], so
      /// every adjustment must directly follow its Add. The first two additions must stay first,
      /// because LiquidReferencePropertyEditorModel reads positions 0 and 1 expecting them.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {

         IEditField lefEngineeringReferenceField = null;

         // The GUID field gets GetReference as a delegate rather than a resolved reference, so it
         // follows whatever ElementId is current when it is read. Its default is 0 and it is made
         // read-only.
         IField thelefEngineeringReferenceGuidField = new EngineeringReferenceGuidField(GetReference);
         this.FieldDefinitions.Add(new DomainFieldDefinition(this, thelefEngineeringReferenceGuidField, thelefEngineeringReferenceGuidField.Name, 0));
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;


         // The library source field resolves its reference the same way, with an empty-string
         // default, and is also read-only.
         IField thelefEngineeringLibrarySourceField = new EngineeringLibrarySourceField(GetReference);
         this.FieldDefinitions.Add(new DomainFieldDefinition(this, thelefEngineeringLibrarySourceField, thelefEngineeringLibrarySourceField.Name, ""));
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

         //Element ID
         lefEngineeringReferenceField = (IEditField)this.Manager.ModelingElementField("ElementID");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         // ElementID and Label come from the manager's own fields and are forced read-only after
         // adding, whatever the underlying field allows.
         this.FieldDefinitions.Add(new DomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, 0));
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;//Always ReadOnly

         //Label
         lefEngineeringReferenceField = (IEditField)this.Manager.ModelingElementField("Label");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         this.FieldDefinitions.Add(new DomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, lefEngineeringReferenceField.DefaultValue));
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;//Always ReadOnly

         //Notes
         lefEngineeringReferenceField = (IEditField)this.Manager.ModelingElementField("Notes");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         // Notes stays editable and also gets an extra "edit" command that runs EditNotes.
         this.FieldDefinitions.Add(new DomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, lefEngineeringReferenceField.DefaultValue));
         ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditNotes)));


         //Kinematic Viscosity
         lefEngineeringReferenceField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("KinematicViscosity");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         // The three physical properties come from the library's fields, not the manager's. They
         // are wrapped as unitized definitions whose formatter is looked up by the lower-cased
         // name of a StandardNumericFormatters member, so KinematicViscosity maps to the key
         // "kinematicviscosity".
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, lefEngineeringReferenceField.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.KinematicViscosity.ToString().ToLowerInvariant()]));

         //Specific Gravity
         lefEngineeringReferenceField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("SpecificGravity");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         // Specific gravity uses the Ratio formatter rather than one of its own.
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, lefEngineeringReferenceField.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Ratio.ToString().ToLowerInvariant()]));

         //Temperature
         lefEngineeringReferenceField = (IEditField)this.EngineeringLibrary.EngineeringLibraryField("Temperature");
         lefEngineeringReferenceField.Category = "Liquidproperties";
         this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, lefEngineeringReferenceField, lefEngineeringReferenceField.Name, lefEngineeringReferenceField.DefaultValue, this.NumericPresentationManager[StandardNumericFormatters.Temperature.ToString().ToLowerInvariant()]));
      }
      #endregion

      #region Action Methods
      private void EditNotes()
      {
         // Both the presenter's application model and the owner window come from the active
         // project, not from the application model passed to the constructor.
         NotesFieldEditorFormModel presenter = new NotesFieldEditorFormModel(ActiveProject().ProjectManager.ApplicationModel, this);
         NotesFieldEditorForm form = new NotesFieldEditorForm(presenter);
         FormLibrary.ShowDialog(form, ActiveProject().ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true);
      }

      #endregion

      #region Support Methods
      /// <summary>
      /// Resolves the library element for the current ElementId and casts it. The cast throws if
      /// that element is not an IEngineeringReference, and a null lookup result passes through as
      /// null.
      /// </summary>
      private IEngineeringReference GetReference()
      {
         return (IEngineeringReference)this.EngineeringLibrary.Element(this.ElementId);
      }

      /// <summary>
      /// Gives Manager as a library: it throws InvalidCastException when Manager is another kind of
      /// manager, and yields null when Manager is null, which is the case Commit checks for.
      /// </summary>
      private IEngineeringLibrary EngineeringLibrary
      {
         get { return (IEngineeringLibrary)this.Manager; }

      }
      #endregion

   }
}
