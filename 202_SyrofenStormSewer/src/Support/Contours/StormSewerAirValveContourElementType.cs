/*
 * Contours air valves as pressure nodes, with one exception. A request for the outfall hydraulic
 * grade line field is redirected to the pressure system node calculated hydraulic grade result,
 * resolved for the active numerical engine. Every other field, and the redirected one once it has
 * been substituted, goes to the inherited implementation.
 */
#region Using directives

using System.Collections;

using Syrofen.SurfaceModeling;
using Syrofen.Support.Support;
using Syrofen.Domain;

#endregion
#pragma warning disable 1591
namespace Syrofen.StormSewer.Support.Contours
{
	public class StormSewerAirValveContourElementType : StormSewerPressureNodeContourElementType
	{
		#region Constructors
		public StormSewerAirValveContourElementType(int elementTypeId,  IDomainDataSet domainDataSet)
			: base(elementTypeId, domainDataSet)
		{
		}
		#endregion

		#region Overrides
		/// <summary>
		/// When the field is redirected, the caller's fieldValues are ignored and values are
		/// fetched again for the scenario. This keeps the points in step with the substituted field
		/// rather than the requested one.
		/// </summary>
		public override void GetTinPoints(IDomainField domainField, int scenarioId,
													  IHmIDToDoubleDictionary fieldValues,
													  IHmIDToObjectDictionary selectionSetElementIds,
													  ref IList tinPoints)
		{
			if(domainField.Name == "GVFOutfallResults_HydraulicGradeLine")
			{
				IDomainField pressureSystemNodeResultDomainField = (IDomainField)DomainDataSet.FieldManager.ResultField("PressureSystemNodeResults_CalculatedHydraulicGrade",
																																GetActiveNumericalEngineTypeName (scenarioId),
																																"PressureSystemNodeResults");
				IHmIDToDoubleDictionary PressureSystemNodeResultValues = GetResultFieldValuesForScenario(pressureSystemNodeResultDomainField, scenarioId);
				base.GetTinPoints(pressureSystemNodeResultDomainField, scenarioId, PressureSystemNodeResultValues, selectionSetElementIds, ref tinPoints);
			}
			else
			{
				base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
			}
		}

		/// <summary>
		/// The substitute field is resolved through the active scenario, because no scenario id is
		/// passed here. The range can therefore refer to a different scenario than a GetTinPoints
		/// call made for another id.
		/// </summary>
		public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
		{
			if(domainField.Name == "GVFOutfallResults_HydraulicGradeLine")
			{
				IDomainField pressureSystemNodeResultDomainField = (IDomainField)DomainDataSet.FieldManager.ResultField("PressureSystemNodeResults_CalculatedHydraulicGrade",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"PressureSystemNodeResults");
				return base.GetMinAndMax(pressureSystemNodeResultDomainField, out min, out max, estimate);

			}
			else
			{
				return base.GetMinAndMax(domainField, out min, out max, estimate);
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
