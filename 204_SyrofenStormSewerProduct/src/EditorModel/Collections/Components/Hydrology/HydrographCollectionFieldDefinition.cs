using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology
{
   /// <summary>
   /// Collection field whose table is a HydrographCollectionTableEditorModel bound to the parent
   /// editor model.
   /// </summary>
   public class HydrographCollectionFieldDefinition : CollectionDomainFieldDefinition
   {
      #region Constructors
      /// <summary>
      /// As the EditorModel of a DomainState changes, this class is responsible for creating a CollectionEditorModel based on that EditorModel,
      /// so that it accurately represents the collection represented by the editor model.
      /// </summary>
      /// <param name="acollectionEditorModelName">Name of the CollectionEditorModel that will be created and presented in this field definition for the parent EditorModel</param>
      /// <param name="acollectionEditorType">Type of the CollectionEditorModel that will be created and presented in this field definition for the parent EditorModel</param>
      /// <param name="aeditormodel">Parent editor model that contains this field</param>
      /// <param name="anpm">NumericPresentationManager.</param>
      /// <param name="acollectionField">Collection FieldListManager that manages a specific collection</param>
      /// <param name="aname">Name of the field definition</param>
      /// <param name="aobjectDefaultValue">Default value for the field</param>
      /// <param name="e">Collection arguments or selections</param>
      public HydrographCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType,IElementEditorModel aeditormodel,  NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue,CollectionEventArgs e) : base(acollectionEditorModelName,acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue,e)
      {
      }
      #endregion

      #region Methods
      /// <summary>
      /// The parent editor model is passed in, and the table needs it to read the start time and
      /// increment; a parent that is not a HydrographListViewEditorModel fails the cast in that
      /// constructor.
      /// </summary>
      protected override ITableEditorModel NewTableEditorModelFor(object acollection)
      {
         return new HydrographCollectionTableEditorModel((ICollectionFieldListManager)acollection, this.Name, this.NumericPresentationManager, this.EditorModel,CollectionArguments);
      }
      #endregion
   }
}
