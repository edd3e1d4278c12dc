/*
 * DEM data loaded from a feature class, optionally converted to a file whose path
 * ConvertedFilePathAndName holds.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemLoadableByConvertedFile : IDemData
	{
		String ConvertedFilePathAndName { get; set;}
		Boolean LoadFromConvertedFile(object featureClass, Boolean needsConvertedToFile, 
																	String featureClassFullPath, String featureClassName);
	}
}
