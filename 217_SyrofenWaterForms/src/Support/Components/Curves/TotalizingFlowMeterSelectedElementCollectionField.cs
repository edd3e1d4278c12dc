/*
 * Presents one collection manager to the framework as a read-only collection field of object id
 * references. GetValue returns that same manager for any id, and the bulk GetValues overloads
 * return null. The setters and SetValue methods discard their input. The id is fixed at 1, and
 * Label and Category are localized text looked up by fixed keys. The data set is stored but only
 * reachable through a private property.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterSelectedElementCollectionField : ICollectionField
	{
		private ICollectionFieldListManager	m_collection;
		private IDomainDataSet				m_domainDataSet;

		public TotalizingFlowMeterSelectedElementCollectionField( ICollectionFieldListManager collection, IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
			m_collection = collection;
		}

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return Collection;
		}
		/// <summary>
		/// The id is ignored; every element gets the same manager instance, which is also the empty
		/// value and the default.
		/// </summary>
		public object GetValue(int id)
		{
			return Collection;
		}
		public IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}
		public IDictionary GetValues()
		{
			return null;
		}
		public void SetValues(SetValuesOperation operation, object value)
		{
		}
		public void SetValue(int id, object value)
		{
		}
		public object DefaultValue
		{
			get { return GetEmptyCollectionFieldListManager();}
		}
		public int Id
		{
			get{ return 1; }
		}
		public string Notes
		{
			set{}
			get{ return String.Empty;  }
		}
		public string Name
		{
			get{ return "TotalizingFlowMeterSelectedElementCollectionField";  }
		}
		public FieldDataType FieldDataType
		{
			get{ return FieldDataType.ObjectIDReferenceCollection;  }
		}
		public string Label
		{
			get{ return TextManager.Current[ Name];}
			set{}
		}
		public string Category
		{
			get
			{
				return TextManager.Current["TotalizingFlowMeterSelectedElements"];
			}
			set{}
		}

		#region Properties
		private ICollectionFieldListManager Collection
		{
			get{ return m_collection;}
		}
		private IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet;}
		}
		#endregion
	}
}
