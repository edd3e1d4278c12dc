/*
 * Base for the data sources an importer reads. Subclasses open a file, list source IDs for
 * scenarios, alternatives and element types, answer whether a value is stored for an element and
 * alternative, and return field values. The importer is attached through SetImporter, and the map
 * driver comes from an embedded resource in the concrete subclass's assembly.
 */
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Domain.DataExchange{
	#region class ImporterDataSourceBase

	public abstract class ImporterDataSourceBase : IImporterDataSource{
		protected DataExchangeBase m_importer;

		/// <summary>
		/// Returns 0 unless a subclass overrides it.
		/// </summary>
		public virtual int ActiveScenarioID{get{return 0;}}

		#region Constructors
		public ImporterDataSourceBase(){

		}
		#endregion

		#region  Methods and Properties (to be implemented by specialization class)
		public abstract void Close();
		public abstract HmIDCollection GetAlternativeChildrenIDs( int baseID );
		public abstract HmIDCollection GetScenarioChildrenIDs( int baseID );

		//Allows the same dataset to have alternatives of different types
		//E.g. demand sets exists in 3 separate dimensions (Ideal State, Estimated Future, or Present Condition)
		//Import each as generic types in DominoNet
		
		public abstract int GetAlternativeID(int sourceScenarioID, string alternativeType) ;
		
		public abstract int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName);

		public abstract bool SupportsAlternativeType(string alternativeType);
		
		/// <summary>
		/// Importer walks this list in order and maps each ID to a target alternative through its
		/// assigned-ID table.
		/// </summary>
		public abstract HmIDCollection AlternativeIDs(string alternativeType);
		
		public abstract HmIDCollection BaseAlternativeIDs(string alternativeType);

		public abstract HmIDCollection DomainElementIDs(DomainElementType domainElementType);
		
		public abstract HmIDCollection BaseScenarioIDs();
		
		public abstract HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID );

		public abstract HmIDCollection SupportElementIDs(System.Collections.IDictionary managerAttributes );
		
		/// <summary>
		/// Importer checks this before GetAlternativeFieldValueFor and skips the value for that
		/// alternative when it returns false.
		/// </summary>
		public abstract bool IsAlternativeValueLocal( 
				int sourceElementID, int sourceAlternativeID, System.Collections.IDictionary fieldAttributes );
		
		public abstract object GetAlternativeFieldValueFor(
				int sourceElementID, int sourceAlternativeID, System.Collections.IDictionary fieldAttributes );

		public abstract object GetSupportElementFieldValueFor(
				int sourceElementID, System.Collections.IDictionary fieldAttributes );

		public abstract object GetModelingElementFieldValueFor(
				int sourceElementID, System.Collections.IDictionary fieldAttributes );
		
		/// <summary>
		/// When this returns false, Importer.ImportValue returns without reading or setting the
		/// system record value.
		/// </summary>
		public abstract bool IsSystemRecordValueLocal(  int sourceAlternativeID, System.Collections.IDictionary fieldAttributes );

		public abstract object GetSystemRecordFieldValueFor(
				int sourceAlternativeID, System.Collections.IDictionary fieldAttributes );

		public abstract void Open(string fileName);
		protected abstract string MapDriverResourceName{get;}

		/// <summary>
		/// The map driver is an embedded resource in the concrete source's assembly, found by
		/// MapDriverResourceName.
		/// </summary>
		public virtual Stream GetImportMapDriverStream(){
			// GetType() gives the runtime subclass, so the resource is looked up in that
			// subclass's assembly; GetManifestResourceStream returns null when no resource has
			// that name.
			return GetType().Assembly.GetManifestResourceStream(MapDriverResourceName);
		}

		#endregion

		/// <summary>
		/// Internal, so only code in this assembly can attach the importer.
		/// </summary>
		internal void SetImporter( DataExchangeBase importer ) {
			m_importer = importer;
		}


	}

	#endregion


}
