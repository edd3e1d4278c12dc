/*
 * Two Load overloads take dataset, path, name, project, progress, units and window handle; the
 * second adds a DTM model string. Loaded, Path and HWnd expose load state, ProgressType tells
 * callers which progress style to show, and SetDataSourceClipper accepts a clipper.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
	/// <summary>
	/// This interface allows a consumer to load data from a data source.
	/// </summary>
	public interface IDemLoadable : IDemData
	{
		Boolean Load(object dataset, String path, String demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd);

		Boolean Load(object dataset, String path, String demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string demModelStr);

		String Path { get; }

		int HWnd { get; }

		Boolean Loaded { get; }

		ProgressTypeDuringLoad ProgressType { get; }

		void SetDataSourceClipper(IDataSourceClipper clipper);
	}
}
