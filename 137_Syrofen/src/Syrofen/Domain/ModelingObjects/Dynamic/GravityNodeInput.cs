/*
 * Looks up one double, Physical_InvertElevation, per element ID for the gravity node element type,
 * reading only alternative type ID 4 and only that field. The ID-to-value dictionary loads on the
 * first lookup and stays cached until Physical_InvertElevationDispose or Dispose clears it.
 * Initialize must run first so that the data reader and the default value exist.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class GravityNodeInput : DomainElementInput
	{
		public GravityNodeInput() : base(DomainElementType.GravityNodeElementManager)
		{
		}

		private IHmIDToDoubleDictionary m_dictionaryPhysical_InvertElevation;
		public double Physical_InvertElevation(int aintId)
		{
			// IDs missing from the loaded data fall back to the default that Initialize recorded
			// for the field.
			if(Physical_InvertElevationDictionary.Contains(aintId))
			{
				return (double)Physical_InvertElevationDictionary[aintId];
			}
			else
			{
				return (double)NameToField["Physical_InvertElevation"];
			}
		}
		private IHmIDToDoubleDictionary Physical_InvertElevationDictionary
		{
			get
			{
				if(m_dictionaryPhysical_InvertElevation == null)
				{
					m_dictionaryPhysical_InvertElevation = (IHmIDToDoubleDictionary)GetFieldValues("Physical_InvertElevation");
				}
				return m_dictionaryPhysical_InvertElevation;
			}
		}
		/// <summary>
		/// Only drops the cache; the next lookup reads the values again through the data reader.
		/// </summary>
		public void Physical_InvertElevationDispose()
		{
			m_dictionaryPhysical_InvertElevation = null;
		}

		public override void Dispose()
		{
			m_dictionaryPhysical_InvertElevation = null;
			base.Dispose();
		}

		protected override HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
		{
			HmIDCollection alternativeTypeIds = new HmIDCollection();
			// Both parameters are ignored, and a new single-entry collection is returned on each
			// call.
			alternativeTypeIds.Add(4);
			return alternativeTypeIds;
		}
		
		protected override string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			string[] fieldNames = new string[1];
			fieldNames[0] = "Physical_InvertElevation";
			return fieldNames;

		}
	}
}
