using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// This is a wrapper class for querying the domain to get inps.
    /// </summary>
	public class BasePumpInput : DomainElementInput
	{
		#region Private Members
        private IDictionary m_dictionaryPumpStatus  = null;
	
		#endregion Private Members

        public BasePumpInput()
            : base(DomainElementType.BasePump)
		{
		}
    
	    
        /// <summary>
        /// Clears the PumpStatus dictionary.
        /// </summary>
        public void PumpStatusDispose()
        {
            this.m_dictionaryPumpStatus = null;
        }

        /// <summary>
        /// Do final dispose for this class
        /// </summary>
        public override void Dispose()
        {
            m_dictionaryPumpStatus = null;
            base.Dispose();
        }
     
		#region Private Dictionary Properties
        /// <summary>
        /// Gets the PumpStatus dictionary
        /// </summary>
        private IDictionary PumpStatusDictionary
		{
			// Loaded lazily; PumpStatusDispose or Dispose forces a reload on the next access.
			get
			{
				if (this.m_dictionaryPumpStatus == null)
				{
					m_dictionaryPumpStatus = this.GetFieldValues("PumpStatus");
				}

				return this.m_dictionaryPumpStatus;
			}	
		}
		#endregion Private Dictionary Properties
		#region Public Method

        /// <summary>
        /// Gets the pump status.
        /// </summary>
        /// <param name="aintId">The aint id.</param>
        /// <returns>PumpInitialSettingEnum</returns>
        public PumpInitialSettingEnum PumpStatus(int aintId)
        {
            if ((this.PumpStatusDictionary.Contains(aintId)) && (PumpStatusDictionary[aintId] != null))
            {
                return (PumpInitialSettingEnum)PumpStatusDictionary[aintId];
            }
            else
            { 
                return PumpInitialSettingEnum.PumpInitialOnType;
            }
        }
		#endregion Public Method
	}
}
