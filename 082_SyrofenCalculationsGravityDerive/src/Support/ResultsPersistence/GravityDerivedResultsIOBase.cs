/*
 * Holds the scenario ID and file path shared by its subclasses, such as the tap results writer.
 * The data set constructor derives the path from the manager's static tap file name. The file name
 * constructor uses the given path and leaves the scenario ID at NOT_SET, that is -1.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.GravityDerived.Support.ResultsPersistence
{
	public abstract class GravityDerivedResultsIOBase
	{
		#region Class Members
		public const Int32 NOT_SET = -1;

		private Int32 _ScenarioID = NOT_SET;
		private string _CurrentFilePath;

	#endregion // Class Members

	#region Construction

		public GravityDerivedResultsIOBase(IDomainDataSet dataSet, int scenarioID)
	{
		_ScenarioID = scenarioID;
		// The path is always the tap results name, whatever the subclass writes.
		_CurrentFilePath = GravityDerivedResultFileManager.GetTapResultFileName(dataSet, scenarioID);
		}

		public GravityDerivedResultsIOBase(string fileName)
		{
			// No scenario is known here, so ScenarioID keeps reporting NOT_SET.
			_CurrentFilePath = fileName;
		}

		#endregion // Construction

		#region Properties

		public int ScenarioID { get { return _ScenarioID; } }
		public string CurrentFilePath { get { return _CurrentFilePath; } }

		#endregion

	}
}
