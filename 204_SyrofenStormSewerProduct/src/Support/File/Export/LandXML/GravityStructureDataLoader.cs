/*
 * Loads gravity structure data from the active scenario's alternatives: the physical fields (rim
 * elevation in the elevation unit, the set-rim-to-ground flag, structure type, and circular or box
 * dimensions in the linear unit) and the headloss method and standard coefficient. When the export
 * has results, it also registers bounding hydraulic grade and headloss result fields, but only for
 * the engines listed in each check. Callers therefore must not ask for those names under other
 * engines.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public class GravityStructureDataLoader : DomainElementDataLoader
	{
		#region constructor

		public GravityStructureDataLoader( IDomainDataSet dataSet, UnitsLandXmlElement units,
			bool hasResults, string calcEngine ) : base( dataSet, units, hasResults, calcEngine )
		{ }
		
		#endregion

		protected override void InitializeFieldsAndReaders()
		{

			int altID = GetAlternativeID(AlternativeType.PhysicalAlternative);
			// The reader is opened over exactly these two names. The rim elevation is read through
			// it with unit conversion; the flag is read without a unit.
			string[] fieldNames = new string[] { "Physical_SetRimToGroundElevation","Physical_RimElevation" };
			IAlternativeRecordDataReader reader = GetDomainElementDataReader(AlternativeType.PhysicalAlternative,
															DomainElementType.GravityStructureElementManager, fieldNames, altID);
			AddDictionary("Physical_RimElevation", reader,  Units.ElevationUnit);
			AddDictionary("Physical_SetRimToGroundElevation", reader
															.GetValues("Physical_SetRimToGroundElevation"));


			string[] fieldNames2 = new string[]{ "GravityStructureType", "CircularStructureType_Diameter",
																		"BoxStructureType_Length", "BoxStructureType_Width"};
			IAlternativeRecordDataReader reader2 
				= GetDomainElementDataReader(AlternativeType.PhysicalAlternative, DomainElementType.GravityStructureElementManager,
																					fieldNames2, altID);
			// The structure type is taken without a unit, while the three dimensions are converted
			// to Units.LinearUnit.
			AddDictionary("GravityStructureType", reader2.GetValues("GravityStructureType") );
			AddDictionary("CircularStructureType_Diameter", reader2, Units.LinearUnit);
			AddDictionary("BoxStructureType_Width", reader2, Units.LinearUnit);
			AddDictionary("BoxStructureType_Length", reader2, Units.LinearUnit);

			// Headloss settings belong to a different alternative type, so they need their own
			// alternative id from the active scenario.
			int altID1 = GetAlternativeID(AlternativeType.HeadlossAlternative);
			string[] fieldNames1 = new string[]{"StandardType_StandardHeadlossCoefficient", "HeadlossMethod"};
			IAlternativeRecordDataReader reader1 
				= GetDomainElementDataReader(AlternativeType.HeadlossAlternative, DomainElementType.GravityStructureElementManager,
																					fieldNames1, altID1);
			AddDictionary("HeadlossMethod", reader1 );
			AddDictionary("StandardType_StandardHeadlossCoefficient", reader1);

			// Result fields are registered only when results exist. Without results, GetValue for
			// these names finds no dictionary.
			if( HasResults )
			{
				AddHydraulicGradeResultFields();
				AddHeadlossResultFields();
			}
		}




		/// <summary>
		/// Only these engines are checked for bounding hydraulic grade results; for any other
		/// engine the RENDATIA fields stay unregistered.
		/// </summary>
		private void AddHydraulicGradeResultFields()
		{
			// Checks the active engine's type name, not the CalcEngine string given to the
			// constructor.
			string nameCalcEnging = NumericalEngineTypeName;
			if (nameCalcEnging.Equals("CivilStormDynamicEngine") ||
					nameCalcEnging.Equals("GVFPressureEngine") ||
						nameCalcEnging.Equals("GVFEngine") ||
							 nameCalcEnging.Equals("SwmmEngine"))
			{
				IUnitizedField fieldRENDATIAIn
					= (IUnitizedField)DomainDataSet.FieldManager.ResultField(
										"BoundingHydraulicGradeResults_HydraulicGradeLineIn",
												"IxsalioProductEngine", "BoundingHydraulicGradeResults");
				IUnitizedField fieldRENDATIAOut
					= (IUnitizedField)DomainDataSet.FieldManager.ResultField(
											 "BoundingHydraulicGradeResults_HydraulicGradeLineOut",
												 "IxsalioProductEngine", "BoundingHydraulicGradeResults");
				// Both fields are set to the elevation unit before GetValues, so the grades export
				// in the same unit as the rim elevation.
				fieldRENDATIAIn.WorkingUnitIndex = Units.ElevationUnit;
				fieldRENDATIAOut.WorkingUnitIndex = Units.ElevationUnit;
				AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineIn", fieldRENDATIAIn.GetValues());
				AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineOut", fieldRENDATIAOut.GetValues());
			}
		}

		private void AddHeadlossResultFields()
		{
			string nameCalcEngine = NumericalEngineTypeName;
			// Headloss is registered only for the two GVF engines, a narrower set than the
			// hydraulic grade fields, and is converted with the elevation unit.
			if (nameCalcEngine.Equals("GVFPressureEngine") || nameCalcEngine.Equals("GVFEngine"))
			{
				IUnitizedField fieldHeadloss
					= (IUnitizedField)DomainDataSet.FieldManager.ResultField(
										 "BasicHeadlossResults_Headloss",
												"IxsalioProductEngine", "BasicHeadlossResults");
				fieldHeadloss.WorkingUnitIndex = Units.ElevationUnit;
				AddDictionary("BasicHeadlossResults_Headloss", fieldHeadloss.GetValues());
			}
		}
	}
}
