/*
 * Presents a single inlet engineering-library entry in a property grid and writes each edit
 * straight back to the library. The constructor hooks a commit handler onto the ValueSet event of
 * every field definition present at that time, then narrows the model to the one library reference
 * id it was given. Dispose removes those handlers again. Editing, adding and removing depend only
 * on IsReadOnly.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
   [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
   public class InletEngineeringPropertyGridEditorModel : InletLibraryElementEditorModel, IPropertyGridEditorModel
   {
      public InletEngineeringPropertyGridEditorModel(IModelingElementManager amanager,
         Syrofen.Framework.Manager.NumericPresentationManager anpm, DomainElementEventChannel achannel,
         UndoManager aundomanager, IDomainProject domainProject, IApplicationModel appModel, int aintLibraryReferenceId, bool isReadOnly)
         : base(amanager, anpm, achannel, aundomanager, domainProject, appModel, isReadOnly)
      {
         // Only definitions already in FieldDefinitions at this point get the handler; a
         // definition added later would not commit when edited.
         InitializePropertyGridEvents();
         // Drops whatever ids were set up before, so the model covers exactly the one library
         // reference id passed in. InitializePosition is called only after the list holds that
         // single id.
         ElementIds.Clear();
         ElementIds.Add(aintLibraryReferenceId);
         InitializePosition();
      }
      #region Overrides

      public override void Dispose()
      {
         base.Dispose();
         DisposePropertyGridEvents();
      }

      #endregion
      #region Interface Methods
      public IList FilteredFieldDefinitions()
      {
         return FilteredFieldDefinitionsImpl();
      }
      #endregion

      #region ElementEditorModelBase Overridden properties
      public override bool AllowEdit
      {
         get { return !IsReadOnly; }
      }
      public override bool AllowNew
      {
         get { return !IsReadOnly; }
      }
      public override bool AllowRemove
      {
         get { return !IsReadOnly; }
      }
      #endregion
      #region ElementEditorModelBase Overridden Methods
      /// <summary>
      /// Starts with an empty id collection, which the constructor then fills with the single
      /// reference id.
      /// </summary>
      protected override void InitializeElementIds()
      {
         ElementIds = new HmIDCollection();
      }
      #endregion
      #region Property Grid Event Methods

      /// <summary>
      /// Runs on every field value set and commits the whole engineering library, so each grid edit
      /// is saved at once rather than in a batch. The cast throws if Manager is not an
      /// IEngineeringLibrary.
      /// </summary>
      protected void HandleValueSet(object sender, EventArgs e)
      {
         // Update model
         ((IEngineeringLibrary)this.Manager).Commit();
      }

      protected void InitializePropertyGridEvents()
      {
         foreach (DomainFieldDefinition dfd in this.FieldDefinitions)
         {
            dfd.ValueSet += HandleValueSet;
         }

      }


      /// <summary>
      /// Walks the current FieldDefinitions, so it unhooks the same handlers only if that list is
      /// unchanged since construction.
      /// </summary>
      protected void DisposePropertyGridEvents()
      {
         foreach (DomainFieldDefinition dfd in this.FieldDefinitions)
         {
            dfd.ValueSet -= HandleValueSet;
         }
      }

      #endregion
   }
}
