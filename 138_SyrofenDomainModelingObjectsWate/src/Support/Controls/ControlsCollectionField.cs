/*
 * Caches the values of a collection field per support element and loads them on first access. The
 * cache is built from a companion count field. Every element listed there gets an empty
 * collection, and only elements with a positive count are read from the base. Single reads of
 * elements not yet cached fall back to the base. Writes go to the base and then to the cache.
 * Flush or Dispose discard the cache so it is rebuilt on next use.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls {
	public class ControlsCollectionField : SupportElementCollectionFieldBase, IControlField, System.IDisposable {
	
		#region Constructors
		
		public ControlsCollectionField(IDomainDataSet domainDataSet, IFieldType attributeType, DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker) {						
		}
	
		#endregion Constructors
		
		public void Flush()
		{
			Cache = null;
		}
		
		#region ISupportElementField implementation
		
		public override IDictionary GetValues() {
			InitializeIfNeeded();
			return Cache;
		}
		
		public override IDictionary GetValues(HmIDCollection ids)
		{
			InitializeIfNeeded();
			// Values come from the cache, so elements loaded from the counts need no base call
			// here.
			IHmIDToObjectDictionary results = new HmIDToObjectHashtable(ids.Count);
			
			for (int i = 0; i < ids.Count; i++) {
				results[ids[i]] = Cache[ids[i]];
			}
			
			return results;
		}
		
		public override object GetValue(int elementID)
		{
			InitializeIfNeeded();
			
			if (Cache == null) {
				return DefaultValue;			
			}
			
			if (!Cache.Contains(elementID)) {
				object value = base.GetValue(elementID);
				UpdateCache(elementID, value);				
			} 
			return Cache[elementID];
		}
		
		public override void SetValue(int elementID, object value)
		{
			InitializeIfNeeded();
			base.SetValue(elementID, value);
			UpdateCache(elementID, value);
		}
		
		#endregion ISupportElementField implementation

		
		#region IDisposable implementation
		
		public void Dispose() {
			// This has the same effect as Flush: the cache is dropped, not rebuilt.
			Flush();
		}
		
		#endregion
		
		private void InitializeIfNeeded()
		{
			if (Cache == null) {
				// The companion field is found by this field's name plus "Count" for the same
				// support element type. Its values give, per element id, how many items that
				// element's collection holds.
				IField countField = DomainDataSet.FieldManager.SupportElementField(Name + "Count", SupportElementManagerDataBroker.SupportElementTypeID);
				IHmIDToObjectDictionary counts = (IHmIDToObjectDictionary)countField.GetValues();
				
				Cache = new Syrofen.Support.Support.HmIDToObjectHashtable(counts.Count);
				
				IHmIDToObjectDictionaryEnumerator objEnum = counts.GetEnumerator();
				
				while (objEnum.MoveNext()) {
					// Every counted element starts with an empty collection. For example, counts
					// {5: 0, 8: 2} leave element 5 empty and load element 8 from the base.
					Cache.Add(objEnum.Int32Key, GetEmptyCollectionFieldListManager());
						
					// If the count is zero, skip the "GetValue" because the value is already an empty collection.
					if ((int)objEnum.Value > 0) {
						Cache[objEnum.Int32Key] = base.GetValue(objEnum.Int32Key);
					}
				}
			}
		}
		
		private void UpdateCache(int elementID, object value)
		{
			if (!Cache.Contains(elementID)) {
				Cache.Add(elementID, DefaultValue);
			}			
			
			Cache[elementID] = value;			
		}

		#region Private properties

		private IHmIDToObjectDictionary Cache {
			get;
			set;
		}
		
		#endregion Private properties		
		
	}
}
