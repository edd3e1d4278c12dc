/*
 * Exposes one fixed collection list manager through the ICollectionField interface as a
 * collection-typed field. Reads return that same manager for any id and as the default value, the
 * dictionary reads return null, and writes are discarded. The label and category are looked up by
 * fixed keys in the current text resources.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterElementDetailsCollectionField : ICollectionField
	{
        #region member variables

        private ICollectionFieldListManager m_collection = null;
        private IDomainDataSet              m_domainDataSet = null;

        #endregion

        #region constructors

        public TotalizingFlowMeterElementDetailsCollectionField( ICollectionFieldListManager collection,
                                                                 IDomainDataSet domainDataSet)
		{
            m_domainDataSet = domainDataSet;
			m_collection    = collection;
		}
        #endregion

        #region public methods

		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			return Collection;
		}

		/// <summary>
		/// The id is ignored, so every element gets the same manager instance.
		/// </summary>
		public object GetValue(int id)
		{
            return Collection;
		}

        public IDictionary GetValues( HmIDCollection ids )
		{
			return null;
		}

		public IDictionary GetValues()
		{
			return null;
		}

        /// <summary>
        /// Both writes are discarded; the field holds no per-id values.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value )
		{
			return;
		}

		public void SetValue( int id, object value )
		{
			return;
		}
	

        #endregion

        #region properties

        public object DefaultValue
		{
			get{ return GetEmptyCollectionFieldListManager();}
		}

		/// <summary>
		/// The id is fixed at 1 for every instance.
		/// </summary>
		public int Id
		{
			get{return 1;}
		}

		public string Notes
		{
			get{ return string.Empty; }
			set{}
		}

		public string Name
		{
			get{ return "TotalizingFlowMeterElementDetailsCollectionField";}
		}

		public FieldDataType FieldDataType
		{
			get{ return FieldDataType.Collection;}
		}
        
        public string Label
        {
            // Uses the field's own Name as the text resource key.
            get{ return TextManager.Current[this.Name]; }
            set{}
        }

		public string Category
		{
			get{ return TextManager.Current["TotalizingFlowMeterElementDetails"];}
			set{}
		}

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
