/*
 * Builds a new hierarchy of alternatives of one type that mirrors an existing hierarchy, then
 * points scenarios at the mirrored alternatives. BuildAlternativesFromSourceAlternatives adds one
 * target alternative for each base source alternative and recurses through CreateChildren, so each
 * child is added under its mapped parent. It returns a source-to-target id map and lists every id
 * it created. ApplyAlternativesForAlternatives consumes such a map, so it is meant to run after
 * the build.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// Some schema updates require that additional alternatives are needed to support
	/// modifying the data to a newer structure.  These tools are provided to assist
	/// with the schema updates.
	/// </summary>
	public class SchemaUpdateHelper
	{
		public static void ApplyAlternativesForAlternatives(
			AlternativeType fromAltType,
			AlternativeType toAltType,
			IDictionary<int, int> localAltToAltMap,
			IScenarioManager scenarioManager)
		{
			ModelingElementCollection scenarios = scenarioManager.Elements();
			for (int i = 0; i < scenarios.Count; i++)
			{
				IScenario curScenario = (IScenario)scenarios[i];
				int sourceAltID = curScenario.AlternativeID((int)fromAltType);
				// The dictionary indexer throws KeyNotFoundException if a scenario uses a source
				// alternative that is absent from the map.
				int destAltID = localAltToAltMap[sourceAltID];
				curScenario.AlternativeID((int)toAltType, destAltID);
				// The target alternative copies the source's local or inherited state for this
				// scenario.
				if (curScenario.IsAlternativeLocal((int) fromAltType))
				{
					curScenario.MakeAlternativeLocal((int) toAltType);
				}
				else
				{
					curScenario.MakeAlternativeInherited((int) toAltType);
				}
			}
		}

		public static Dictionary<int, int> BuildAlternativesFromSourceAlternatives(
			IDomainDataSet dataSet,
			AlternativeType sourceAlternativeType,
			AlternativeType alternativeType,
			string altLabel,
			out IList<int> alternativesCreated)
		{
			alternativesCreated = new List<int>();

			Dictionary<int, int> altIDMap = new Dictionary<int, int>();

			IAlternativeManager sourceAltMan = dataSet.AlternativeManager((int)sourceAlternativeType);
			IAlternativeManager altMan = dataSet.AlternativeManager((int)alternativeType);

			ModelingElementCollection baseElements = sourceAltMan.BaseElements();
			for (int i = 0; i < baseElements.Count; i++)
			{
				IAlternative sourceAlt = (IAlternative)baseElements[i];
				int sourceAltID = sourceAlt.Id;
				// Base alternatives are added without a parent id, while CreateChildren passes the
				// new parent's id, so the target tree keeps the source shape.
				int targetAltId = altMan.Add();
				alternativesCreated.Add(targetAltId);
				IAlternative targetAlt = (IAlternative)altMan.Element(targetAltId);
				targetAlt.Label = string.Format("{0} from {1}", altLabel, sourceAlt.Label);

				// Dictionary.Add throws on a duplicate source id.
				altIDMap.Add(sourceAltID, targetAltId);

				CreateChildren(targetAltId, sourceAlt.Children(), altMan, altLabel,
				               altIDMap, alternativesCreated);
			}
			return altIDMap;
		}

		private static void CreateChildren(int parentID,
								    ModelingElementCollection sourceChildren,
			                        IAlternativeManager altManager, string altLabel,
									Dictionary<int, int> altIDMap,
									IList<int> alternativesCreated)
		{
			for (int i = 0; i < sourceChildren.Count; i++)
			{
				IAlternative sourceAlt = (IAlternative)sourceChildren[i];
				int sourceAltID = sourceAlt.Id;
				// If source id 1 maps to new id 10, its child with id 2 is added under 10, giving
				// say 11, so the map holds 1→10 and 2→11.
				int targetAltId = altManager.Add(parentID);
				alternativesCreated.Add(targetAltId);
				IAlternative targetAlt = (IAlternative)altManager.Element(targetAltId);
				targetAlt.Label = string.Format("{0} from {1}", altLabel, sourceAlt.Label);
				altIDMap.Add(sourceAltID, targetAltId);
				CreateChildren(targetAltId, sourceAlt.Children(),
				               altManager, altLabel, altIDMap, alternativesCreated);
			}
		}


	}
}
