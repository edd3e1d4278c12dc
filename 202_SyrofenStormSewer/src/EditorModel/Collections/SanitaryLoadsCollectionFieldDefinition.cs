/*
 * Describes an element's sanitary loads collection as a field, so it can be shown as a count,
 * edited as a table and cleaned up when a row is deleted. The collection opens in a
 * SanitaryLoadsCollectionTableEditorModel. That model is built from the row list passed in, the
 * attribute cast to ISanitaryLoadsCollectionField, the owning element's editor model and the
 * project saved by the constructor. Deleting a row uses the list manager of the current table
 * editor model to find out whether the row holds a hydrograph. If it does, the field is asked to
 * remove that hydrograph for the element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
   public class SanitaryLoadsCollectionFieldDefinition : InflowListCollectionFieldDefinition
   {
      /// <summary>
      /// Not passed to the base constructor; kept here so NewTableEditorModelFor can hand the
      /// project, and its application model, to each new table editor model.
      /// </summary>
      private IDomainProject m_project;

      public SanitaryLoadsCollectionFieldDefinition(String name, Type collectionType, IElementEditorModel editorModel,
        NumericPresentationManager npm, IField attribute, String attributeName, IDomainProject project,
        CollectionEventArgs arguments)
         : base(name, collectionType, editorModel, npm, attribute, attributeName, arguments)
      {
         m_project = project;
      }

      public override String GetTabularReportDisplayValue(Int32 aintPosition)
      {
         // The count picks one of three localized texts: 0 gives the zero-items text and 1 the
         // one-item text. Any other count, such as 4, is passed as the string "4" into the
         // many-items text.
         Int32 num = CollectionCountAt(aintPosition);
         if (num == 0)
         {
            return TextManager.Current["CollectionZeroItems"];
         }
         else if (num == 1)
         {
            return TextManager.Current["CollectionOneItem"];
         }
         else
         {
            // Formatting with the invariant culture keeps the inserted count's digits the same
            // whatever the user's locale is.
            return TextManager.Current["CollectionMoreItems",
               num.ToString(System.Globalization.CultureInfo.InvariantCulture)];
         }
      }

      /// <summary>
      ///  Additional clean up stuff for deleting hydrograph
      /// </summary>
      /// <exception cref="System.NotSupportedException">When the collection is empty</exception>
      public override void DeleteHydrograph(Int32 index)
      {
         // Throws an invalid cast exception if the attribute is not a sanitary loads collection
         // field.
         ISanitaryLoadsCollectionField sanitaryLoadsCollectionField = ((ISanitaryLoadsCollectionField)Attribute);

         // Assumes the current table editor model derives from
         // CollectionFieldListManagerEditorModelBase, which gives access to the rows' fields.
         ICollectionFieldListManager listManager = ((CollectionFieldListManagerEditorModelBase)CollectionTableEditorModel).CollectionFieldListManager;
         IField sanitaryHydrographIndexField = listManager.Field("SanitaryHydrographType_HydrographIndex");

         // An empty list is rejected before any row value is read, so no field is asked for a row
         // that does not exist.
         if (listManager.Count < 1)
            throw new NotSupportedException("Count must be > 0");

         IField loadDefinitionField = listManager.Field("LoadDefinition");

         // The row's load definition decides the cleanup; pattern and unit load rows need nothing
         // beyond the base deletion.
         LoadDefinitionEnum loadDefinitionEnum = (LoadDefinitionEnum)loadDefinitionField.GetValue(index);

         if (loadDefinitionEnum == LoadDefinitionEnum.SanitaryHydrographType)
         {
            // The hydrograph is found by the index stored in the row together with the element id,
            // not by the row's position in the list.
            int indexOfHydrograph = (int)sanitaryHydrographIndexField.GetValue(index);
            sanitaryLoadsCollectionField.DeleteHydrographFor(((IDomainElementEditorModel)EditorModel).ElementId, indexOfHydrograph);
         }
      }

      /// <summary>
      /// Typed view of the same attribute that DeleteHydrograph and NewTableEditorModelFor cast.
      /// </summary>
      public ISanitaryLoadsCollectionField InflowListCollectionField
      {
         get
         {
            return (ISanitaryLoadsCollectionField)Attribute;
         }
      }

      protected override Object GetAttributeValue(Int32 aid)
      {
          // Adds nothing to the base lookup.
          return base.GetAttributeValue(aid);
      }

      protected override ITableEditorModel NewTableEditorModelFor(Object acollection)
      {
         // The collection argument must be an ICollectionFieldListManager. Fresh collection
         // arguments are built from the project's application model rather than reusing those
         // given to this definition.
         return new SanitaryLoadsCollectionTableEditorModel((ICollectionFieldListManager)acollection,
            Name, NumericPresentationManager, (ISanitaryLoadsCollectionField)Attribute, (IDomainElementEditorModel)EditorModel,
            Project, this, new CollectionEventArgs(Project.ProjectManager.ApplicationModel));
      }

      private IDomainProject Project
      {
         get
         {
            return m_project;
         }
      }
   }
}
