/*
 * Answers whether any control action refers to a given element, building a reverse lookup of
 * referenced element IDs on first use and reusing it for later queries.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public class IdahoControlActionDataBroker
	{
      private IDomainDataSet dataSet;
      private ISupportElementManager controlActionMan;
      private IField elementField;
      private System.Collections.IDictionary elementIdDic;
      private System.Collections.IDictionary reverseElementMap;

      public IdahoControlActionDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         controlActionMan = dataSet.SupportElementManager("IdahoControlAction");
         elementField = controlActionMan.SupportElementField("SimpleActionType_Element");
      }

      public bool ContainsElementId(int id)
      {
         // The lookup is built once, so control actions added or changed later are not reflected
         // in it.
         if (null == elementIdDic)
         {
            elementIdDic = elementField.GetValues(controlActionMan.ElementIDs());
            
            reverseElementMap = new System.Collections.Hashtable();

            System.Collections.IDictionaryEnumerator enumerator = elementIdDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
               // The values of the ID-to-element map are the referenced element IDs, so they
               // become keys of the reverse map; null values are skipped.
               object key = enumerator.Value;
               if (null != key)
               {
                  reverseElementMap[key] = true;
               }
            }
         }

         return null != reverseElementMap[id];
      }
	}
}
