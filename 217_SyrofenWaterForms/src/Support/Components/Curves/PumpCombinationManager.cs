/*
 * Turns a map of pump combinations into an editable grid, with one row per combination and one
 * column per pump definition. The constructor walks every combination. It creates a recurrence
 * field for each pump definition the first time that definition appears and records how many of
 * that pump each combination uses. It then adds an active row for each combination id.
 * SupportedFields returns the IsActive and Id columns followed by those recurrence fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class PumpCombinationsManager : SelectableObjectListManagerBase
   {
      #region Fields
      
      private FieldCollection m_supportedFields;
      
      private IDictionary<int, IEditField> m_pumpDefIDToRecurrenceFieldDic;
      #endregion

      #region Constructors
      
      public PumpCombinationsManager(IDictionary<int, IList<CombinationPumpParameters>> pumpCombinations, 
         IField labelField)
      {
         m_pumpDefIDToRecurrenceFieldDic = new Dictionary<int, IEditField>(1);
         IEnumerator<KeyValuePair<int, IList<CombinationPumpParameters>>> enumerator = pumpCombinations.GetEnumerator();

         while (enumerator.MoveNext())
         {
            IList<CombinationPumpParameters> combinationList = enumerator.Current.Value;

            for (int i = 0; i < combinationList.Count; i++)
            {
               int pumpId = combinationList[i].PumpDefinitionId;

               if (!m_pumpDefIDToRecurrenceFieldDic.ContainsKey(pumpId))
               {
                  // The column label is the value labelField returns for the pump definition id,
                  // cast to string.
                  m_pumpDefIDToRecurrenceFieldDic.Add(pumpId, 
                     new PumpDefinitionRecurrenceField((string)labelField.GetValue(pumpId)));
               }

               // Stores the pump count under the combination id. Example: if combination 3 holds
               // two pumps of definition 7, the field for 7 gets 2 at id 3, and combinations
               // without definition 7 read 0 from it.
               m_pumpDefIDToRecurrenceFieldDic[pumpId].SetValue(enumerator.Current.Key, 
                  combinationList[i].NumberOfPumps);
            }

            // Add passes true and the combination id on to NewElement, so every row starts active.
            this.Add(true, enumerator.Current.Key);
         }
      } 
      #endregion

      #region SelectableObjectListManagerBase Overridden Members

      public override Type ElementType
      {
         get { return typeof(PumpCombinationElement); }
      }

      /// <summary>
      /// A new collection is built on every call.
      /// </summary>
      public override FieldCollection SupportedFields()
      {
         InitializeFields();
         return m_supportedFields;
      }

      #region ObjectListManagerBase Overridden Members

      protected override object NewElement(object[] aarrayArgs)
      {
         return new PumpCombinationElement((bool)aarrayArgs[0], (int)aarrayArgs[1]);
      }

      /// <summary>
      /// Empty: rows keep the active flag and id they were created with.
      /// </summary>
      protected override void SetDefaultValues(int aiPosition)
      {
      } 
      #endregion 
      #endregion

      #region Helper Methods

      private void InitializeFields()
      {
         m_supportedFields = new FieldCollection(2);
    
         IAttributeDefinition ldefIsActive = 
            new DisconnectedAttributeDefinition("IsActive", typeof(bool));
             
         m_supportedFields.Add(new ObjectListAttributeModel(ldefIsActive, this, "IsActive"));

         IAttributeDefinition ldefId = 
            new DisconnectedAttributeDefinition("Id", typeof(int));
			
         m_supportedFields.Add(new ObjectListAttributeModel(ldefId, this, "Id"));

         if (m_pumpDefIDToRecurrenceFieldDic != null)
         {
            // Recurrence columns follow in the dictionary's enumeration order.
            foreach (KeyValuePair<int, IEditField> lkvpFields in m_pumpDefIDToRecurrenceFieldDic)
            {
               m_supportedFields.Add(lkvpFields.Value);   
            }
         }							
      } 
      #endregion
   }

   
   /// <summary>
   /// One grid row: an active flag that can be toggled and a combination id that cannot be changed.
   /// </summary>
   public class PumpCombinationElement
   {
      #region Fields

      private bool m_isActive;
      private int m_id; 
      #endregion

      #region Constructors
      
      public PumpCombinationElement(bool isActive, int id)
      {
         m_isActive = isActive;
         m_id = id;
      } 
      #endregion

      #region Properties

      public bool IsActive
      {
         get { return m_isActive; }
         set { m_isActive = value; }
      }

      public int Id
      {
         get { return m_id; }
      }
      #endregion
   }

}
