/*
 * Caches the values of an enumerated support element field. All values are loaded from the base on
 * first access, and later single reads come from the cache. A read of a missing element goes to
 * the base and is stored. Writes go to the base and then into the cache. When the field's data
 * type is Enumerated, single reads are returned as int. Flush and Dispose discard the cache so it
 * is reloaded on next use.
 */
namespace Syrofen.Domain.ModelingObjects.Water.Support.Controls {
	public class ControlsEnumeratedField : SupportElementEnumeratedFieldBase, IControlField, System.IDisposable {
	
		#region Constructors
		
		public ControlsEnumeratedField(IDomainDataSet domainDataSet, IFieldType attributeType, DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker) {						
		}
	
		#endregion Constructors
		
		public void Flush()
		{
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
			// This only forces the cache to load; the id-filtered values still come from the base,
			// not from the cache.
			return base.GetValues(ids);
		}
		
		public override object GetValue(int elementID)
		{
			InitializeIfNeeded();
			
			if (Cache == null) {
				return DefaultValue;			
			}
			
			object retValue;
			
			if (!Cache.Contains(elementID)) {
				retValue = base.GetValue(elementID);
				object value = retValue;
				UpdateCache(elementID, value);
			}
			else {
				retValue = Cache[elementID];
			}
			
			// The cast unboxes, so the stored value must be a boxed int. Other data types return
			// the value as stored.
			if (FieldDataType == Syrofen.Support.Support.FieldDataType.Enumerated) {				
				return (int)retValue;
			}

			return retValue;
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
			Cache = null;
		}

		#endregion IDisposable implementation


		
		#region Helper methods
		
		protected override IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember enumTypeMember)
		{
			// Each enumerated member is bound to this field, the support element type id and the
			// field manager.
			return new ControlsEnumeratedMember(enumTypeMember, this, SupportElementType.Id, DomainDataSet.FieldManager);
		}
		
		#endregion helper methods
		
	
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
