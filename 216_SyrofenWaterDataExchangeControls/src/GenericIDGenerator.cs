/*
 * Maps a list of records to integer IDs. Each record's first public field supplies its string ID,
 * and that field's name is the type name passed to ControlsImporterDataSource.GetID. Both methods
 * also write each string-to-int pair into the caller's strIdToInt32Dic, so that dictionary
 * collects entries across calls. GetIDList can skip repeated string IDs. In GetIDDic, a later item
 * whose ID is already a key replaces the earlier one.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using System.Reflection;

namespace Syrofen.Water.DataExchange.Controls
{
   internal class GenericIDGenerator
   {
      public GenericIDGenerator()
      {         
      }

      public virtual IDictionary GetIDDic(IList values, IDictionary strIdToInt32Dic)
      {
         // The first item's type decides the ID field for every item, so the list must not be
         // empty and all items must share that type.
         FieldInfo idField = values[0].GetType().GetFields()[0];
         string typeName = idField.Name;
         IDictionary dic = new Hashtable(values.Count);
         for (int i = 0; i < values.Count; i++)
         {
            string stringID = (string)idField.GetValue(values[i]);
            int id = ControlsImporterDataSource.GetID(typeName, stringID);
            dic[id] = values[i];
            strIdToInt32Dic[stringID] = id;
         }
         return dic;
      }

      public virtual HmIDCollection GetIDList(IList values, IDictionary strIdToInt32Dic, bool checkForDuplicates)
      {
         FieldInfo idField = values[0].GetType().GetFields()[0];
         string typeName = idField.Name;
         HmIDCollection idArr = new HmIDCollection(values.Count);
         // The set is created only when duplicates are checked; both uses are guarded by the same
         // flag, so the null is never touched.
         IDictionary encountered = checkForDuplicates ? new Hashtable(values.Count) : null;

         for (int i = 0; i < values.Count; i++)
         {
            string stringID = (string)idField.GetValue(values[i]);
            if (checkForDuplicates && encountered.Contains(stringID))
               continue;
            
            int id = ControlsImporterDataSource.GetID(typeName, stringID);
            idArr.Add(id);
            strIdToInt32Dic[stringID] = id;

            if (checkForDuplicates)
               encountered[stringID] = this;
         }
       
         return idArr;
      }
      
      /// <summary>
      /// Returns true; subclasses whose IDs depend on list position return false.
      /// </summary>
      public virtual bool Cacheable
      {
         get
         {
            return true;
         }
      }
   }

}
