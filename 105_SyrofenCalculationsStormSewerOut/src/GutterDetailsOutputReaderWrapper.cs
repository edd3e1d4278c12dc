/*
 * Keeps one GutterDetailsOutputReader per scenario ID, created on first request, and forwards
 * open, close and query calls to the reader for the scenario given at construction.
 * GetOutputReaderFor lets callers reach readers for other scenarios through the same map.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.OutputReader
{

	/// <summary>
	/// Summary description for GutterDetailsOutputReaderWrapper.
	/// </summary>
	public class GutterDetailsOutputReaderWrapper
	{
		#region Members

		int m_ScenarioID;
		/// <summary>
		/// Keyed by scenario ID; GetOutputReaderFor adds entries and nothing here removes them.
		/// </summary>
		protected Dictionary<int, GutterDetailsOutputReader> m_ScenarioIDToOutputReader = new Dictionary<int, GutterDetailsOutputReader>();
		#endregion

		#region Construction

		public GutterDetailsOutputReaderWrapper(int scenarioID, IDomainDataSet domainDataSet)
		{
			m_ScenarioID = scenarioID;
		}

		public void Open(string fileName)
		{
			GetOutputReaderFor(ScenarioID).Open(fileName);
		}

		public void Close()
		{
			GetOutputReaderFor(ScenarioID).Close();
		}

		/// <summary>
		/// Behaves like Close: the reader stays in the map and can be opened again.
		/// </summary>
		public void Dispose()
		{
			GetOutputReaderFor(ScenarioID).Close();
		}

		public bool IsOpen()
		{
			return GetOutputReaderFor(ScenarioID).IsOpen();

		}

		public bool IsResultValid
		{
			get
			{
				return GetOutputReaderFor(ScenarioID).IsResultValid;
			}

		}

		public GutterDetailsOutputReader GetOutputReaderFor(int scenarioID)
		{
			if (m_ScenarioIDToOutputReader.ContainsKey(scenarioID) == false)
			{
				m_ScenarioIDToOutputReader[scenarioID] = new GutterDetailsOutputReader();
			}
			return m_ScenarioIDToOutputReader[scenarioID];
		}

		public bool IsGutterLinkValid(int gutterLinkDomainElementID)
		{
			return GetOutputReaderFor(ScenarioID).IsGutterLinkValid(gutterLinkDomainElementID);
		}

		public int ScenarioID
		{
			get
			{
				return m_ScenarioID;
			}
		}

		#endregion // Public Interface
	}
}
