/*
 * Storm sewer drawing file that passes its constructor arguments to the base class and overrides
 * two hooks: fixing the extension of a save path and creating the storage element for each
 * drawing.
 */
using System;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support;

namespace Syrofen.StormSewerProduct.Application
{
	public class StormSewerProductDrawingFile : Syrofen.Drawing.Domain.DrawingFile
	{
		///// <summary>
		///// Constructor provided.
		///// </summary>
		public StormSewerProductDrawingFile(ProjectFileProperties apfp
			, IGlobalUserOptions globalUserOptions
			, ILicensedFeatureSet licensedFeatureSet)
			: base(apfp, globalUserOptions, licensedFeatureSet)
		{
		}

		///// <summary>
		///// Ensures that the full path has the proper extension.
		///// </summary>
		protected override string FixExtension(string astringPath)
		{
			// The extension is compared without regard to letter case. A match returns the path
			// unchanged; any other ending, including a different extension, gets Extension
			// appended after it instead of replacing it.
			if (Path.GetExtension(astringPath).ToLowerInvariant() == Extension.ToLowerInvariant())
			{
				return astringPath;
			}

			return astringPath + Extension;
		}

		///// <summary>
		///// Creates new DrawingStorageElement.
		///// </summary>
		protected override  Syrofen.Drawing.Domain.DrawingStorageElement NewDrawingStorageElement(int id, Syrofen.Drawing.Drawing drawing)
		{
			// Each drawing gets the storm-sewer storage element, built with its id.
			return new Support.Drawing.StormSewerProductDrawingStorageElement(id, drawing);
		}
	}
}
