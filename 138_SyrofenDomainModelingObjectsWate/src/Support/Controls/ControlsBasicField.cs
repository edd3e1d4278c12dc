/*
 * Keeps a lazily built per-element cache in front of the base field's storage. The first read or
 * write loads all values from the base. After that, single reads come from the cache, and a miss
 * falls back to the base and is stored. Writes go to the base first and are then copied into the
 * cache. Flush and Dispose drop the cache, so the next access reloads everything.
 */
namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls {
	public class ControlsBasicField : SupportElementFieldBase, IControlField, System.IDisposable {
	
		#region Constructors
		
		public ControlsBasicField(IDomainDataSet domainDataSet, IFieldType attributeType, DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker) {						
		}
	
		#endregion Constructors
		
		public void Flush()
		{
			// The next read or write reloads the whole cache from the base.
			Cache = null;
		}
		
		#region ISupportElementField implementation
		
		public override System.Collections.IDictionary GetValues() {
			InitializeIfNeeded();
			return Cache;
		}
		
		public override System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			InitializeIfNeeded();
			// The result is a new dictionary sized to the requested ids, and each entry comes from
			// the cache rather than the base.
			Syrofen.Support.Support.IHmIDToObjectDictionary results = new Syrofen.Support.Support.HmIDToObjectHashtable(ids.Count);
			
			for (int i = 0; i < ids.Count; i++) {
				results[ids[i]] = Cache[ids[i]];
			}
			
			return results;
		}
		
		public override object GetValue(int elementID)
		{
			InitializeIfNeeded();
			
			// This is reached only when the base returned no dictionary during loading.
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
			// The base write runs first, so if it throws, the cache keeps its old value.
			base.SetValue(elementID, value);
			UpdateCache(elementID, value);
		}
		
		#endregion ISupportElementField implementation

		
		#region IDisposable implementation
		
		public void Dispose() {
			Cache = null;
		}
		
		#endregion
		
		private void InitializeIfNeeded()
		{
			if (Cache == null) {
				Cache = (Syrofen.Support.Support.IHmIDToObjectDictionary)base.GetValues();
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

		private Syrofen.Support.Support.IHmIDToObjectDictionary Cache {
			get;
			set;
		}
		
		#endregion Private properties		
		
	}
}
