/*
 * Serves LID hydrologic values per element ID from column dictionaries, each loaded on first
 * request and reused afterwards. All columns come from one data reader, created on first use
 * through the engine input with the full list of field names. For accessors taking a unit, only
 * the unit of the first call is used when the column loads, so later calls get values in that unit
 * whatever they pass. Dispose closes and disposes the reader, drops the cached columns and then
 * disposes the base cache.
 */
using System;

using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Support
{
    public class StormSewerDataLoaderCache : DataLoaderCache, IStormSewerDataLoaderCache
    {
        #region Constructor and Destructor --------------------------------

        public StormSewerDataLoaderCache(INumericalEngineInput engineInput)
            : base(engineInput)

        {
        }

        /// <summary>
        /// Checking the field rather than the property avoids creating a reader just to dispose it.
        /// </summary>
        public override void Dispose()
        {
            if (m_lidHydrologicDataReader != null)
                {
                    LIDHydrologicDataReader.Close();
                    LIDHydrologicDataReader.Dispose();
                }

            // With the field nulled, a later accessor call would create a fresh reader through the
            // property.
            m_lidHydrologicDataReader = null;
            TopWidthOverlandFlows = null;
            PercentInitiallySaturateds = null;
            LIDControlAreas = null;
            LIDUnderdrainOutflowElementIDs = null;
            OccupiesFullSubcatchments = null;
            LIDControlAreas = null;
            PercentImperviousTreateds = null;
            SendOutflowToPerviousAreas = null;


            base.Dispose();
        }


        #endregion

        #region IStormSewerDataLoaderCache Members
       


        /// <summary>
        /// Returns 0 for ID 0 without touching the reader, and 0 when the ID has no entry or its
        /// value is not an int.
        /// </summary>
        public int LIDControlID(int id)
        {
            if (id == 0)
            {
                return 0;
            }
            if (LIDControlIDs == null)
            {
                // Loads the whole column on the first call; every later call reads the same
                // dictionary.
                LIDControlIDs = (IHmIDToObjectDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_LIDControlID");
             }

            if (!LIDControlIDs.Contains(id))
            {
                return 0;
            }
            object value = LIDControlIDs[id];
            if (value is int)
            {
                return (int)value;
            }

            return 0;
         }



        public double TopWidthOverlandFlow(int id, UnitConversionManager.UnitIndex unit)
        {
            if (TopWidthOverlandFlows == null)
            {
                // The unit passed on the first call fixes the unit for this column; a later call
                // with another unit still gets values in the first one.
                TopWidthOverlandFlows = (IHmIDToDoubleDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_TopWidthOverlandFlow", unit);
            }
            return TopWidthOverlandFlows[id];
        }

        public double PercentInitiallySaturated(int id, UnitConversionManager.UnitIndex unit)
        {
            if (PercentInitiallySaturateds == null)
            {
                PercentInitiallySaturateds = (IHmIDToDoubleDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_PercentInitiallySaturated", unit);
            }
            return PercentInitiallySaturateds[id]; 
        }

        public int LIDControlNumber(int id)
        {
            if (LIDControlNumbers == null)
            {
                LIDControlNumbers = (IHmIDToObjectDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_LIDControlNumber");
            }
            // The stored value is unboxed, so it has to be a boxed int; unlike LIDControlID there
            // is no 0 fallback.
            return (int)LIDControlNumbers[id];
        }

        /// <summary>
        /// Same rules as LIDControlID: 0 for ID 0, a missing entry or a non-int value.
        /// LIDNetworkBuilder treats 0 as no underdrain target and links the parent catchment to its
        /// outflow node.
        /// </summary>
        public int LIDUnderdrainOutflowElementID(int id)
        {
            if (id == 0)
            {
                return 0;
            }
            if (LIDUnderdrainOutflowElementIDs == null)
            {
                LIDUnderdrainOutflowElementIDs = (IHmIDToObjectDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_LIDUnderdrainOutflowElementID");
            }
                       
             if (!LIDUnderdrainOutflowElementIDs.Contains(id))
            {
                return 0;
            }
             object value = LIDUnderdrainOutflowElementIDs[id];
             if (value is int)
             {
                 return (int)value;
             }

            return 0;
         
        }

        public bool OccupiesFullSubcatchment(int id)
        {
            if (OccupiesFullSubcatchments == null)
            {
                OccupiesFullSubcatchments = (IHmIDToObjectDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_OccupiesFullSubcatchment");
            }
            // The stored value is unboxed to bool with no type check.
            return (bool)OccupiesFullSubcatchments[id];
        }

        public double LIDControlArea(int id, UnitConversionManager.UnitIndex unit)
        {
            if (LIDControlAreas == null)
            {
                LIDControlAreas = (IHmIDToDoubleDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_LIDControlArea", unit);
            }
            return LIDControlAreas[id];
         }

        public double PercentImperviousTreated(int id, UnitConversionManager.UnitIndex unit)
        {
            if (PercentImperviousTreateds == null)
            {
                // The field name differs from the method name, and the column is held in a plain
                // field rather than a property, but it follows the same load-once rule.
                PercentImperviousTreateds = (IHmIDToDoubleDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_PercentImpArea", unit);
            }
            return PercentImperviousTreateds[id];
        }


        public bool SendOutflowToPerviousArea(int id)
        {
            if (SendOutflowToPerviousAreas == null)
            {
                SendOutflowToPerviousAreas = (IHmIDToObjectDictionary)LIDHydrologicDataReader.GetValues("Hydrologic_SendOutflowToPervious");
            }
            return (bool)SendOutflowToPerviousAreas[id];
        }

        #endregion


        #region Properties and Accessors ----------------------------------
        /// <summary>
        /// Created on first access from any accessor and then shared by all of them until Dispose.
        /// </summary>
        private Syrofen.Domain.IAlternativeRecordDataReader LIDHydrologicDataReader
        {
            get
            {
                if (m_lidHydrologicDataReader == null)
                {
                    m_lidHydrologicDataReader = GetLIDHydrologicDataReader();
                }

                return m_lidHydrologicDataReader;
            }
        }

        private IHmIDToObjectDictionary LIDControlIDs { get; set; }

        private IHmIDToDoubleDictionary TopWidthOverlandFlows { get; set; }

        private IHmIDToDoubleDictionary PercentInitiallySaturateds { get; set; }

 
        private IHmIDToObjectDictionary LIDControlNumbers { get; set;}

        private IHmIDToObjectDictionary LIDUnderdrainOutflowElementIDs { get; set; }

        private IHmIDToObjectDictionary OccupiesFullSubcatchments { get; set; }

        private IHmIDToDoubleDictionary LIDControlAreas { get; set; }

        private IHmIDToObjectDictionary SendOutflowToPerviousAreas { get; set; }

        #endregion

        #region Cache helpers
        /// <summary>
        /// Asks the engine input for a reader over Hydrologic LID data restricted to these fields;
        /// each field name an accessor passes to GetValues is in this list.
        /// </summary>
        private Syrofen.Domain.IAlternativeRecordDataReader GetLIDHydrologicDataReader()
        {
            return EngineInput.GetDomainElementDataReader("Hydrologic",
                                                "LID",
                                                new string[] { "Hydrologic_LIDControlID",
                                                                "Hydrologic_TopWidthOverlandFlow",
                                                                "Hydrologic_PercentInitiallySaturated",
                                                                "Hydrologic_LIDControlNumber",
                                                                "Hydrologic_LIDUnderdrainOutflowElementID",
                                                                "Hydrologic_OccupiesFullSubcatchment",
                                                                "Hydrologic_LIDControlArea",
                                                                "Hydrologic_PercentImpArea",
                                                                "Hydrologic_SendOutflowToPervious"});
        }
        #endregion

        #region Fields ----------------------------------------------------

        private Syrofen.Domain.IAlternativeRecordDataReader m_lidHydrologicDataReader;
        private IHmIDToDoubleDictionary PercentImperviousTreateds;

        #endregion
    }

}
