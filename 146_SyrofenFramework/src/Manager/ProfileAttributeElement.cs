/*
 * Shows a profile chart element tied to one selection set of domain elements, keeping that set's
 * node elements, an ordered list of waypoint IDs and a flag for showing series labels. The
 * selection set is held either as a live reference or as an ID, and each is filled lazily from the
 * other, since elements read from storage start with only the ID.
 * InitializeSelectedElementIDsElementTypeIDsDictionary turns the set's element IDs into an
 * ID-to-type table of node elements only, asking the owning manager for type and shape.
 * ReadElement and WriteElement keep one attribute order, and reading skips parts that older file
 * versions lack.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class ProfileAttributeElement : GraphElement
	{
        private ISelectionSet m_profileSelectionSetElement;

        private HmIDCollection m_profilePathCollection;

        private HmIDCollection m_profileWaypoints;

        private bool m_IsProfileSeriesLabelsVisible = true;

        private int m_profileSelectionSetElementId = -1;

        /// <summary>
        /// A null selection set is allowed, as the manager's NewElement passes for elements about
        /// to be read from storage, and the node table is then built later on demand.
        /// </summary>
        public ProfileAttributeElement(int id, ProfileAttributeElementManager manager, ISelectionSet profileElement, IDomainDataSet domainDataSet) : 
				base(id, manager, null, domainDataSet)
		{
			m_profileSelectionSetElement = profileElement;

			if (profileElement != null)
			{
				InitializeSelectedElementIDsElementTypeIDsDictionary();
			}

			ChartType = Framework.Adapting.ChartType.Profile;
		}

		/// <summary>
		/// Fills the path from the set's "SelectionSetElementIDs" field, then keeps only IDs whose
		/// type ID is positive and whose shape is Point or DirectedNode. For example, IDs [7, 0,
		/// 12] where 0 maps to -1 and 12 is a line type give a table holding only 7. With no
		/// profile manager available, the existing table is passed on unchanged.
		/// </summary>
		public void InitializeSelectedElementIDsElementTypeIDsDictionary()
		{
			if (ProfileAttributeElementManager.ProfileSelectionSetElementManager != null)
			{
				// The collection is assigned before it is read back through the property, so the
				// lazy getter finds it already set.
				ProfilePathCollection = (HmIDCollection)ProfileSelectionSetElement.SelectionSetField("SelectionSetElementIDs").GetValue(ProfileSelectionSetElement.Id);

				SelectedElementIDsElementTypeIDs = new Hashtable(ProfilePathCollection.Count);
				int domainElementTypeID;
				for (int i=0; i < ProfilePathCollection.Count; ++i)
				{
					domainElementTypeID = ProfileAttributeElementManager.DomainElementTypeIdFor(ProfilePathCollection[i]);
					// DomainElementTypeIdFor returns -1 for non-positive or missing IDs, so this
					// test drops them before any shape lookup.
					if (domainElementTypeID > 0)
					{
						if (ProfileAttributeElementManager.IsNodeElement(domainElementTypeID))
						{
							SelectedElementIDsElementTypeIDs[ProfilePathCollection[i]] = domainElementTypeID;
						}
					}
				}
			}

			SetSelectedElementIdsTypeIds(SelectedElementIDsElementTypeIDs);
		}

		public override void Copy(GraphElement source)
		{
			base.Copy(source);
			
			// Both the reference and the ID are copied, so either lazy path resolves to the same
			// selection set as the source.
			m_profileSelectionSetElement = ((ProfileAttributeElement)source).m_profileSelectionSetElement;
			ProfileSelectionSetElementId = ((ProfileAttributeElement)source).ProfileSelectionSetElementId;
		}

		public bool IsNodeElement(int domainElementTypeId)
		{
			return ProfileAttributeElementManager.IsNodeElement(domainElementTypeId);
		}

		public bool IsNodeElementGivenElementId(int elementId)
		{		
			return ProfileAttributeElementManager.IsNodeElementGivenElementId(elementId);
		}

	    public DomainElementShapeType GetShapeTypeForElementId(int aelementId)
		{
			return ProfileAttributeElementManager.GetShapeTypeForElementId(aelementId);
		}

		/// <summary>
		/// Each part is gated by the version it first appeared in: the series label format from 3,
		/// the selection set ID from 2, the waypoints from 4, and the visibility flag from 5. A
		/// version 3 file therefore leaves the waypoints null, and ProfileWaypoints later hands
		/// back an empty collection.
		/// </summary>
		public override void ReadElement(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream istorageXmlReadStream = (IStorageXmlReadStream)astream;
			ReadLabel(istorageXmlReadStream);

            if (aiVersion > 2)
            {
                ReadSeriesLabelFormat(istorageXmlReadStream);
            }

            ReadScenarios(istorageXmlReadStream);
			ReadElements(istorageXmlReadStream);		
			ReadFields(istorageXmlReadStream);
			ReadSettings(istorageXmlReadStream);
			ReadTreeState(istorageXmlReadStream);
			if (aiVersion > 1)
            {
                ReadProfileSelectionSetElementId(istorageXmlReadStream);
            }
            if (aiVersion > 3)
            {
                ReadProfileWaypoints(istorageXmlReadStream);
            }
            if (aiVersion > 4)
            {
                // Older files lack this attribute, so the default keeps series labels shown.
                IsProfileSeriesLabelsVisible = istorageXmlReadStream.ReadBooleanAttribute("IsProfileSeriesLabelsVisible", true);
            }
        }

		/// <summary>
		/// Always writes every part in the same order that ReadElement reads them, matching the
		/// manager's current Version of 5.
		/// </summary>
		public override void WriteElement(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream istorageXmlWriteStream = (IStorageXmlWriteStream)astream;
			WriteLabel(istorageXmlWriteStream);
            WriteSeriesLabelFormat(istorageXmlWriteStream);
            WriteScenarios(istorageXmlWriteStream);			
			WriteElements(istorageXmlWriteStream);			
			WriteFields(istorageXmlWriteStream);
			WriteSettings(istorageXmlWriteStream);
			WriteTreeState(istorageXmlWriteStream);
			WriteProfileSelectionSetElementId(istorageXmlWriteStream);
            WriteProfileWaypoints(istorageXmlWriteStream);
            istorageXmlWriteStream.WriteAttribute("IsProfileSeriesLabelsVisible", IsProfileSeriesLabelsVisible);
		}

		public void WriteProfileSelectionSetElementId(IStorageXmlWriteStream aisxws)
		{
			aisxws.WriteAttribute("ProfileSelectionSetElementId", ProfileSelectionSetElementId);
		}
		
		public void ReadProfileSelectionSetElementId(IStorageXmlReadStream aisxws)
		{
			// A missing attribute yields -1, the value the ID getter treats as not yet known.
			ProfileSelectionSetElementId = aisxws.ReadIntAttribute("ProfileSelectionSetElementId", -1);
		}

        /// <summary>
        /// Writes a count followed by one attribute per waypoint, named ProfileWaypointID_0 to
        /// ProfileWaypointID_(count-1); a null list is written as a count of 0. Invariant culture
        /// keeps the names the same under any locale.
        /// </summary>
        public void WriteProfileWaypoints(IStorageXmlWriteStream aisxws)
        {
            int iCount = m_profileWaypoints == null ? 0 : m_profileWaypoints.Count;

            aisxws.WriteAttribute("ProfileWaypointIDs_Count", iCount);

            for (int i = 0; i < iCount; ++i)
            {
                aisxws.WriteAttribute("ProfileWaypointID_" + i.ToString(CultureInfo.InvariantCulture), m_profileWaypoints[i]);
            }
        }

        /// <summary>
        /// Always leaves a non-null collection, empty when the count attribute is absent.
        /// </summary>
        public void ReadProfileWaypoints(IStorageXmlReadStream aisxws)
        {
            int iCount = aisxws.ReadIntAttribute("ProfileWaypointIDs_Count", 0);

            m_profileWaypoints = new HmIDCollection(iCount);

            for (int i = 0; i < iCount; ++i)
            {
                int id = aisxws.ReadIntAttribute("ProfileWaypointID_" + i.ToString(CultureInfo.InvariantCulture));

                m_profileWaypoints.Add(id);
            }
        }

        /// <summary>
        /// Flattens every item's ID list into one collection in enumeration order, sized up front
        /// from the total number of IDs.
        /// </summary>
        public void ResetProfileWaypoints(SelectionSetItemCollection newWaypointsCollection)
        {
            IEnumerator e = newWaypointsCollection.GetEnumerator();

            m_profileWaypoints = new HmIDCollection(newWaypointsCollection.CountIds());

            while (e.MoveNext())
            {
                m_profileWaypoints.AddRange((e.Current as SelectionSetItem).Ids);
            }
        }

        public void ResetProfileWaypoints(HmIDCollection newWaypointsCollection)
        {
            m_profileWaypoints = newWaypointsCollection;
        }

        public HmIDCollection ProfilePathCollection
		{
			get
			{
				// A null path triggers building both the path and the node table.
				if (m_profilePathCollection == null)
                {
                    InitializeSelectedElementIDsElementTypeIDsDictionary();
                }
                return m_profilePathCollection;
			}
			set
			{
				m_profilePathCollection = value;
			}
		}

        public HmIDCollection ProfileWaypoints
        {
            get
            {
                // Creates an empty list on first access so callers need not test for null.
                if (m_profileWaypoints == null)
                {
                    m_profileWaypoints = new HmIDCollection();
                }

                return m_profileWaypoints;
            }
        }

        public ProfileAttributeElementManager ProfileAttributeElementManager
		{
			get
			{
				return (ProfileAttributeElementManager)m_manager;
			}
		}	

		public ISelectionSet ProfileSelectionSetElement
		{
			get
			{
				if (m_profileSelectionSetElement == null)
				{
					// Resolves the stored ID through the domain's profile manager when only the ID
					// is known.
					m_profileSelectionSetElement = (ISelectionSet)ProfileAttributeElementManager.ProfileSelectionSetElementManager.Element(ProfileSelectionSetElementId);
				}

				return m_profileSelectionSetElement;
			}
		}

		public override string Label
		{
			get
			{
				// The selection set's label takes precedence; the base label is used only when no
				// set reference is held.
				if (m_profileSelectionSetElement != null)
				{
					return m_profileSelectionSetElement.Label;
				}

				return base.Label;
			}
			set
			{
				if (m_profileSelectionSetElement != null)
				{
					// Both labels are written so they agree if the reference is later dropped or
					// replaced.
					m_profileSelectionSetElement.Label = value;
				}

				base.Label = value;
			}
		}

        public bool IsProfileSeriesLabelsVisible
        {
            get => m_IsProfileSeriesLabelsVisible;
            set => m_IsProfileSeriesLabelsVisible = value;
        }

        public int ProfileSelectionSetElementId
		{
			get
			{
				// -1 marks the ID as unknown; it is then taken from the held selection set and
				// cached.
				if (m_profileSelectionSetElementId == -1)
				{
					m_profileSelectionSetElementId = m_profileSelectionSetElement.Id;
				}

				return m_profileSelectionSetElementId;
			}
			set
			{
				m_profileSelectionSetElementId = value;
			}
		}
	}
}
