/*
 * Lets an untyped IDictionary whose values are ArrayLists serve as a GeometryPolylineDictionary.
 * Lookups, counts and enumeration go to the wrapped dictionary. Each ArrayList is wrapped on
 * demand in an ArrayListModelBuilderCoordinateListAdapter.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
   public class GeometryPolylineDictionaryAdapter : GeometryPolylineDictionary
   {
     #region Private Fields
     private IDictionary _SourceData;
     #endregion

     #region Construction
    public GeometryPolylineDictionaryAdapter(IDictionary sourceData)
    {
      _SourceData = sourceData;
    }
     #endregion

     #region Public Methods
     public override bool Contains(object key)
     {
       return _SourceData.Contains(key);
     }

     public override int Count
     {
       get {return _SourceData.Count;}
     }
          
     public override ModelBuilderCoordinatesList this[object key]
     {
       get 
       {
         // A new adapter is created on every read, and a value that is not an ArrayList makes the
         // cast throw.
         return new ArrayListModelBuilderCoordinateListAdapter((ArrayList)_SourceData[key]);
       }
     }
     #endregion

     protected override IEnumerator GetEnumerator()
     {
       // Enumerates the raw dictionary, so the items come out as DictionaryEntry values that
       // GetKeyValuePairFromObject converts.
       return _SourceData.GetEnumerator();
     }

     protected override KeyValuePair<object, ModelBuilderCoordinatesList> GetKeyValuePairFromObject(object val)
     {
       // Expects each item to be a DictionaryEntry, as produced by the enumerator above. The value
       // is wrapped the same way as in the indexer.
       DictionaryEntry entry = (DictionaryEntry)val;
       return new KeyValuePair<object, ModelBuilderCoordinatesList>(entry.Key, new ArrayListModelBuilderCoordinateListAdapter((ArrayList)entry.Value));
     }
   }
}
