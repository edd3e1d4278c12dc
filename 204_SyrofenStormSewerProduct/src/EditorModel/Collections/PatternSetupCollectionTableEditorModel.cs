/*
 * Keeps a table that pairs each unit sanitary load with a pattern choice, in step with the load
 * list held by a static manager. The static UnitSanitaryLoadManager and PatternManager must be set
 * before field definitions are built or Populate runs, because both read them, and every instance
 * shares them. Populate fills an empty table with one row per load ID. Otherwise it appends rows
 * for new load IDs and removes rows whose load ID is no longer listed. Rows come only from
 * Populate: the grid can edit them but not add or remove them, and the load column itself is
 * read-only.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
   #region Using Directives

#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;


using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
#endregion
   #endregion
   public class PatternSetupCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
   {

      /// <summary>
      /// Static, so setting either manager affects every instance of this model.
      /// </summary>
      static ISupportElementManager m_managerPattern;
      static ISupportElementManager m_managerUnitSanitaryLoad;

      #region Constructors  

      public PatternSetupCollectionTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, CollectionEventArgs arguments)
         : base(aicflm, stringName, anpm, arguments)
      { 

      }


      #endregion Constructors  

      #region Methods  
      /// <summary>
      /// Public entry point that syncs the rows with the current unit sanitary load list.
      /// </summary>
      public void Populate()
      {
         PopulateImpl();
      }


      #endregion  Methods  

      #region Properties  
      public static ISupportElementManager PatternManager
      {
         get
         {
            return m_managerPattern;
         }
         set
         {
            m_managerPattern = value;
         }
      }

      public static ISupportElementManager UnitSanitaryLoadManager
      {
         get
         {
            return m_managerUnitSanitaryLoad;
         }
         set
         {
            m_managerUnitSanitaryLoad = value;
         }
      }

      /// <summary>
      /// New rows are blocked in the grid because Populate derives the row set from the load
      /// manager.
      /// </summary>
      public override bool AllowNew
      {
         get { return false; }
      }

      public override bool AllowEdit
      {
         get { return true; }
      }

      public override bool AllowRemove
      {
         get { return false; }
      }

      #endregion  Properties  

      #region Private

      protected override void InitializeFieldDefinitions()
      {
         IEditField editField = null;

         // Setup Collection values for Unit Sanitary Load
         editField = (IEditField) CollectionFieldListManager.Field("PatternSetupCollection_SetupUnitLoad");

         // The load choice lists UnitSanitaryLoadManager elements by label only, and the
         // definition is made read-only just after, so a row's load cannot be changed.
         this.FieldDefinitions.Add(
            Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
            editField.Name,
            this,
            editField,
            UnitSanitaryLoadManager,
            ElementIdentifierFormat.LabelOnly));

         ((ChoiceDomainFieldDefinition)FieldDefinitions[(FieldDefinitions.Count - 1)]).ReadOnly = true;

         // Setup Collection values for Patterns
         IEditField fieldPatternList = (IEditField) CollectionFieldListManager.Field("PatternSetupCollection_SetupPattern");
         // The pattern field is wrapped in a ReferenceField before it is handed to the choice
         // definition.
         editField = new Syrofen.Domain.ModelingObjects.ReferenceField(fieldPatternList);
         // Offers the pattern manager's elements plus an extra entry built from the localized
         // "fixed" text and the value 0. With ChoiceDisplayMember "Key" and ChoiceValueMember
         // "Value" set below, the grid shows each entry's key text and stores its value.
         var modelingManagerWrapper = new ModelingElementManagerWrapper(PatternManager, false, new DictionaryEntryEx(TextManager.Current["fixed"], 0, DictionaryEntryExStringType.Key), ElementIdentifierFormat.LabelOnly);
         this.FieldDefinitions.Add(
             Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(
                editField.Name,
                this,
                editField,
                modelingManagerWrapper.NewChoicesDelegate(),
                true,
                DBNull.Value));

         ((ChoiceDomainFieldDefinition)FieldDefinitions[(FieldDefinitions.Count - 1)]).ChoiceDisplayMember = "Key";
         ((ChoiceDomainFieldDefinition)FieldDefinitions[(FieldDefinitions.Count - 1)]).ChoiceValueMember = "Value";
      }

      protected override void InitializeColumnDefinitions()
      {
         // Both columns use width 15; the load column comes first.
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("PatternSetupCollection_SetupUnitLoad"), 15));
         ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(FieldDefinitionNamed("PatternSetupCollection_SetupPattern"), 15));
      }

      /// <summary>
      /// Needs UnitSanitaryLoadManager to be set, since ElementIDs is called on it before anything
      /// else.
      /// </summary>
      private void PopulateImpl()
      {
         HmIDCollection l_usl = UnitSanitaryLoadManager.ElementIDs();

         // On an empty table, each load ID becomes a row whose first value is that ID and the
         // remaining three are null. The batch edit brackets all the adds.
         if (Count == 0)
         {
            // Initial population based on UnitSanitaryLoadManager list
            BeginBatchEdit();
            foreach (int UsUId in l_usl)
            {
               this.BatchAddNew(new object[] { UsUId, null, null, null });
            }
            EndBatchEdit();
         }
         else
         {
            //UnitLoadId removal
            IField supportFieldDefinition = CollectionFieldListManager.Field("PatternSetupCollection_SetupUnitLoad");

            IList indiciesForRemoval = new ArrayList(Count);
            // Read once here and keyed by row index. A row counts as matched only if it has a
            // non-null entry in this dictionary.
            IDictionary unitLoadValues = supportFieldDefinition.GetValues();
            bool unitLoadIdFound = false;

            // first, go through the current values of the colleciton and use those to add new members
            BeginBatchEdit();

            // For each master ID, scans the rows for an equal load value. The flag is reset after
            // every ID, so each search starts from false. For example, with master [5, 8] and
            // existing rows [5], 8 is not found, so a row {8, null} is appended.
            foreach (int intLUId in l_usl)
            {
               for (int i = 0; i < Count; i++)
               {
                  // The Contains and null checks skip rows that have no load value before the int
                  // cast, which would otherwise throw.
                  if (unitLoadValues.Contains(i) && unitLoadValues[i] != null)
                  {
                     int nextunitLoadId = (int) unitLoadValues[i];

                     if (nextunitLoadId == intLUId)
                     {
                        unitLoadIdFound = true;
                        break;
                     }
                  }

               }
               if (unitLoadIdFound == false)
               {
                  BatchAddNew(new object[] { intLUId, null });
               }
               unitLoadIdFound = false;
            }

            EndBatchEdit();


            // the collection has members that aren't found in the master list, those need to be removed
            for (int i = 0; i < Count; i++)
            {
               // Marks rows whose load ID is missing from the master list. For example, rows [5,
               // 9] with master [5, 8] mark index 1.
               if (unitLoadValues.Contains(i) && unitLoadValues[i] != null)
               {
                  int intCurrentLUId = (int) unitLoadValues[i];

                  if (l_usl.IndexOf(intCurrentLUId) == -1)
                  {
                     indiciesForRemoval.Add(i);
                  }
               }

            }

            // Indices are collected first and then removed in a single call, so the scan above
            // works on stable row positions.
            if (indiciesForRemoval.Count > 0)
            {
               RemoveIndices(indiciesForRemoval);
            }
         }
      }
      #endregion  Private
   }
}
