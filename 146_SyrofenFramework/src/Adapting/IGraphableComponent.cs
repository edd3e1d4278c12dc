/*
 * Component that lists graph types and builds graph models by index, each either plain or for a
 * given id. It provides a default selection and settings for overriding the element id and for
 * using the scenario id when checking for results.
 */
using System;
using System.Collections;


namespace Syrofen.Framework.Adapting
{
	public interface IGraphableComponent : IDisposable
	{
		IList GetGraphTypeList();
		IList GetGraphTypeList(int id);
		IGraphModel GraphModelFor(int index);
		IGraphModel GraphModelFor(int id, int index);
		int DefaultSelection();
		int DefaultSelection(int id);
		bool OverrideID {get;set;}
		int OverrideElementID {get;set;}
		bool UseScenarioIdForHasResults { get; set; }
	}
}
