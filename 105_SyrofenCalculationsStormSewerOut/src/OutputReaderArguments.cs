/*
 * Holds an element ID, a scenario ID and a field type name, all set once by the constructor and
 * exposed through read-only properties; nothing here checks or uses them.
 */
namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	/// Summary description for OutputReaderArguments.
	/// </summary>
	public class OutputReaderArguments
	{
		#region Construction

		public OutputReaderArguments(int id, int scenarioId, string fieldTypeName)
		{
			m_intID = id;
			m_intScenarioID = scenarioId;
			m_stringFieldTypeName = fieldTypeName;
		}

		#endregion

		#region Properties

		public int ID
		{
			get
			{
				return m_intID;
			}
		}

		public int ScenarioID
		{
			get
			{
				return m_intScenarioID;
			}
		}

		public string FieldTypeName
		{
			get
			{
				return m_stringFieldTypeName;
			}
		}
		#endregion

		#region Properties

		private int m_intID;
		private int m_intScenarioID;
		private string m_stringFieldTypeName;
		#endregion
	}
}
