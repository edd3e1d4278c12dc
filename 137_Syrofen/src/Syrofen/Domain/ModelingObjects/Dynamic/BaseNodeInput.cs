/*
 * Reads two per-node values by integer id: ground elevation and the active-topology flag. Each
 * value set is fetched lazily through GetFieldValues, cast to a typed dictionary and cached.
 * Unlike the link reader, a missing id does not give a fixed constant. It falls back to the entry
 * NameToField holds under the field's own name. Only the physical and active-topology alternatives
 * are requested.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic {
	public class BaseNodeInput : DomainElementInput {
		#region User Code Library
		/// <summary>
		/// These are typed views of what GetFieldValues returns. The casts in the getters throw
		/// InvalidCastException if another dictionary type comes back.
		/// </summary>
		IHmIDToDoubleDictionary m_dictionaryPhysical_GroundElevation;
		IHmIDToObjectDictionary m_dictionaryHMIActiveTopologyIsActive;
		#endregion

		public BaseNodeInput() : base( DomainElementType.BaseNodeElementManager ) { }

		/// <summary>
		/// Only Contains is checked here, with no null test, so a stored value is unboxed directly.
		/// A missing id returns the value NameToField holds for "Physical_GroundElevation".
		/// </summary>
		public double Physical_GroundElevation(int aintId) {
			if ( Physical_GroundElevationDictionary.Contains( aintId ) ) {
				return (double)Physical_GroundElevationDictionary[ aintId ];
			} 
			return (double)NameToField[  "Physical_GroundElevation" ];
		}
		/// <summary>
		/// The elevation cache is nulled, so the next call reloads it through GetFieldValues.
		/// </summary>
		public void Physical_GroundElevationDispose() {
			m_dictionaryPhysical_GroundElevation=null;
		}

		public override void Dispose() {
			m_dictionaryPhysical_GroundElevation=null;			base.Dispose();
		}

		public bool HMIActiveTopologyIsActive(int aintId) {
			if ( HMIActiveTopologyIsActiveDictionary.Contains( aintId ) && HMIActiveTopologyIsActiveDictionary[ aintId ]!=null ) {
				return (bool)HMIActiveTopologyIsActiveDictionary[ aintId ];
			} 
			// A missing id, or a stored null, returns the value NameToField holds under
			// "HMIActiveTopologyIsActive", unboxed as bool.
			return (bool)NameToField[  "HMIActiveTopologyIsActive" ];
		}

		/// <summary>
		/// The same two alternatives as for links are read, in the same order.
		/// </summary>
		protected override HmIDCollection GetAlternativeTypeIDsToRead( IDomainDataSet domainDataSet, int elementTypeId ) {
			HmIDCollection alternativeTypesToRead = new HmIDCollection();
			alternativeTypesToRead.Add((int)AlternativeType.PhysicalAlternative);
			alternativeTypesToRead.Add( (int)AlternativeType.HMIActiveTopologyAlternative );
			return alternativeTypesToRead;
		}
		protected override string[] GetFieldNamesToReadForAlternativeType( IDomainDataSet domainDataSet, int elementTypeId, int alternativeType ) {
			// For Physical, only the ground elevation is requested. The active flag is loaded
			// through the base field list for the other alternative.
			if ( alternativeType == (int)AlternativeType.PhysicalAlternative ) {
				return new string[]{"Physical_GroundElevation"};
			} else {
				return base.GetFieldNamesToReadForAlternativeType( domainDataSet, elementTypeId, alternativeType );
			}
		}
		private IHmIDToDoubleDictionary Physical_GroundElevationDictionary {
			get {
				if ( m_dictionaryPhysical_GroundElevation == null ) {
					// The dictionary is loaded once. It is reloaded only after
					// Physical_GroundElevationDispose or Dispose sets the field back to null.
					m_dictionaryPhysical_GroundElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_GroundElevation");
				} 
				return m_dictionaryPhysical_GroundElevation; }
		}
		private IHmIDToObjectDictionary HMIActiveTopologyIsActiveDictionary {
			get {
				if ( m_dictionaryHMIActiveTopologyIsActive == null ) {
					m_dictionaryHMIActiveTopologyIsActive = (IHmIDToObjectDictionary)GetFieldValues("HMIActiveTopologyIsActive");
				} 
				return m_dictionaryHMIActiveTopologyIsActive; }
		}
	}
}
