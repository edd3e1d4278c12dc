/*
 * Keeps, for each domain element type id given at construction, the id of its active prototype,
 * and persists those ids as XML attributes named after the type followed by "ActivePrototypeId".
 * SetActivePrototypeIds captures the current ids from a data set's prototype managers, Write
 * stores the positive ones, Read fills the map back from the attributes, and GetActivePrototypeIds
 * pushes stored ids back into the managers. The map is created lazily in one of two ways: through
 * the property it is filled with zeros, and through GetActivePrototypeIds it is filled from each
 * manager's first element id. While a test unit is running, the capture, apply and default steps
 * leave the map empty.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

//Legacy code in need of PPW
#pragma warning disable 1591

namespace Syrofen.Framework.Application
{
	public class ActivePrototypeIdStorageElement: IStorageElement
	{
		/// <summary>
		/// Type ids handled by every read, write, capture and apply loop, in the order the caller
		/// supplied them.
		/// </summary>
		int[] m_domainElementTypeIds;
		/// <summary>
		/// Type id to boxed int prototype id; stays null until SetActivePrototypeIds, the property
		/// setter or a lazy default creates it.
		/// </summary>
		HmIDToObjectHashtable m_domainElementTypeIdToActivePrototypeId;

		public ActivePrototypeIdStorageElement( int[] domainElementTypeIds )
		{
			m_domainElementTypeIds = domainElementTypeIds;
		}

		#region IStorageElement Members

		public int Id
		{
			get{ return 13; }
		}

		public bool LazyRead
		{
			get{ return false; }
		}
	
		public string Name
		{
			get{ return "ActivePrototypeIdStorageElement"; }
		}

		public int Version
		{
			get{ return 1; }
		}

		public void PostRead()
		{
		}
        /// <summary>
        /// Writes through the property, so a null map is first created with zeros; an attribute
        /// that is missing reads as 0. Passing any stream other than XmlStorageReadStream fails at
        /// the cast.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            XmlStorageReadStream stream = (XmlStorageReadStream)astream;

            foreach (int typeId in m_domainElementTypeIds)
            {
                int actPtId = stream.ReadIntAttribute( ((DomainElementType)typeId).ToString() + "ActivePrototypeId", 0 );
				DomainElementTypeIdToActivePrototypeId[typeId] = actPtId;
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            foreach (int typeId in m_domainElementTypeIds)
            {
                object actPtId = DomainElementTypeIdToActivePrototypeId[typeId];

                // Only positive ints are written, so a type with 0 or no entry writes no
                // attribute, and Read later restores it as 0.
                if (actPtId != null && actPtId is int && (int)actPtId > 0)
                {
                    astream.WriteAttribute(((DomainElementType)typeId).ToString() + "ActivePrototypeId", (int)actPtId);
                }
            }
		}

		#endregion

		public void SetActivePrototypeIds( IDomainDataSet adomainDataSet )
		{
			// Replaces any existing map, so ids loaded by Read before this call are discarded.
			m_domainElementTypeIdToActivePrototypeId = new HmIDToObjectHashtable(m_domainElementTypeIds.Length);

			if (!TestUnitPermission.IsTestUnitRunning())
			{
				foreach (int domainElementTypeId in m_domainElementTypeIds)
				{
					m_domainElementTypeIdToActivePrototypeId[domainElementTypeId] = adomainDataSet.PrototypeDomainElementManager(domainElementTypeId).ActivePrototypeID;
				}
			}
		}

		public void GetActivePrototypeIds( IDomainDataSet adomainDataSet )
		{
			// With nothing read or captured, defaults come from the data set, which also makes
			// each manager's first element its active prototype.
			if (m_domainElementTypeIdToActivePrototypeId == null)
				SetDefaultActivePrototypeIds(adomainDataSet);

			if (!TestUnitPermission.IsTestUnitRunning())
			{
				foreach (int domainElementTypeId in m_domainElementTypeIds)
				{
					if (((int)m_domainElementTypeIdToActivePrototypeId[domainElementTypeId]) > 0)
					{
						int activePrototypeID = (int)m_domainElementTypeIdToActivePrototypeId[domainElementTypeId];

						IPrototypeDomainElementManager manager = adomainDataSet.PrototypeDomainElementManager(domainElementTypeId);
                        // A stored id is applied only if that prototype still exists; otherwise
                        // the manager keeps its current active prototype.
                        if (manager.Exists(activePrototypeID))
						    manager.ActivePrototypeID = activePrototypeID;
					}
				}
			}
		}

		public HmIDToObjectHashtable DomainElementTypeIdToActivePrototypeId
		{
			get
			{
				// No data set is reachable here, so the lazy default is all zeros rather than
				// first element ids.
				if (m_domainElementTypeIdToActivePrototypeId == null)
					SetDefaultActivePrototypeIds();

				return m_domainElementTypeIdToActivePrototypeId; 
			}
			set{ m_domainElementTypeIdToActivePrototypeId = value; }
		}

		private void SetDefaultActivePrototypeIds( IDomainDataSet adomainDataSet )
		{
			m_domainElementTypeIdToActivePrototypeId = new HmIDToObjectHashtable(m_domainElementTypeIds.Length);

			if (!TestUnitPermission.IsTestUnitRunning())
			{
				IPrototypeDomainElementManager manager;
				foreach (int domainElementTypeId in m_domainElementTypeIds)
				{
					manager = adomainDataSet.PrototypeDomainElementManager(domainElementTypeId);
					HmIDCollection ids = manager.ElementIDs();
					if (ids.Count > 0)
						m_domainElementTypeIdToActivePrototypeId[domainElementTypeId] = manager.ActivePrototypeID = ids[0];
					else
						m_domainElementTypeIdToActivePrototypeId[domainElementTypeId] = 0;
				}
			}
		}

		private void SetDefaultActivePrototypeIds()
		{
			m_domainElementTypeIdToActivePrototypeId = new HmIDToObjectHashtable(m_domainElementTypeIds.Length);
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				foreach (int domainElementTypeId in m_domainElementTypeIds)
				{
					m_domainElementTypeIdToActivePrototypeId[domainElementTypeId] = 0;
				}
			}
		}
	}
}
