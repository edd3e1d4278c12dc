/*
 * Serves per-element gravity structure inputs to callers that ask by element id: box length and
 * width, circular diameter, structure type, surface storage settings and headloss settings. Each
 * value has a private property that fills its cache field on first use by calling GetFieldValues
 * with the field's name. Each also has a public method that looks the id up in that cache and
 * falls back to NameToField for ids with no stored value. The protected overrides name the two
 * alternatives to read and the field names read under each, which are the same names the accessors
 * use. The per-field Dispose methods and the Dispose override drop caches, so the next read goes
 * back to GetFieldValues.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Gets its loading and default lookup (GetFieldValues, NameToField) from DomainElementInput
	/// and adds only the caches, the accessors and the list of fields to read.
	/// </summary>
	public class GravityStructureInput : DomainElementInput 
	{
		/// <summary>
		/// Each cache field starts null and stays null until its private property is first read;
		/// setting one back to null is how the Dispose methods make the next read load it again.
		/// </summary>
		IHmIDToDoubleDictionary m_dictionaryBoxStructureType_Length;
		IHmIDToDoubleDictionary m_dictionaryBoxStructureType_Width;
		IHmIDToDoubleDictionary m_dictionaryCircularStructureType_Diameter;
		IHmIDToObjectDictionary m_dictionaryGravityStructureType;
		IHmIDToDoubleDictionary m_dictionarySurfaceConstantAreaType_SurfaceConstantArea;
		IHmIDToObjectDictionary m_dictionarySurfaceDepthAreaListCount;
		IHmIDToObjectDictionary m_dictionarySurfaceStorageType;
		IHmIDToDoubleDictionary m_dictionaryGenericType_DownstreamHeadlossCoefficient;
		IHmIDToDoubleDictionary m_dictionaryGenericType_UpstreamHeadlossCoefficient;
		IHmIDToObjectDictionary m_dictionaryHeadlossMethod;
		/// <summary>
		/// Unlike the other caches, this one is typed as plain IDictionary, so its property stores
		/// the result of GetFieldValues without a cast.
		/// </summary>
		IDictionary m_dictionaryAbsoluteType_AbsoluteHeadloss;
		IHmIDToDoubleDictionary m_dictionaryStandardType_StandardHeadlossCoefficient;

		#region Constructor

		/// <summary>
		/// Passes the gravity structure element type to the base; GravitySurfaceStructureInput
		/// passes the same type.
		/// </summary>
		public GravityStructureInput()
			: base(DomainElementType.GravityStructureElementManager)
		{ }

		#endregion

		#region Dynamic Properties

		/// <summary>
		/// Returns the stored width for the id, or the field's default when the id has none; for
		/// example, if the cache holds 1.2 for id 5, id 5 gives 1.2 and id 7 gives the NameToField
		/// value.
		/// </summary>
		public double BoxStructureType_Width(int aintId)
		{
			// Reading the property here loads the cache on the first call, so Contains runs
			// against a filled dictionary.
			if (BoxStructureType_WidthDictionary.Contains(aintId))
				return (double)BoxStructureType_WidthDictionary[aintId];
			return (double)NameToField["BoxStructureType_Width"];
		}
		
		/// <summary>
		/// Drops only the cache; the next BoxStructureType_Width call loads it again through
		/// GetFieldValues.
		/// </summary>
		public void BoxStructureType_WidthDispose()
		{
			m_dictionaryBoxStructureType_Width = null;
		}
		
		public double BoxStructureType_Length(int aintId)
		{
			if (BoxStructureType_LengthDictionary.Contains(aintId))
				return (double)BoxStructureType_LengthDictionary[aintId];
			return (double)NameToField["BoxStructureType_Length"];
		}
		
		public void BoxStructureType_LengthDispose()
		{
			m_dictionaryBoxStructureType_Length = null;
		}
		
		public double CircularStructureType_Diameter(int aintId)
		{
			if (CircularStructureType_DiameterDictionary.Contains(aintId))
				return (double)CircularStructureType_DiameterDictionary[aintId];
			return (double)NameToField["CircularStructureType_Diameter"];
		}
		
		public void CircularStructureType_DiameterDispose()
		{
			m_dictionaryCircularStructureType_Diameter = null;
		}
		
		public GravityStructureType GravityStructureType(int aintId)
		{
			// Object-valued lookups check for a stored null as well as a missing key, so an id
			// whose entry is null also gets the default from NameToField.
			if(GravityStructureTypeDictionary.Contains(aintId) && GravityStructureTypeDictionary[aintId] != null)
				return (GravityStructureType)GravityStructureTypeDictionary[aintId];
			return (GravityStructureType)NameToField["GravityStructureType"];
		}
		
		public void GravityStructureTypeDispose()
		{
			m_dictionaryGravityStructureType = null;
		}
		
		public double SurfaceConstantAreaType_SurfaceConstantArea(int aintId)
		{
			if (SurfaceConstantAreaType_SurfaceConstantAreaDictionary.Contains(aintId))
				return (double)SurfaceConstantAreaType_SurfaceConstantAreaDictionary[aintId];
			return (double)NameToField["SurfaceConstantAreaType_SurfaceConstantArea"];
		}
		
		public void SurfaceConstantAreaType_SurfaceConstantAreaDispose()
		{
			m_dictionarySurfaceConstantAreaType_SurfaceConstantArea = null;
		}
		
		/// <summary>
		/// Returns the count stored for the id, unboxed to int; no depth-area list is read here.
		/// </summary>
		public int SurfaceDepthAreaListCount(int aintId)
		{
			if(SurfaceDepthAreaListCountDictionary.Contains(aintId) && SurfaceDepthAreaListCountDictionary[aintId] != null)
				return (int)SurfaceDepthAreaListCountDictionary[aintId];
			return (int)NameToField["SurfaceDepthAreaListCount"];
		}
		
		public void SurfaceDepthAreaListCountDispose()
		{
			m_dictionarySurfaceDepthAreaListCount = null;
		}
		
		public SurfaceStorageTypeEnum SurfaceStorageType(int aintId)
		{
			if(SurfaceStorageTypeDictionary.Contains(aintId) && SurfaceStorageTypeDictionary[aintId] != null)
				return (SurfaceStorageTypeEnum)SurfaceStorageTypeDictionary[aintId];
			return (SurfaceStorageTypeEnum)NameToField["SurfaceStorageType"];
		}
		
		public void SurfaceStorageTypeDispose()
		{
			m_dictionarySurfaceStorageType = null;
		}

		/// <summary>
		/// The value is tested for null before the unbox, so a null entry falls back to the default
		/// just like a missing id.
		/// </summary>
		public double AbsoluteType_AbsoluteHeadloss(int aintId)
		{
			if (AbsoluteType_AbsoluteHeadlossDictionary.Contains(aintId) && 
				AbsoluteType_AbsoluteHeadlossDictionary[aintId] != null)
			{
				return (double)AbsoluteType_AbsoluteHeadlossDictionary[aintId];
			}
			return (double)NameToField["AbsoluteType_AbsoluteHeadloss"];
		}

		/// <summary>
		/// Clears the cache behind AbsoluteType_AbsoluteHeadloss.
		/// </summary>
		public void AbsoluteHeadlossTypeType_AbsoluteHeadlossDispose()
		{
			m_dictionaryAbsoluteType_AbsoluteHeadloss = null;
		}
		
		public double GenericType_DownstreamHeadlossCoefficient(int aintId)
		{
			if (GenericType_DownstreamHeadlossCoefficientDictionary.Contains(aintId))
				return (double)GenericType_DownstreamHeadlossCoefficientDictionary[aintId];
			return (double)NameToField["GenericType_DownstreamHeadlossCoefficient"];
		}
		
		public void GenericType_DownstreamHeadlossCoefficientDispose()
		{
			m_dictionaryGenericType_DownstreamHeadlossCoefficient = null;
		}
		
		public double GenericType_UpstreamHeadlossCoefficient(int aintId)
		{
			if (GenericType_UpstreamHeadlossCoefficientDictionary.Contains(aintId))
				return (double)GenericType_UpstreamHeadlossCoefficientDictionary[aintId];
			return (double)NameToField["GenericType_UpstreamHeadlossCoefficient"];
		}
		
		public void GenericType_UpstreamHeadlossCoefficientDispose()
		{
			m_dictionaryGenericType_UpstreamHeadlossCoefficient = null;
		}
		
		/// <summary>
		/// Returns the headloss method as an enum; the coefficient and absolute headloss accessors
		/// are separate lookups and do not consult it.
		/// </summary>
		public HeadlossMethodTypeEnum HeadlossMethod(int aintId)
		{
			if(HeadlossMethodDictionary.Contains(aintId) && HeadlossMethodDictionary[aintId] != null)
				return (HeadlossMethodTypeEnum)HeadlossMethodDictionary[aintId];
			return (HeadlossMethodTypeEnum)NameToField["HeadlossMethod"];
		}
		
		public void HeadlossMethodDispose()
		{
			m_dictionaryHeadlossMethod = null;
		}
		
		public double StandardType_StandardHeadlossCoefficient(int aintId)
		{
			if (StandardType_StandardHeadlossCoefficientDictionary.Contains(aintId))
				return (double)StandardType_StandardHeadlossCoefficientDictionary[aintId];
			return (double)NameToField["StandardType_StandardHeadlossCoefficient"];
		}
		
		public void StandardType_StandardHeadlossCoefficientDispose()
		{
			m_dictionaryStandardType_StandardHeadlossCoefficient = null;
		}
		
		#endregion Dynamic Properties

		/// <summary>
		/// Clears all twelve caches before handing over to the base, so a later accessor call would
		/// go back to GetFieldValues.
		/// </summary>
		public override void Dispose()
		{
			m_dictionaryBoxStructureType_Width = null;
			m_dictionaryBoxStructureType_Length = null;
			m_dictionaryCircularStructureType_Diameter = null;
			m_dictionaryGravityStructureType = null;
			m_dictionarySurfaceConstantAreaType_SurfaceConstantArea = null;
			m_dictionarySurfaceDepthAreaListCount = null;
			m_dictionarySurfaceStorageType = null;
			m_dictionaryGenericType_DownstreamHeadlossCoefficient = null;
			m_dictionaryGenericType_UpstreamHeadlossCoefficient = null;
			m_dictionaryHeadlossMethod = null;
			m_dictionaryAbsoluteType_AbsoluteHeadloss = null;
			m_dictionaryStandardType_StandardHeadlossCoefficient = null;

			base.Dispose();
		}

		#region Private Properties

		/// <summary>
		/// Each private property follows the same lazy pattern: it loads once by field name and
		/// keeps the result until a Dispose method clears it.
		/// </summary>
		private IHmIDToDoubleDictionary BoxStructureType_LengthDictionary
		{
			get
			{
				// The string is the same field name that the public accessor passes to NameToField
				// and that GetFieldNamesToReadForAlternativeType lists under the physical
				// alternative.
				if (m_dictionaryBoxStructureType_Length == null)
					m_dictionaryBoxStructureType_Length = (IHmIDToDoubleDictionary)GetFieldValues("BoxStructureType_Length");
				return m_dictionaryBoxStructureType_Length;
			}
		}
		
		private IHmIDToDoubleDictionary BoxStructureType_WidthDictionary
		{
			get
			{
				if (m_dictionaryBoxStructureType_Width == null)
					m_dictionaryBoxStructureType_Width = (IHmIDToDoubleDictionary)GetFieldValues("BoxStructureType_Width");
				return m_dictionaryBoxStructureType_Width;
			}
		}
		
		private IHmIDToDoubleDictionary CircularStructureType_DiameterDictionary
		{
			get
			{
				if (m_dictionaryCircularStructureType_Diameter == null)
					m_dictionaryCircularStructureType_Diameter = (IHmIDToDoubleDictionary)GetFieldValues("CircularStructureType_Diameter");
				return m_dictionaryCircularStructureType_Diameter;
			}
		}
		
		private IHmIDToObjectDictionary GravityStructureTypeDictionary
		{
			get
			{
				if (m_dictionaryGravityStructureType == null)
					m_dictionaryGravityStructureType = (IHmIDToObjectDictionary)GetFieldValues("GravityStructureType");
				return m_dictionaryGravityStructureType;
			}
		}
		
		private IHmIDToDoubleDictionary SurfaceConstantAreaType_SurfaceConstantAreaDictionary
		{
			get
			{
				if (m_dictionarySurfaceConstantAreaType_SurfaceConstantArea == null)
					m_dictionarySurfaceConstantAreaType_SurfaceConstantArea = (IHmIDToDoubleDictionary)GetFieldValues("SurfaceConstantAreaType_SurfaceConstantArea");
				return m_dictionarySurfaceConstantAreaType_SurfaceConstantArea;
			}
		}
		
		private IHmIDToObjectDictionary SurfaceDepthAreaListCountDictionary
		{
			get
			{
				if (m_dictionarySurfaceDepthAreaListCount == null)
					m_dictionarySurfaceDepthAreaListCount = (IHmIDToObjectDictionary)GetFieldValues("SurfaceDepthAreaListCount");
				return m_dictionarySurfaceDepthAreaListCount;
			}
		}
		
		private IHmIDToObjectDictionary SurfaceStorageTypeDictionary
		{
			get
			{
				if (m_dictionarySurfaceStorageType == null)
					m_dictionarySurfaceStorageType = (IHmIDToObjectDictionary)GetFieldValues("SurfaceStorageType");
				return m_dictionarySurfaceStorageType;
			}
		}

		private IDictionary AbsoluteType_AbsoluteHeadlossDictionary
		{
			get
			{
				// No cast here, since the field is typed IDictionary.
				if (m_dictionaryAbsoluteType_AbsoluteHeadloss == null)
					m_dictionaryAbsoluteType_AbsoluteHeadloss = GetFieldValues("AbsoluteType_AbsoluteHeadloss");
				return m_dictionaryAbsoluteType_AbsoluteHeadloss;
			}
		}

		private IHmIDToDoubleDictionary GenericType_DownstreamHeadlossCoefficientDictionary
		{
			get
			{
				if (m_dictionaryGenericType_DownstreamHeadlossCoefficient == null)
					m_dictionaryGenericType_DownstreamHeadlossCoefficient = (IHmIDToDoubleDictionary)GetFieldValues("GenericType_DownstreamHeadlossCoefficient");
				return m_dictionaryGenericType_DownstreamHeadlossCoefficient;
			}
		}
		
		private IHmIDToDoubleDictionary GenericType_UpstreamHeadlossCoefficientDictionary
		{
			get
			{
				if (m_dictionaryGenericType_UpstreamHeadlossCoefficient == null)
					m_dictionaryGenericType_UpstreamHeadlossCoefficient = (IHmIDToDoubleDictionary)GetFieldValues("GenericType_UpstreamHeadlossCoefficient");
				return m_dictionaryGenericType_UpstreamHeadlossCoefficient;
			}
		}
		
		private IHmIDToObjectDictionary HeadlossMethodDictionary
		{
			get
			{
				if (m_dictionaryHeadlossMethod == null)
					m_dictionaryHeadlossMethod = (IHmIDToObjectDictionary)GetFieldValues("HeadlossMethod");
				return m_dictionaryHeadlossMethod;
			}
		}
		
		private IHmIDToDoubleDictionary StandardType_StandardHeadlossCoefficientDictionary
		{
			get
			{
				if (m_dictionaryStandardType_StandardHeadlossCoefficient == null)
					m_dictionaryStandardType_StandardHeadlossCoefficient = (IHmIDToDoubleDictionary)GetFieldValues("StandardType_StandardHeadlossCoefficient");
				return m_dictionaryStandardType_StandardHeadlossCoefficient;
			}
		}
		
		#endregion Private Properties

		#region Protected Methods

		/// <summary>
		/// Asks for two alternatives, physical and headloss, which are the two that
		/// GetFieldNamesToReadForAlternativeType gives field lists for.
		/// </summary>
		protected override HmIDCollection GetAlternativeTypeIDsToRead(IDomainDataSet domainDataSet, int elementTypeId)
		{
			HmIDCollection hmIDCollection = new HmIDCollection();
			hmIDCollection.Add((int)AlternativeType.PhysicalAlternative);
			hmIDCollection.Add((int)AlternativeType.HeadlossAlternative);
			return hmIDCollection;
		}

		/// <summary>
		/// Maps each alternative to the field names this class reads from it: seven under physical
		/// for the structure shape, its sizes and surface storage, and five under headloss for the
		/// headloss method, its coefficients and the absolute headloss.
		/// </summary>
		protected override string[] GetFieldNamesToReadForAlternativeType(IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			switch (alternativeType)
			{
				case (int)AlternativeType.PhysicalAlternative:
					return new string [] {
					"GravityStructureType","CircularStructureType_Diameter","BoxStructureType_Length","BoxStructureType_Width","SurfaceConstantAreaType_SurfaceConstantArea","SurfaceDepthAreaListCount","SurfaceStorageType"
											};
				case (int)AlternativeType.HeadlossAlternative:
					return new string [] {
					"AbsoluteType_AbsoluteHeadloss","GenericType_DownstreamHeadlossCoefficient","GenericType_UpstreamHeadlossCoefficient","HeadlossMethod","StandardType_StandardHeadlossCoefficient"
											};
				// Any other alternative id gets the base class's field list.
				default:
					return base.GetFieldNamesToReadForAlternativeType(domainDataSet, elementTypeId, alternativeType);
			}
		}

		#endregion Protected Methods

	}
}
