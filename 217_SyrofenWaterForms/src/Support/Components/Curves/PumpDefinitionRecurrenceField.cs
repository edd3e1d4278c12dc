/*
 * Serves as an editable integer column with a fixed display label, keeping one value per id in a
 * list indexed directly by id. SetValue pads the list with zeros up to the id before storing, so
 * ids skipped in between read as 0. The attribute members describe an integer with no unit, a
 * default of 0 and no choice validation.
 */
using System;
using System.Collections;

using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class PumpDefinitionRecurrenceField : IEditField
   {
      /// <summary>
      /// Position i holds the value for id i; entries are objects, so SetValue stores whatever
      /// value it is given.
      /// </summary>
      private IList m_recurrenceList = new ArrayList(1);
      private string m_displayLabel;
      
      public PumpDefinitionRecurrenceField(string displayLabel)
      {
         m_displayLabel = displayLabel;
      }

      #region IField Members

      public string Category
      {
         get { return string.Empty; }
         set {  }
      }

      public FieldDataType FieldDataType
      {
         get { return FieldDataType.Integer; }
      }

      public int Id
      {
         get { return 0; }
      }

      public string Label
      {
         get 
         { 
            return m_displayLabel;
         }
         set {  }
      }

      public string Name
      {
         get { return "PumpDefinitionRecurrenceField"; }
      }

      public string Notes
      {
         get { return string.Empty; }
         set {  }
      }

      #endregion

      #region IAttributeDefinition Members

      public object DefaultValue
      {
         get { return 0; }
      }

      public Unit StorageUnit
      {
         get { return Unit.None; }
      }

      public Type Type
      {
         get { return typeof(int); }
      }

      public string TypeCategory
      {
         get { return string.Empty; }
      }

      public IChoiceValidater Validater
      {
         get { return ChoiceValidaterFactory.Current.None(); }
      }

      #endregion

      #region IField Members


      /// <summary>
      /// Ids beyond the highest one set return 0.
      /// </summary>
      public object GetValue(int id)
      {
         if (id >= m_recurrenceList.Count)
         {
            return 0;
         }

         return m_recurrenceList[id];
      }

      public IDictionary GetValues(HmIDCollection ids)
      {
         throw new Exception("The method or operation is not implemented.");
      }

      public IDictionary GetValues()
      {
         throw new Exception("The method or operation is not implemented.");
      }

      /// <summary>
      /// Example: on an empty list, SetValue(3, 2) pads to {0, 0, 0} and then stores 2, giving {0,
      /// 0, 0, 2}; a later SetValue(1, 4) overwrites only position 1.
      /// </summary>
      public void SetValue(int id, object value)
      {
         while (m_recurrenceList.Count <= id)
         {
            m_recurrenceList.Add(0);            
         }

         m_recurrenceList[id] = value;
      }

      public void SetValues(SetValuesOperation operation, object value)
      {
         throw new Exception("The method or operation is not implemented.");
      }

      #endregion
   }
}
