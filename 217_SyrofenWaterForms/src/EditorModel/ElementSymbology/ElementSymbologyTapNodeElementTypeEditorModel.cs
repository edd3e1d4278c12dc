/*
 * Symbology editor model for tap node element types that adds a "ShowAttachedLinkDecorations"
 * boolean field to the inherited node fields. Building the fields records the field's
 * last-known-good value. HandleValueSet raises a changed flag only when a new value differs from
 * it. When the instance is also a property grid model, its ItemsChanged handler sends the pending
 * value to the feature annotation manager for the project's active symbology definition, clears
 * the flag and marks the model dirty. A change is therefore recorded on set and applied only on
 * the next ItemsChanged event.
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
   public class ElementSymbologyTapNodeElementTypeEditorModel : ElementSymbologyNodeElementTypeEditorModel
   {
      #region Constructors

      public ElementSymbologyTapNodeElementTypeEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel, int position, IFeatureAnnotationManager featureManager, ElementSymbologyManagerCollection managerCollection)
         : base(listManager, name, domainApplicationModel, position, featureManager, managerCollection)
      { }

      #endregion Constructors

      #region Fields
      /// <summary>
      /// Pending-change flag: set by HandleValueSet on a real change and cleared by the
      /// ItemsChanged handler after applying it.
      /// </summary>
      private bool m_showAttachedLinkDecorationsChanged;
      /// <summary>
      /// Last-known-good value; it starts true and is replaced by the field's value when the field
      /// definitions are built.
      /// </summary>
      bool m_showAttachedLinkDecorationsLKG = true;
      #endregion

      #region Properties
      /// <summary>
      /// Returns a new property-grid model on every get, passing along this model's list manager,
      /// name, position and managers.
      /// </summary>
      public override IPropertyGridEditorModel PropertyEditorModel
      {
         get { return new ElementSymbologyTapNodeElementTypePropertyEditorModel((IElementListManager)ListManager, Name, DomainApplicationModel, Position, FeatureAnnotationManager, ElementSymbologyManagerCollection); }
      }
      public override int ElementTypeID
      {
         get { return (int)Syrofen.Domain.ElementTypes.Tap; }
      }
      #endregion

      #region Protected Methods
      /// <summary>
      /// Non-grid instances skip the subscription, so only the property subclass ever applies the
      /// decoration setting through ItemsChanged.
      /// </summary>
      protected override void InitializeEvents()
      {
         // When this object is an IPropertyGridEditorModel
         if (this is IPropertyGridEditorModel)
            ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyTapNodeElementTypeEditorModel_ItemsChanged);

         base.InitializeEvents();
      }

      protected override void InitializeFieldDefinitions()
      {
         base.InitializeFieldDefinitions();

         IFieldDefinition fieldDefinition = NewShowAttachedLinkDecorationsFieldDefinition();
         FieldDefinitions.Add(fieldDefinition);
         // Seeding from the freshly built field keeps the initial value from being mistaken for a
         // user change.
         m_showAttachedLinkDecorationsLKG = (bool)((IBindingFieldDefinition)fieldDefinition).Value;
      }

      protected IFieldDefinition NewShowAttachedLinkDecorationsFieldDefinition()
      {
         IField field = FieldNamed("ShowAttachedLinkDecorations");
         // The label comes from the tap-node-specific text resource, not the SCADA one.
         DomainFieldDefinition fieldDefinition = new DomainFieldDefinition(this, field, field.Name, true);
         fieldDefinition.Label = TextManager.Current["TapNodeShowAttachedLinkDecorationsLabel"];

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
               // Re-setting an unchanged value, such as false when the last-known-good value is
               // false, leaves the flag clear, so the next ItemsChanged does nothing.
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

      void ElementSymbologyTapNodeElementTypeEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         if (m_showAttachedLinkDecorationsChanged)
         {
            // Pushes the setting for this element type in the active symbology definition;
            // CurrentProject must be an IMappingProject for the cast to succeed.
            FeatureAnnotationManager.ShowFeatureConnectionForElementType(CurrentProject, ((IMappingProject)CurrentProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID, ElementTypeID, m_showAttachedLinkDecorationsLKG);
            m_showAttachedLinkDecorationsChanged = false;
            MakeDirty();
         }
      }
      #endregion
   }
}
