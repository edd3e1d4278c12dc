/*
 * Holds engine settings for a domain data set in one static shared instance. Instance builds a new
 * library when none exists or when the data set passed is not the cached one. A rebuild discards
 * the settings held by the previous instance. If the new data set's type label contains "Montana",
 * its engine name and base link element type are then set. LinkHelper reads BaseLinkElementType
 * from here to choose the element type its physical fields are looked up on.
 */
using System;
using Syrofen.Calculations.StormDerivedEngine.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.StormDerivedEngine.Support
{
    public class DerivedEngineLibrary
    {
        public DerivedEngineLibrary( IDomainDataSet domainDataSet )
        {
            m_domainDataSet = domainDataSet;

            InitializeDomainElementFields();
            InitializeSupportElementFields();
            InitializeDataSetFields();
        }

        /// <summary>
        /// Switching between two data sets rebuilds the library on every switch, so values assigned
        /// through the setters on the old instance do not carry over. When the label lacks
        /// "Montana", CurrentCalculationEngine stays null and BaseLinkElementType keeps the default
        /// value of its enum.
        /// </summary>
        public static DerivedEngineLibrary Instance( IDomainDataSet domainDataSet )
        {
            // The null test comes first, so the data set comparison never dereferences a missing
            // instance. Because the operands are typed as an interface, the comparison is by
            // reference.
            if( ( m_library == null ) || ( domainDataSet != Library.m_domainDataSet ) )
            {
                InitializeInstance( domainDataSet );

                // Reached only on a rebuild, so the label check runs once per new instance and is
                // not repeated on later calls for the same data set.
                string label = domainDataSet.DomainDataSetType().Label;
                if( label.Contains( "Montana" ) )
                {
                    Library.CurrentCalculationEngine = "PondPackNumericalEngine";
                    Library.BaseLinkElementType = DomainElementType.PondRouteElementManager;
                }
            }

            return m_library;
        }

        public string CurrentCalculationEngine
        {
            get
            {
                return m_stringCurrentCalculationEngine;
            }
            set
            {
                m_stringCurrentCalculationEngine = value;
            }
        }

        public string ThresholdField
        {
            get
            {
                return m_stringThresholdField;
            }
            set
            {
                m_stringThresholdField = value;
            }
        }

        public string Use3dLengthField
        {
            get
            {
                return m_stringUse3dLengthField;
            }
            set
            {
                m_stringUse3dLengthField = value;
            }
        }
        
        private void InitializeDataSetFields()
        {
        }

        private void InitializeSupportElementFields()
        {
        }

        private void InitializeDomainElementFields()
        {
        }

        private static void InitializeInstance( IDomainDataSet domainDataSet )
        {
            m_library = new DerivedEngineLibrary( domainDataSet );
        }

        public DomainElementType BaseLinkElementType
        {
            get
            {
                return m_baseLinkElementType;
            }
            set
            {
                m_baseLinkElementType = value;
            }
        }

        private static DerivedEngineLibrary Library
        {
            get
            {
                return m_library;
            }
        }

        #region Private Member Variables
        private IDomainDataSet m_domainDataSet;
        private string m_stringCurrentCalculationEngine;
        private string m_stringThresholdField;
        /// <summary>
        /// A single cache shared by every caller, so only one data set's library is held at any
        /// time.
        /// </summary>
        private static DerivedEngineLibrary m_library;
        private string m_stringUse3dLengthField;
        private DomainElementType m_baseLinkElementType;
        #endregion
    }
}
