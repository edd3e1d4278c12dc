/*
 * Wraps another edit field and translates between an integer 0 on this side and null in the
 * wrapped field. Writes of a boxed int 0 become null, and reads of null come back as 0, which is
 * also the DefaultValue. Every other member passes straight through to the wrapped field via the
 * CoPollutant property.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.SWMM
{
    public class CoPollutantField : IEditField
    {
        private IEditField m_editfieldCoPollutant;
		
		public CoPollutantField(IEditField afieldEditCoPollutant)
		{
			m_editfieldCoPollutant = afieldEditCoPollutant;
		}

        #region IEditField Members

        public void SetValues(SetValuesOperation operation, object value)
        {
            // Only a boxed int equal to 0 is turned into null; a zero of another numeric type,
            // such as 0.0 or 0L, is passed through unchanged.
            CoPollutant.SetValues(operation, (value is int && (int)value == 0) ? null : value);
        }

        public void SetValue(int id, object value)
        {            
            // Example: SetValue(7, 0) stores null for element 7, and a later GetValue(7) reports 0
            // again.
            if (value is int && (int)value == 0)
            {
                CoPollutant.SetValue(id, null);
            }
            else
            {
                CoPollutant.SetValue(id, value);
            }
        }

        public object DefaultValue
        {
            get { return 0; }
        }

        #endregion

        #region IField Members

        public object GetValue(int id)
        {
            // The wrapped field is read twice, once to test for null and once to return the value;
            // a null result is reported as 0 so callers see the same value as DefaultValue.
            if (CoPollutant.GetValue(id) != null)
            {
                return CoPollutant.GetValue(id);
            }
            else
            {
                return 0; //default value
            }
        }

        public int Id
        {
			get { return CoPollutant.Id; }
        }

        public string Notes
        {
			get { return CoPollutant.Notes; }
            set 
            {
				CoPollutant.Notes = value;
            }
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            return CoPollutant.GetValues(ids);
        }

        public System.Collections.IDictionary GetValues()
        {
            return CoPollutant.GetValues();
        }

        public string Name
        {
			get { return CoPollutant.Name; }
        }

        public FieldDataType FieldDataType
        {
			get { return CoPollutant.FieldDataType; }
        }

        #endregion

        #region ILabeled Members

        public string Label
        {
			get { return CoPollutant.Label; }
            set 
			{
				CoPollutant.Label = value;
			}
            
        }

		public string Category
		{
			get { return CoPollutant.Category; }
			set { CoPollutant.Category= value;
			}
		}

        #endregion
		
		#region Private properties
		/// <summary>
		/// Single access point to the wrapped field given in the constructor; every member of this
		/// class routes through it.
		/// </summary>
		private IEditField CoPollutant
		{
			get
            {
				return m_editfieldCoPollutant;
			}
		}
        #endregion

    }
}
