/*
 * Symbology editor model for SCADA element types that adds a "ShowAttachedLinkDecorations" boolean
 * field to the inherited node fields. The field's last-known-good value is captured when the
 * fields are built. HandleValueSet compares each new value against it and raises a changed flag
 * only on a real change. When the instance is also a property grid model, an ItemsChanged handler
 * later pushes the pending value to the feature annotation manager for the active symbology
 * definition, clears the flag and marks the model dirty. So a change is recorded first and applied
 * only at the next ItemsChanged event.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.ElementSymbology
{
   public class ElementSymbologyScadaElementTypeEditorModel : ElementSymbologyNodeElementTypeEditorModel
   {
      #region Constructors
      public ElementSymbologyScadaElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection managerCollection)
         : base(listManager, name, domainApplicationModel, position, featureManager, managerCollection)
      { }
      #endregion

      #region Fields
      /// <summary>
      /// Set by HandleValueSet when the value differs from the last-known-good one, and cleared
      /// once the ItemsChanged handler has applied it.
      /// </summary>
      private bool m_showAttachedLinkDecorationsChanged;
      /// <summary>
      /// Last-known-good value; it starts true and is overwritten from the field definition in
      /// InitializeFieldDefinitions.
      /// </summary>
      bool m_showAttachedLinkDecorationsLKG = true;
      #endregion

      #region Properties
      /// <summary>
      /// Each get builds a new property-grid model that carries this model's list manager, name,
      /// position and managers.
      /// </summary>
      public override IPropertyGridEditorModel PropertyEditorModel
      {
         get { return new ElementSymbologyScadaElementTypePropertyEditorModel((IElementListManager)ListManager, Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection); }
      }

      public override int ElementTypeID
      {
         get { return (int)Syrofen.Domain.ElementTypes.Scada; }
      }
      #endregion

      #region Protected Methods

      /// <summary>
      /// Only instances that also implement IPropertyGridEditorModel subscribe, such as the
      /// property subclass. A plain type model therefore never pushes the setting to the feature
      /// annotation manager.
      /// </summary>
      protected override void InitializeEvents()
      {
         if (this is IPropertyGridEditorModel)
            ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyScadaElementTypeEditorModel_ItemsChanged);

         base.InitializeEvents();
      }

      protected override void InitializeFieldDefinitions()
      {
         base.InitializeFieldDefinitions();

         IFieldDefinition fieldDefinition = NewShowAttachedLinkDecorationsFieldDefinition();
         FieldDefinitions.Add(fieldDefinition);
         // Seeding the last-known-good value from the new field means that opening the editor does
         // not itself count as a change.
         m_showAttachedLinkDecorationsLKG = (bool)((IBindingFieldDefinition)fieldDefinition).Value;
      }

      protected IFieldDefinition NewShowAttachedLinkDecorationsFieldDefinition()
      {
         IField field = FieldNamed("ShowAttachedLinkDecorations");
         DomainFieldDefinition fieldDefinition = new DomainFieldDefinition(this, field, field.Name, true);
         fieldDefinition.Label = TextManager.Current["ScadaElementShowAttachedLinkDecorationsLabel"];

         return fieldDefinition;
      }

      protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
      {
         base.HandleValueSet(afielddefinitionbase);

         string name = afielddefinitionbase.Name;

         switch (name)
         {
            case "ShowAttachedLinkDecorations":
               var showAttachedLinkDecorations = (bool)((IBindingFieldDefinition)afielddefinitionbase).Value;
               // Setting the same value again leaves the flag unset, so nothing is pushed on the
               // next ItemsChanged. For example, true when the last-known-good value is already
               // true.
               if (showAttachedLinkDecorations != m_showAttachedLinkDecorationsLKG)
               {
                  m_showAttachedLinkDecorationsLKG = showAttachedLinkDecorations;
                  m_showAttachedLinkDecorationsChanged = true;
               }
               break;
         }
      }
      #endregion

      #region Event Handlers
      void ElementSymbologyScadaElementTypeEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (m_showAttachedLinkDecorationsChanged)
         {
            // Applies the value to the current project's active symbology definition for this
            // element type; the cast requires CurrentProject to be an IMappingProject.
            FeatureAnnotationManager.ShowFeatureConnectionForElementType(CurrentProject, ((IMappingProject)CurrentProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID, ElementTypeID, m_showAttachedLinkDecorationsLKG);
            m_showAttachedLinkDecorationsChanged = false;
            MakeDirty();
         }
      }
      #endregion
   }
}
