/*
 * Graphable component that also builds results tables, either by index or by id, index, scenario
 * and extra arguments.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public interface IGraphableComponentWithTable : IGraphableComponent, IDisposable
	{
		ITableEditorModel ResultsTableFor(int index);
		ITableEditorModel ResultsTableFor(int id, int index, int scenarioID, params object[] args);
	}
}
