/*
 * Supplies data to the exchange from a live IDomainDataSet, limited to the data set's active
 * scenario. Scenario queries yield only that scenario, and alternative queries yield that
 * scenario's alternative of the requested type. Element IDs come from the plug-in context, and
 * DomainElementIDs can drop elements whose active-topology flag is false when the context asks for
 * inactive elements to be excluded. Most other members return null, 0, true or nothing, and
 * subclasses reach the data set and context through the protected properties.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Syrofen.Domain;
using System.Collections;
using System.IO;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn {
	public abstract class ExporterDataSource :IImporterDataSource {
		#region Class Data

		/// <summary>
		/// Live data set that every scenario and field lookup reads; it is set once in the
		/// constructor.
		/// </summary>
		private IDomainDataSet m_dataSet;
		private IModelPlugInContext m_context;

		#endregion

		#region Constructors

		public ExporterDataSource( IModelPlugInContext context, IDomainDataSet dataSet ) {
			m_dataSet = dataSet;
			m_context = context;
		}

		#endregion

		#region IImporterDataSource members

		/// <summary>
		/// Returns a one-item collection holding the active scenario's alternative ID of the given
		/// type, resolved through GetAlternativeID, so an override of either member changes the
		/// result.
		/// </summary>
		public virtual HmIDCollection AlternativeIDs( String alternativeType ) {
			HmIDCollection collection =  new HmIDCollection( 1 );

			collection.Add( GetAlternativeID( ActiveScenarioID, alternativeType ) );

			return collection;
		}

		/// <summary>
		/// Base alternatives are the same single alternative, since only the active scenario is
		/// exposed.
		/// </summary>
		public virtual HmIDCollection BaseAlternativeIDs( String alternativeType ) {
			return AlternativeIDs( alternativeType );
		}

		public virtual HmIDCollection BaseScenarioIDs() {
			HmIDCollection collection = new HmIDCollection( 1 );

			collection.Add( m_dataSet.ScenarioManager.ActiveScenarioID );

			return collection;
		}

		public virtual void Close() {
		}

		/// <summary>
		/// Identify IDs that represent active Domain Element objects.
		/// </summary>
		/// <remarks>
		/// When excluding inactive elements at the IModelPlugInContext level that 
		/// pertains to ModelingElement managers but not to the virtual DomainElement
		/// managers. This function retrieves IDs only of Domain Elements that are
		/// active. This prevents an SQL level exclusion statement. In XML
		/// this function could be highly inefficient as it would require one
		/// lookup per ID.
		/// </remarks>
		public virtual HmIDCollection DomainElementIDs( DomainElementType domainElementType ) {
			IDomainElementManager manager = m_dataSet.DomainElementManager( (int)domainElementType );
			String otClassName = manager.DomainElementType().Name;
			HmIDCollection ids = m_context.GetElementIds(
				ModelingElementType.Updatable, otClassName );

			if ( m_context.ExcludeInactiveElements && manager.DomainElementType().SupportsAlternativeType( (int)AlternativeType.HMIActiveTopologyAlternative, true ) ) {
				IField field = manager.DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );

				// Walking backward keeps RemoveAt from shifting entries not yet checked; for
				// example, IDs [5, 7, 9] with 7 inactive end as [5, 9].
				for ( int i = ids.Count - 1; i >= 0; i-- ) {
					// The unboxing cast expects the field to yield a bool for every ID.
					bool isActive = (bool)field.GetValue( ids[i] );

					if ( isActive == false ) {
						ids.RemoveAt( i );
					}
				}
			}

			return ids;
		}

		public virtual HmIDCollection GetAlternativeChildrenIDs( int baseID ) {
			return null;
		}

		public virtual Object GetAlternativeFieldValueFor( int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes ) {
			return null;
		}

		public virtual int GetAlternativeID( int sourceScenarioID, String alternativeType ) {
			// Looks the scenario up by ID, casts it to IScenario and asks it for its alternative
			// of the named type.
			return ( (IScenario)m_dataSet.ScenarioManager.Element( sourceScenarioID ) ).AlternativeID( alternativeType );
		}

		public virtual int GetCalculationOptionsID( int sourceScenarioID, String engineTypeName ) {
			return 0;
		}

		public virtual Stream GetImportMapDriverStream() {
			return null;
		}

		public virtual Object GetModelingElementFieldValueFor( int sourceElementID, IDictionary fieldAttributes ) {
			return null;
		}

		public virtual HmIDCollection GetScenarioChildrenIDs( int baseID ) {
			// Returns an empty collection rather than null, so no child scenarios are reported.
			return new HmIDCollection( 0 );
		}

		public virtual Object GetSupportElementFieldValueFor( int sourceElementID, IDictionary fieldAttributes ) {
			return null;
		}

		public virtual Object GetSystemRecordFieldValueFor( int sourceAlternativeID, IDictionary fieldAttributes ) {
			return null;
		}

		public virtual bool IsAlternativeValueLocal( int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes ) {
			return true;
		}

		public virtual bool IsSystemRecordValueLocal( int sourceAlternativeID, IDictionary fieldAttributes ) {
			return true;
		}

		public virtual HmIDCollection ModelingElementIDs( ModelingElementType type, int subTypeID ) {
			return null;
		}

		public virtual void Open( String fileName ) {
		}

		public virtual HmIDCollection SupportElementIDs( IDictionary managerAttributes ) {
			return null;
		}

		public virtual bool SupportsAlternativeType( String alternativeType ) {
			return true;
		}

		public virtual int ActiveScenarioID {
			// Read from the scenario manager on each access, so a change of active scenario shows
			// up in later calls.
			get { return m_dataSet.ScenarioManager.ActiveScenarioID; }
		}

		#endregion

		#region Protected Properties

		protected IDomainDataSet DomainDataSet {
			get { return m_dataSet; }
		}

		protected IModelPlugInContext Context {
			get { return m_context; }
		}

		#endregion
	}
}
