/*
 * Keeps one totalizing flow meter entry: a label, start and stop time indexes, a set of element
 * ids, and positive and negative volume totals. The domain data set is never stored. Each use
 * calls the constructor's delegate, so id checks and manager builds see whatever set the delegate
 * returns at that moment. LoadIds and VerifyElementIds remove ids that no longer exist in their
 * domain element manager and drop the cached selected-elements manager. The property of that type
 * then rebuilds the manager lazily from the current ids.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
    public class TotalizingFlowMeterElement
    {
        private string                                         m_stringLabel                              = null;
        private int m_intStartTimeIndex;
        private int m_intStopTimeIndex;
        private HmIDCollection                                 m_elementids                               = new HmIDCollection();
        private GetDomainDataSetDelegate                       m_delegateDomainDataSet                    = null;
        private TotalizingFlowMeterSelectedElementsManager     m_managerSelectedElements                  = null;
        private double                                         m_doubleTotalPositiveVolume                = 0.0;
        private double                                         m_doubleTotalNegativeVolume                = 0.0;

        public TotalizingFlowMeterElement( GetDomainDataSetDelegate domainDataSetDelegate )
        {
            m_delegateDomainDataSet  = domainDataSetDelegate;
        }

        /// <summary>
        /// The collection passed in becomes ElementIds itself, so pruning also removes missing ids
        /// from the caller's collection.
        /// </summary>
        public void LoadIds(HmIDCollection ids)
        {
            ElementIds = ids;

            VerifyElementIds();

            m_managerSelectedElements = null;
        }

        /// <summary>
        /// Looks up each id's element type and asks that type's domain element manager whether the
        /// id exists. Each manager is fetched once per type, and the indexes of missing ids are
        /// recorded.
        /// </summary>
        public void VerifyElementIds()
        {
            System.Collections.IList removedIds = new System.Collections.ArrayList( ElementIds.Count );

            IHmIDToObjectDictionary domainManagers = new HmIDToObjectHashtable(15);

            for( int i = 0; i < ElementIds.Count; i++ )
            {
                Syrofen.Domain.IDomainElementManager managerDomain = null;

                int intElementTypeId = DomainDataSet.DomainElementTypeID( ElementIds[i] );

                if( !domainManagers.Contains(intElementTypeId) )
                {
                    domainManagers[ intElementTypeId ] = GetDomainElementManager( intElementTypeId );
                }

                managerDomain = (Syrofen.Domain.IDomainElementManager)domainManagers[ intElementTypeId ];
   
                if( !managerDomain.Exists(ElementIds[i]) )
                {
                    removedIds.Add(i);
                }
            }

            if( removedIds.Count > 0 )
            {
                // Removes from the highest index down so that earlier indexes stay valid. With ids
                // a, b, c and b, c missing, removedIds holds 1, 2; removing 2 then 1 leaves a.
                // Removing 1 first would shift c to index 1 and put index 2 past the end.
                for( int i = removedIds.Count - 1; i > -1 ; i-- )
                {
                    ElementIds.RemoveAt(  (int)removedIds[i] );
                }
            }

            // The cached manager was built from the unpruned ids, so it is dropped and rebuilt on
            // the next read.
            m_managerSelectedElements = null;
        }

        public string Label
        {
            get
            {
                return m_stringLabel;
            }

            set
            {
                m_stringLabel = value;
            }
        }

        public int StartTimeIndex
        {
            get{ return m_intStartTimeIndex;}
            set{ m_intStartTimeIndex = value;}
        }

        public int StopTimeIndex
        {
            get{ return m_intStopTimeIndex;}
            set{ m_intStopTimeIndex = value;}
        }

        /// <summary>
        /// Assigning here neither checks the ids nor clears the cached manager; LoadIds does both.
        /// </summary>
        public HmIDCollection ElementIds
        {
            get
            {
                return m_elementids;
            }

            set
            {
                m_elementids = value;
            }
        }

        public TotalizingFlowMeterSelectedElementsManager TotalizingFlowMeterSelectedElementsManager
        {
            get
            {
                if( m_managerSelectedElements == null )
                {
                    m_managerSelectedElements =
                        new TotalizingFlowMeterSelectedElementsManager( ElementIds, 
                                                                  DomainDataSet );
                }

                return m_managerSelectedElements;
            }
        }

        /// <summary>
        /// Subtracts the negative total's magnitude, so its sign does not matter: positive 10 with
        /// negative 4 or -4 gives 6. The setter discards values.
        /// </summary>
        public double TotalNetVolume
        {
            get
            {
                return TotalPositiveVolume - Math.Abs(TotalNegativeVolume);
            }
            set
            {

            }
        }

        public double TotalPositiveVolume
        {
            get
            {
                return m_doubleTotalPositiveVolume;
            }
            set
            {
                m_doubleTotalPositiveVolume = value;
            }
        }

        public double TotalNegativeVolume
        {
            get
            {
                return m_doubleTotalNegativeVolume;
            }

            set
            {
                m_doubleTotalNegativeVolume = value;
            }
        }

        /// <summary>
        /// Adds the negative total as stored, so its sign matters: positive 10 with negative 4
        /// gives 14, and with -4 gives 6. The setter discards values.
        /// </summary>
        public double TotalVolume
        {
            get
            {
                return TotalPositiveVolume + TotalNegativeVolume;
            }
            set
            {}
        }

        private Syrofen.Domain.IDomainElementManager GetDomainElementManager( int elementTypeId )
        {
            return DomainDataSet.DomainElementManager( elementTypeId );
        }

        /// <summary>
        /// Calls the delegate on every read; VerifyElementIds reads it at least once per id.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return m_delegateDomainDataSet();
            }
        }
    }
}
