/*
 * Serves two per-element physical inputs for gravity structures, keyed by element id: the rim
 * elevation and the flag that sets the rim to the ground elevation. Each public accessor reads a
 * cache that GetFieldValues fills on first use and falls back to NameToField when the id has no
 * stored value. Dispose and the per-field Dispose methods clear the caches so they load again.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class GravitySurfaceStructureInput : DomainElementInput 
	{
		IHmIDToDoubleDictionary m_dictionaryPhysical_RimElevation;
		IHmIDToObjectDictionary m_dictionaryPhysical_SetRimToGroundElevation;

		#region Constructor

		public GravitySurfaceStructureInput()
			: base(DomainElementType.GravityStructureElementManager)
		{ }

		#endregion

		#region Dynamic Properties

		public override void Dispose()
		{
			m_dictionaryPhysical_RimElevation = null;
			m_dictionaryPhysical_SetRimToGroundElevation = null;

			base.Dispose();
		}

		#region Protected Methods

		/// <summary>
		/// Only the physical alternative is requested.
		/// </summary>
		protected override HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
		{
			HmIDCollection hmIDCollection = new HmIDCollection();
			hmIDCollection.Add((int)AlternativeType.PhysicalAlternative);
			return hmIDCollection;
		}

		/// <summary>
		/// Returns both field names whatever alternativeType is passed; only the physical
		/// alternative is requested above.
		/// </summary>
		protected override string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			return new string [] { "Physical_RimElevation","Physical_SetRimToGroundElevation" };
		}

		#endregion Protected Methods

		private IHmIDToDoubleDictionary Physical_RimElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_RimElevation == null)
					m_dictionaryPhysical_RimElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_RimElevation");
				return m_dictionaryPhysical_RimElevation;
			}
		}

		private IHmIDToObjectDictionary Physical_SetRimToGroundElevationDictionary
		{
			get
			{
				if (m_dictionaryPhysical_SetRimToGroundElevation == null)
					m_dictionaryPhysical_SetRimToGroundElevation = (IHmIDToObjectDictionary)GetFieldValues("Physical_SetRimToGroundElevation");
				return m_dictionaryPhysical_SetRimToGroundElevation;
			}
		}

		/// <summary>
		/// A missing id gets the default rim elevation from NameToField.
		/// </summary>
		public double Physical_RimElevation(int aintId)
		{
			if (Physical_RimElevationDictionary.Contains(aintId))
				return (double)Physical_RimElevationDictionary[aintId];
			return (double)NameToField["Physical_RimElevation"];
		}
		public void Physical_RimElevationDispose()
		{
			m_dictionaryPhysical_RimElevation = null;
		}

		/// <summary>
		/// A stored null flag is treated like a missing id and gets the default flag.
		/// </summary>
		public bool Physical_SetRimToGroundElevation(int aintId)
		{
			if (Physical_SetRimToGroundElevationDictionary.Contains(aintId) && Physical_SetRimToGroundElevationDictionary[aintId] != null)
				return (bool)Physical_SetRimToGroundElevationDictionary[aintId];
			return (bool)NameToField["Physical_SetRimToGroundElevation"];
		}
		public void Physical_SetRimToGroundElevationDispose()
		{
			m_dictionaryPhysical_SetRimToGroundElevation = null;
		}
		#endregion Dynamic Properties
	}

}
