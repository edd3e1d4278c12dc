/*
 * Reads three per-link values, keyed by integer element id: a user-defined length, the flag saying
 * whether that length applies, and an active-topology flag. Each value set is loaded through
 * GetFieldValues the first time it is read, then kept in a private dictionary field. The Dispose
 * methods null those fields, so the next read loads the set again. When an id is missing or its
 * stored value is null, the accessors return fixed defaults: 0.0, false and true. The two
 * overrides limit loading to the physical and active-topology alternatives and name the fields
 * fetched for the physical one.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class BaseLinkInput : DomainElementInput
	{
		#region User Code Library
		/// <summary>
		/// Each of these three caches stays null until its private property below first fills it. A
		/// Dispose method may set it back to null at any time.
		/// </summary>
		IDictionary m_dictionaryPhysical_UserDefinedLength;
		IDictionary m_dictionaryPhysical_IsUserDefinedLength;
		IDictionary m_dictionaryHMIActiveTopologyIsActive;
		#endregion

		public BaseLinkInput() : base( DomainElementType.BaseLinkElementManager ) { }

		/// <summary>
		/// A missing id and a stored null both give 0.0. The null test is needed because unboxing
		/// null to double would throw. A stored value of another boxed type would throw
		/// InvalidCastException on the cast.
		/// </summary>
		public double Physical_UserDefinedLength(int aintId) {
			if ( Physical_UserDefinedLengthDictionary.Contains( aintId ) && Physical_UserDefinedLengthDictionary[ aintId ]!=null ) {
				return (double)Physical_UserDefinedLengthDictionary[ aintId ];
			} 
			return 0.0;
		}
		/// <summary>
		/// Only this one cache is dropped. The next call to Physical_UserDefinedLength runs
		/// GetFieldValues again through the lazy property.
		/// </summary>
		public void Physical_UserDefinedLengthDispose() {
			m_dictionaryPhysical_UserDefinedLength=null;
		}
		/// <summary>
		/// Defaults to false when there is no stored value, so such a link is not user-defined
		/// and uses its geometric length.
		/// </summary>
		public bool Physical_IsUserDefinedLength(int aintId) {
			if ( Physical_IsUserDefinedLengthDictionary.Contains( aintId ) && Physical_IsUserDefinedLengthDictionary[ aintId ]!=null ) {
				return (bool)Physical_IsUserDefinedLengthDictionary[ aintId ];
			} 
			return false;
		}
		public void Physical_IsUserDefinedLengthDispose() {
			m_dictionaryPhysical_IsUserDefinedLength=null;
		}
		/// <summary>
		/// All three caches are nulled before base.Dispose runs. A later read on this object would
		/// reload through GetFieldValues, not reuse old data.
		/// </summary>
		public override void Dispose() {
			m_dictionaryPhysical_UserDefinedLength=null;			m_dictionaryPhysical_IsUserDefinedLength=null;			m_dictionaryHMIActiveTopologyIsActive=null;			base.Dispose();
		}

		public bool HMIActiveTopologyIsActive(int aintId) {
			if ( HMIActiveTopologyIsActiveDictionary.Contains( aintId ) && HMIActiveTopologyIsActiveDictionary[ aintId ]!=null ) {
				return (bool)HMIActiveTopologyIsActiveDictionary[ aintId ];
			} 
			// A link with no stored flag, or with a null one, counts as active. For example, an id
			// absent from the dictionary returns true.
			return true;
		}
		public void HMIActiveTopologyIsActiveDispose() {
			m_dictionaryHMIActiveTopologyIsActive=null;
		}

		/// <summary>
		/// Only the physical and active topology alternatives are read. Values stored in other alternatives
		/// are not loaded into these dictionaries.
		/// </summary>
		protected override HmIDCollection GetAlternativeTypeIDsToRead( IDomainDataSet domainDataSet, int elementTypeId ) {
			HmIDCollection alternativeTypesToRead = new HmIDCollection();
			alternativeTypesToRead.Add((int)AlternativeType.PhysicalAlternative);
			alternativeTypesToRead.Add( (int)AlternativeType.HMIActiveTopologyAlternative );
			return alternativeTypesToRead;
		}
		/// <summary>
		/// For Physical, only the two length fields are requested. Any other alternative falls back
		/// to the base field list.
		/// </summary>
		protected override string[] GetFieldNamesToReadForAlternativeType( IDomainDataSet domainDataSet, int elementTypeId, int alternativeType ) {
			if ( alternativeType == (int)AlternativeType.PhysicalAlternative ) {
				// These names match the ones the lazy properties pass to GetFieldValues for the
				// two length values.
				return new string[]{"Physical_UserDefinedLength","Physical_IsUserDefinedLength"};
			} else {
				// The active-topology alternative is the only other one listed in
				// GetAlternativeTypeIDsToRead, so it takes the base field list.
				return base.GetFieldNamesToReadForAlternativeType( domainDataSet, elementTypeId, alternativeType );
			}
		}
		/// <summary>
		/// The getter loads on first use and then reuses the cached dictionary until a Dispose call
		/// nulls it.
		/// </summary>
		private IDictionary Physical_UserDefinedLengthDictionary {
			get {
				if ( m_dictionaryPhysical_UserDefinedLength == null ) {
					m_dictionaryPhysical_UserDefinedLength = GetFieldValues("Physical_UserDefinedLength");
				} 
				return m_dictionaryPhysical_UserDefinedLength; }
		}
		private IDictionary Physical_IsUserDefinedLengthDictionary {
			get {
				if ( m_dictionaryPhysical_IsUserDefinedLength == null ) {
					m_dictionaryPhysical_IsUserDefinedLength = GetFieldValues("Physical_IsUserDefinedLength");
				} 
				return m_dictionaryPhysical_IsUserDefinedLength; }
		}
		private IDictionary HMIActiveTopologyIsActiveDictionary {
			get {
				if ( m_dictionaryHMIActiveTopologyIsActive == null ) {
					m_dictionaryHMIActiveTopologyIsActive = GetFieldValues("HMIActiveTopologyIsActive");
				} 
				return m_dictionaryHMIActiveTopologyIsActive; }
		}
	}

}
