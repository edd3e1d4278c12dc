/*
 * Gives control records integer IDs built from a composite string key instead of from a record's
 * own ID field. Both methods read the second public field of the first item's type. They join the
 * generator's controls type, that field's value and the item's zero-based list position into
 * "type_link_index", and pass this key to ControlsImporterDataSource.GetID with an empty type
 * name. Unlike the base class, the methods leave strIdToInt32Dic unchanged.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using Syrofen.Support.Support;

namespace Syrofen.Water.DataExchange.Controls
{
   internal class ControlsIDGenerator : GenericIDGenerator
   {
      private string m_controlsType;

      public ControlsIDGenerator(string controlsType)
      {
         this.m_controlsType = controlsType;
      }

      public override IDictionary GetIDDic(IList values, IDictionary strIdToInt32Dic)
      {
         // The field comes from the first item only, so every item must share that type, and an
         // empty list fails here.
         FieldInfo field = values[0].GetType().GetFields()[1];        
         IDictionary dic = new Hashtable(values.Count);
         for (int i = 0; i < values.Count; i++)
         {
            // Example: a controls type of "Rule", a link value of "P-1" and index 3 give the key
            // "Rule_P-1_3".
            int id = this.GetControlID(this.m_controlsType, (string)field.GetValue(values[i]), i.ToString(CultureInfo.InvariantCulture));
            dic[id] = values[i];            
         }         
         return dic;
      }

      public override HmIDCollection GetIDList(IList values, IDictionary strIdToInt32Dic, bool checkForDuplicates)
      {
         FieldInfo field = values[0].GetType().GetFields()[1];
         HmIDCollection idArr = new HmIDCollection(values.Count);
         for (int i = 0; i < values.Count; i++)
         {
            // checkForDuplicates is not read; the index part already makes each key within one
            // call distinct.
            int id = this.GetControlID(this.m_controlsType, (string)field.GetValue(values[i]), i.ToString(CultureInfo.InvariantCulture));            
            idArr.Add(id);            
         }         
         return idArr;
      }

      public string GetControlStringID(string type, string linkID, string index)
      {
         // The invariant culture keeps the index digits the same on every machine locale.
         return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", type, linkID, index);
      }

      public int GetControlID(string type, string linkID, string index)
      {
         string str = this.GetControlStringID(type, linkID, index);
         return ControlsImporterDataSource.GetID(String.Empty, str);
      }

      /// <summary>
      /// Returns false, because the IDs depend on each item's position in the list.
      /// </summary>
      public override bool Cacheable
      {
         get
         {
            return false;
         }
      }
   }

}
