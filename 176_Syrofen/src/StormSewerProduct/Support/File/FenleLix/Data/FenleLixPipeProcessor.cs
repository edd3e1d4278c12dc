// Its caller is FenleLixFileImporter, which hands it the SWS file and its pipes and imports the
// manholes, outfalls, conduits and catchments it returns. It reads back what
// FenleLixDataToFenleLixSWSFileProcessor writes for each pipe.
using System.Collections.Generic;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	/// <summary>
	/// Builds the network of an SWS file: each pipe's upstream end is a manhole; a downstream end
	/// that is no pipe's upstream manhole is an outfall. A pipe with an area gets a catchment on its
	/// upstream manhole. Places and levels are in metres, sizes in millimetres.
	/// </summary>
	public class FenleLixPipeProcessor
	{
		private readonly FenleLixSWSFile _File;
		private FenleLixStandardCatalog _Catalog;

		public FenleLixPipeProcessor(FenleLixSWSFile file)
		{
			_File = file;
		}

		public FenleLixDomainData ProcessPipes(List<FenleLixPipe> pipes)
		{
			FenleLixDomainData data = new FenleLixDomainData();
			// All upstream manholes first, so a downstream end listed before its own pipe is still
			// found as a manhole.
			foreach (FenleLixPipe pipe in pipes)
				data.Manholes.AddElement(NewManhole(pipe));

			foreach (FenleLixPipe pipe in pipes)
			{
				FenleLixNode start = data.Manholes.GetNode(pipe.StartNode, Value(pipe, FenleLixPipeFieldType.UpstreamEasting), Value(pipe, FenleLixPipeFieldType.UpstreamNorthing));
				FenleLixNode stop = GetStopNode(data, pipe);
				FenleLixConduit conduit = NewConduit(pipe);
				conduit.StartNode = start;
				conduit.StopNode = stop;
				start.ApplyLink(conduit, false);
				stop.ApplyLink(conduit, true);
				start.InjectedInflow += Value(pipe, FenleLixPipeFieldType.BaseFlow);
				data.Conduits.AddElement(conduit);

				if (pipe.HasCatchment())
				{
					// The file's area is the contributing area (the export weights it by the
					// runoff coefficient), so it comes back with a coefficient of 1.
					FenleLixCatchment catchment = new FenleLixCatchment();
					catchment.Label = "CM-" + pipe.Label;
					catchment.Area = Value(pipe, FenleLixPipeFieldType.Area);
					catchment.Tc = Value(pipe, FenleLixPipeFieldType.TimeOfEntry);
					catchment.Cv = 1.0;
					catchment.OutflowNode = start;
					start.Catchments.Add(catchment);
					data.Catchments.AddElement(catchment);
				}
			}
			return data;
		}

		private FenleLixNode GetStopNode(FenleLixDomainData data, FenleLixPipe pipe)
		{
			double x = Value(pipe, FenleLixPipeFieldType.DownstreamEasting);
			double y = Value(pipe, FenleLixPipeFieldType.DownstreamNorthing);
			if (data.Manholes.ContainsNode(pipe.StopNode, x, y))
				return data.Manholes.GetNode(pipe.StopNode, x, y);
			if (!data.Outfalls.ContainsNode(pipe.StopNode, x, y))
			{
				FenleLixOutfall outfall = new FenleLixOutfall();
				outfall.Label = pipe.StopNode;
				outfall.X = x;
				outfall.Y = y;
				outfall.CoverLevel = Value(pipe, FenleLixPipeFieldType.DownstreamCoverLevel);
				data.Outfalls.AddElement(outfall);
			}
			return data.Outfalls.GetNode(pipe.StopNode, x, y);
		}

		private FenleLixManhole NewManhole(FenleLixPipe pipe)
		{
			FenleLixManhole manhole = new FenleLixManhole();
			manhole.Label = pipe.StartNode;
			manhole.X = Value(pipe, FenleLixPipeFieldType.UpstreamEasting);
			manhole.Y = Value(pipe, FenleLixPipeFieldType.UpstreamNorthing);
			manhole.CoverLevel = Value(pipe, FenleLixPipeFieldType.UpstreamCoverLevel);
			manhole.SumpDepth = Value(pipe, FenleLixPipeFieldType.ManholeSumpDepth);
			manhole.Shape = (FenleLixStructureShapeType)(int)pipe.GetValueForField(FenleLixPipeFieldType.UpstreamStructureType);
			// As the export writes it: a circular manhole's diameter, or a box's length and width.
			manhole.Diameter = manhole.Length = Value(pipe, FenleLixPipeFieldType.UpstreamManholeDiameter);
			manhole.Width = Value(pipe, FenleLixPipeFieldType.UpstreamManholeWidth);
			return manhole;
		}

		private FenleLixConduit NewConduit(FenleLixPipe pipe)
		{
			FenleLixConduit conduit = new FenleLixConduit();
			conduit.Label = pipe.Label;
			conduit.SectionType = pipe.GetSectionType();
			conduit.Diameter = Value(pipe, FenleLixPipeFieldType.Diameter);
			conduit.Length = Value(pipe, FenleLixPipeFieldType.Length);
			conduit.ManningsRoughness = Value(pipe, FenleLixPipeFieldType.ManningsN);
			conduit.DarcyE = Value(pipe, FenleLixPipeFieldType.kRoughnes);
			conduit.UpstreamInvert = Value(pipe, FenleLixPipeFieldType.UpstreamInvertLevel);
			conduit.DownstramInvert = Value(pipe, FenleLixPipeFieldType.DownstreamInvertLevel);
			conduit.BarrelCount = 1;

			// The diameter names the section: a standard catalogue section, or (negative) a
			// section of the SEC file beside the SWS file.
			if (conduit.SectionType == FenleLixConduitSectionType.DefaultSection)
			{
				if (_Catalog == null)
					_Catalog = new FenleLixStandardCatalog();
				conduit.PreDefinedSection = _Catalog[pipe.GetSectionID().Value];
			}
			else if (conduit.SectionType == FenleLixConduitSectionType.UserDefinedSection && _File.HasReferencedSECFile)
			{
				conduit.IrregularSection = new FenleLixUserDefinedSection(_File.SECFile.GetConduitDefinitionForID(pipe.GetSectionID().Value));
			}
			return conduit;
		}

		private static double Value(FenleLixPipe pipe, FenleLixPipeFieldType field)
		{
			return (double)pipe.GetValueForField(field);
		}
	}
}
