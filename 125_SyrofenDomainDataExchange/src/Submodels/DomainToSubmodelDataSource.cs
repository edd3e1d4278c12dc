using System;
using System.Collections;

using Syrofen.Support.Support;
using HE = Syrofen.Support.Support.Hmi2dReturnCode;

namespace Syrofen.Domain.DataExchange.Submodels
{
    /// <summary>
    /// Limits a submodel export to the element IDs given per domain element type and, when set, to
    /// chosen control, condition and action IDs. With no dictionary, all IDs from the data set are
    /// used.
    /// </summary>
    public abstract class DomainToSubmodelDataSource : DomainToDomainDataSourceBase
	{
		private IDictionary m_elementTypeToIDsDic = null;
		private HmIDCollection m_controlIdsToExport;      // Can be null if ControlLevel setting was not supported by engine
		private HmIDCollection m_conditionIdsToExport;    // Can be null if ControlLevel setting was not supported by engine
		private HmIDCollection m_actionIdsToExport;       // Can be null if ControlLevel setting was not supported by engine

		public DomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet)
		{
			m_elementTypeToIDsDic = elementTypeToIDsDic;
		}

		/// <summary>
		/// Without a dictionary every lookup falls back to the base data set's full ID sets.
		/// </summary>
		public DomainToSubmodelDataSource()
		{
		}

		/// <summary>
		/// When addToCacheIfMissing is true, the empty collection for a missing type is stored so
		/// that later calls return that same instance.
		/// </summary>
		private HmIDCollection DomainElementIDs(DomainElementType domainElementType, bool addToCacheIfMissing)
		{
			HmIDCollection mustExportIDs;

			if (m_elementTypeToIDsDic != null) {
				mustExportIDs = (HmIDCollection) m_elementTypeToIDsDic[(int) domainElementType];

				// If the domain element type is missing in the dictionary this reference 
				// flow links will be excluded from the submodel.  This typically happens when
				// you have a case where none of the links are exported to the submodel.  For
				// example, a pipe network will export a reference flow links even if none
				// of the links are valid reference flow links.
				if (mustExportIDs == null) {
					mustExportIDs = new HmIDCollection();
					if (addToCacheIfMissing) {
						m_elementTypeToIDsDic[(int) domainElementType] = mustExportIDs;
					}
				}
			} else {
				mustExportIDs = base.DomainElementIDs(domainElementType);
			}

			return mustExportIDs;
        }

        /// <summary>
        /// Missing types return a new empty collection each call and are never stored in the
        /// dictionary.
        /// </summary>
        public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
        {
            // This is a work around to support PipeNetwork's frequent calls to
            // DomainElementIDs(...) with domain element types whose data will not
            // be exported.
            //
            // Memory Implications:
            // Every call to this will create an empty HmIDCollection.
            HmIDCollection mustImportIDs;

            if (m_elementTypeToIDsDic != null)
            {
                mustImportIDs = (HmIDCollection)m_elementTypeToIDsDic[(int)domainElementType];
                
                // If the domain element type is missing, create one and return it.
                mustImportIDs = mustImportIDs ?? new HmIDCollection();
            }
            else
            {
                mustImportIDs = base.DomainElementIDs(domainElementType);
            }

            return mustImportIDs;
        }

        public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			// Control filtering applies only when control IDs were set. Other support element
			// types always use the base lookup.
			if (m_controlIdsToExport != null) {
				string supType = (string) managerAttributes["type"];
				if (supType.Equals("IdahoControl")) {
					return m_controlIdsToExport;
				} else if (supType.Equals("IdahoControlCondition")) {
					return m_conditionIdsToExport;
				} else if (supType.Equals("IdahoControlAction")) {
					return m_actionIdsToExport;
				}
			}

			return base.SupportElementIDs(managerAttributes);
		}

		/// <summary>
		/// Keeps only the referenced IDs that are also exported for this type. A type absent from
		/// the dictionary falls back to the base, which keeps all of them.
		/// </summary>
		protected override HmIDCollection GetValidDomainElementIDs(IHmIDDelayedCollection ids, string typeName)
		{
			if (m_elementTypeToIDsDic != null) {
				int domainTypeID = DomainDataSet.DomainDataSetType().DomainElementType(typeName).Id;
				
				// If the domain element type is missing in the dictionary this reference 
				// flow links will be excluded from the submodel.  This typically happens when
				// you have a case where none of the links are exported to the submodel.    
				object idsObj = m_elementTypeToIDsDic[domainTypeID];
				if (idsObj != null) {
					HmIDCollection mustExportIDs = (HmIDCollection) idsObj;
					HmIDCollection validIDs = new HmIDCollection(mustExportIDs.Count);

					// Verify that the reference flow IDs would be exported in the submodel
					for (int i = 0; i < ids.Count; i++) {
						int id = ids[i];

						if (mustExportIDs.Contains(id)) {
							validIDs.Add(id);
						}
					}

					return validIDs;
				}
			}

			return base.GetValidDomainElementIDs(ids, typeName);
		}
	}
}
