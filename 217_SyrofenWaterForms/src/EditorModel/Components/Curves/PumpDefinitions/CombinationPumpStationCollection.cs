/*
 * Finds every selectable combination of pumps in one pump station and records whether the station
 * has any constant-power pump. GetPumpStatistics scans the standard pumps and the variable speed
 * pump batteries and keeps those whose pump station field equals the station id. It counts them
 * per pump definition id, except that constant-power definitions only raise the flag.
 * GetPumpCombinations turns those counts into numbered lists of CombinationPumpParameters, one
 * list per combination. HasConstantPowerPump is only set while the counts are gathered, so it
 * should be read after GetPumpCombinations has run.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
	using Syrofen.Support.Support;

	/// <summary>
	/// Calculates all the combinations for the pumps associated with a pumpstation
	/// </summary>
	public class CombinationPumpStationCollection
	{
		private readonly IDomainDataSet m_currentDomainDataSet;
		private readonly int m_pumpStationId;
		/// <summary>
		/// Only ever set to true, inside GetPumpStatistics; pumps with a constant-power definition
		/// are left out of the counts and only mark this flag.
		/// </summary>
		private bool m_hasConstantPowerPump;

		public CombinationPumpStationCollection(IDomainDataSet currentDomainDataSet, int pumpStationId)
		{
			m_currentDomainDataSet = currentDomainDataSet;
			m_pumpStationId = pumpStationId;
			
		}

		/// <summary>
		/// Each definition can appear at most once in a combination, with a count from 1 to its
		/// number of pumps. Keys run from 0 in creation order. For example, with A having 2 pumps
		/// and B having 1: 0=[A1], 1=[A2], 2=[B1], 3=[A1,B1], 4=[A2,B1]. That gives (2+1)*(1+1)-1 =
		/// 5 entries, because the empty choice is excluded.
		/// </summary>
		public IDictionary<int, IList<CombinationPumpParameters>> GetPumpCombinations()
		{
			IDictionary<int, int> pumpCounts = GetPumpStatistics();
			IDictionary<int, IList<CombinationPumpParameters>> pumpCombinations =
				new Dictionary<int, IList<CombinationPumpParameters>>();

			ISupportElementManager pumpDefinitionSupportElementManager =
				DomainDataSet.SupportElementManager((int) SupportElementType.IdahoPumpDefinitionElementManager);

			int currentCombinationIndex = 0;

			foreach (var combination in pumpCounts) {
				// The snapshot holds only the combinations built from earlier definitions. Without
				// it the inner loop would change the dictionary it is enumerating, and two counts
				// of the same definition could end up in one combination.
				var oldPumpCombinations = new Dictionary<int, IList<CombinationPumpParameters>>(pumpCombinations);
				int pumpDefinitionID = combination.Key;
				int maxPumps = combination.Value;

				for (int count = 1; count <= maxPumps; count++) {
					var combinationPumps = new List<CombinationPumpParameters>(1);
					var pumpParameters = new CombinationPumpParameters(
						pumpDefinitionSupportElementManager, pumpDefinitionID, count);
					combinationPumps.Add(pumpParameters);
					pumpCombinations.Add(currentCombinationIndex, combinationPumps);
					currentCombinationIndex++;

					foreach (var pumpCombination in oldPumpCombinations) {
						IList<CombinationPumpParameters> newCombination =
							new List<CombinationPumpParameters>(pumpCombination.Value);
						newCombination.Add(pumpParameters);
						pumpCombinations.Add(currentCombinationIndex, newCombination);
						currentCombinationIndex++;
					}
				}
			}
			return pumpCombinations;
		}

		public bool HasConstantPowerPump
		{
			get { return m_hasConstantPowerPump; }
		}

		/// <summary>
		/// Maps each pump definition id used in the station to the number of its pumps, leaving out
		/// constant-power definitions.
		/// </summary>
		private IDictionary<int, int> GetPumpStatistics()
		{
			var result = new Dictionary<int, int>();

			IField pumpStationID =
				DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", "Physical", "BasePump");

			ISupportElementManager pumpDefinitionManager =
				DomainDataSet.SupportElementManager((int) SupportElementType.IdahoPumpDefinitionElementManager);
			
			IField pumpDefinitionTypeField = pumpDefinitionManager.SupportElementField("PumpDefinitionType");
			// This array and definitionIDFields are parallel: entry i of the element types is read
			// with the definition field at entry i.
			int[] domainObjectTypes =
				new int[]
						{(int) DomainElementType.StandardPumpElementManager, (int) DomainElementType.VariableSpeedPumpBatteryElementManager};

			IField[] definitionIDFields = new[]
				{
					DomainDataSet.FieldManager.DomainElementField("Physical_PumpDefinitionID", "Physical", "StandardPump"),
					DomainDataSet.FieldManager.DomainElementField("Physical_VspbDefinition", "Physical", "VariableSpeedPumpBattery")
				};
			for (int i = 0; i < domainObjectTypes.Length; i++) 
			{
				HmIDCollection domainIDs =
					DomainDataSet.DomainElementManager(domainObjectTypes[i]).ElementIDs();
				IField currentDefinitionField = definitionIDFields[i];
				foreach (int domainID in domainIDs)
				{
					object currentID = pumpStationID.GetValue(domainID);
					// Elements with no pump station value, or with one from another station, are
					// skipped.
					if (currentID != null && (int) currentID == m_pumpStationId)
					{
						object currentPumpDefinition = currentDefinitionField.GetValue(domainID);
						if (currentPumpDefinition != null)
						{
							int currentPumpDefinitionID = (int)currentPumpDefinition;
							PumpDefinitionTypeEnum currentPumpDefinitionType =
								(PumpDefinitionTypeEnum) pumpDefinitionTypeField.GetValue(currentPumpDefinitionID);

							if (currentPumpDefinitionType == PumpDefinitionTypeEnum.ConstantPowerType)
							{
								m_hasConstantPowerPump = true;
							}
							else
							{
								if (!result.ContainsKey(currentPumpDefinitionID))
								{
									result.Add(currentPumpDefinitionID, 0);
								}
								result[currentPumpDefinitionID]++;
							}
						}
					}
				}
			}
			return result;
		}

		private IDomainDataSet DomainDataSet
		{
			get { return m_currentDomainDataSet; }
		}
	}
}
