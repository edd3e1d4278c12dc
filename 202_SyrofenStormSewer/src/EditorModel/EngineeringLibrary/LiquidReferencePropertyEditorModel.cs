/*
 * Adapts the liquid reference editor model for a property grid, showing one library reference and
 * committing the engineering library whenever one of its editable fields is set. The constructor
 * records its own read-only flag and hooks the commit handler onto Notes and the three unitized
 * property fields. It then narrows the model to the single reference id. Dispose unhooks the same
 * four handlers, and FilteredFieldDefinitions picks which of the base model's definitions the grid
 * receives.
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
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
   [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
   public class LiquidReferencePropertyEditorModel : LiquidReferenceElementEditorModel, IPropertyGridEditorModel
   {
      #region Constructors
      public LiquidReferencePropertyEditorModel(int referenceID, IModelingElementManager amanager,
        NumericPresentationManager anpm, DomainElementEventChannel achannel,
         UndoManager aundomanager, IDomainProject project, IApplicationModel aapplicationModel, bool isReadOnly)
         : base(amanager, anpm, achannel, aundomanager, project, aapplicationModel, isReadOnly)
      {
         // This class keeps its own flag and overrides IsReadOnly to return it. Until this
         // assignment runs the field holds false, so any read of IsReadOnly during the base
         // constructor sees false.
         m_IsReadOnly = isReadOnly;
         // Fields are found by name, so they must already exist; a name with no definition would
         // throw when subscribing.
         InitializePropertyGridEvents();
         ElementIds.Clear();
         ElementIds.Add(referenceID);
         InitializePosition();
      }

      #region Overridden methods
      public override void Dispose()
      {
         base.Dispose();
         DisposePropertyGridEvents();
      }

      #endregion

      #region Interface Methods
      /// <summary>
      /// Positions 0 and 1 are the reference GUID and library source definitions that the base
      /// model adds first. The rest are found by name, and ElementID is left out of the returned
      /// list.
      /// </summary>
      public IList FilteredFieldDefinitions()
      {
         //Hide Name, Drawing Label Format, and Container
         IList fieldList = new ArrayList(2);

         fieldList.Add(this.FieldDefinitions[0]);
         fieldList.Add(this.FieldDefinitions[1]);
         fieldList.Add(this.FieldDefinitionNamed("Label"));
         fieldList.Add(this.FieldDefinitionNamed("Notes"));   
         fieldList.Add(this.FieldDefinitionNamed("KinematicViscosity"));
         fieldList.Add(this.FieldDefinitionNamed("SpecificGravity"));
         fieldList.Add(this.FieldDefinitionNamed("Temperature"));

         return fieldList;
      }

      #endregion

      #endregion
      #region ElementEditorModelBase Overridden properties
      public override bool AllowEdit
      {
         get { return !IsReadOnly;}
      }
      public override bool AllowNew
      {
         get { return !IsReadOnly;}
      }
      public override bool AllowRemove
      {
         get { return !IsReadOnly;}
      }
      #endregion

      private bool m_IsReadOnly;
      public override bool IsReadOnly
      {
         get { return m_IsReadOnly; }
      }

      #region Property Grid Event Methods

      /// <summary>
      /// Only the four hooked fields reach this handler, so an edit to any of them commits the
      /// whole library at once.
      /// </summary>
      protected void HandleValueSet(object sender, EventArgs e)
      {
         // Update model
         ((IEngineeringLibrary)this.Manager).Commit();
      }

      protected void InitializePropertyGridEvents()
      {
         ((DomainFieldDefinition)this.FieldDefinitionNamed("KinematicViscosity")).ValueSet += HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("SpecificGravity")).ValueSet += HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("Temperature")).ValueSet += HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("Notes")).ValueSet += HandleValueSet;
      }


      /// <summary>
      /// Must name exactly the fields that InitializePropertyGridEvents hooked, or a handler stays
      /// attached after disposal.
      /// </summary>
      protected void DisposePropertyGridEvents()
      {
         ((DomainFieldDefinition)this.FieldDefinitionNamed("KinematicViscosity")).ValueSet -= HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("SpecificGravity")).ValueSet -= HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("Temperature")).ValueSet -= HandleValueSet;
         ((DomainFieldDefinition)this.FieldDefinitionNamed("Notes")).ValueSet -= HandleValueSet;
      }

      #endregion     
   }
}
