/*
 * Fills one SWS pipe record per conduit for the base processor's hooks. InitializeTargetPipe
 * creates the record, the other hooks write labels, coordinates, levels, catchment and base flow
 * into it by field type, and GetCurrentPipe hands it back. The output goes into an SWS file
 * object. The upstream side also writes sump depth and structure type, which the downstream side
 * does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export.SWS
{
	public class FenleLixDataToFenleLixSWSFileProcessor : FenleLixDataToFenleLixFileProcessor
	{
		/// <summary>
		/// The record now being built. Each InitializeTargetPipe replaces it, so a pipe already
		/// passed on is not written again.
		/// </summary>
		private FenleLixPipe _CurrentPipe;

		public FenleLixDataToFenleLixSWSFileProcessor( IProgressIndicator progressIndicator, MDDataLoaderFactory factory, IBranchManager branchManager, Func<FenleLixConduit, string> pipeNumberGetter )
			: base( progressIndicator, factory, branchManager, pipeNumberGetter ) { }

		protected override void SetPipeData(string pipeNumber, double diameter, double length, double mannings, double darcy, double upstreamInvert, double downstreamInvert, int barrelCount, double inletCoeff)
		{
			// The label is the pipe number with "Pipe " in front, so number 12 gives "Pipe 12".
			_CurrentPipe.SetValue(FenleLixPipeFieldType.PipeLabel, "Pipe " + pipeNumber);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.Pipe_Number, pipeNumber);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.Diameter, diameter);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.Length, length);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.ManningsN, mannings);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.kRoughnes, darcy);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamInvertLevel, upstreamInvert);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamInvertLevel, downstreamInvert);
			// The barrel count is stored in the SectionType field.
			_CurrentPipe.SetValue(FenleLixPipeFieldType.SectionType, barrelCount);
		}

		protected override void SetUpstreamNodeData(FenleLixNode node)
		{
			_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamManholeNumber, node.Label);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamEasting, node.X);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamNorthing, node.Y);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamCoverLevel, node.CoverLevel);
			// Sump depth is taken from the node in millimetres.
			_CurrentPipe.SetValue(FenleLixPipeFieldType.ManholeSumpDepth, node.GetSumpDepthInMillimeters());

			// Shape and size are written only for manholes; other node types leave those fields
			// unset.
			if( node is FenleLixManhole )
			{
				FenleLixManhole manhole = node as FenleLixManhole;
				// The shape enum is written as its numeric value.
				_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamStructureType, (double)manhole.Shape);

				// A circular manhole stores only its diameter. Any other shape stores its length
				// in the diameter field plus its width, so a 1.2 by 0.9 chamber gives a diameter
				// of 1.2 and a width of 0.9.
				if(manhole.Shape == FenleLixStructureShapeType.Circular)
				{
					_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamManholeDiameter, manhole.Diameter);
				}
				else
				{
					_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamManholeDiameter, manhole.Length);
					_CurrentPipe.SetValue(FenleLixPipeFieldType.UpstreamManholeWidth, manhole.Width);
				}
			}
		}

		protected override void SetDownstreamNodeData(FenleLixNode node)
		{
			_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamManholeNumber, node.Label);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamEasting, node.X);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamNorthing, node.Y);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamCoverLevel, node.CoverLevel);

			if(node is FenleLixManhole)
			{
				FenleLixManhole manhole = node as FenleLixManhole;

				if(manhole.Shape == FenleLixStructureShapeType.Circular)
				{
					_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamManholeDiameter, manhole.Diameter);
				}
				else
				{
					_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamManholeDiameter, manhole.Length);
					_CurrentPipe.SetValue(FenleLixPipeFieldType.DownstreamManholeWidth, manhole.Width);
				}
			}
		}

		protected override void ApplyCatchmentDataToPipe(List<FenleLixCatchment> catchments)
		{
			// The factory's consolidator merges all the catchments passed in into one, and that
			// one's area and Tc go on the pipe. Tc fills both the time of concentration and the
			// time of entry.
			FenleLixCatchment consolidatedCatchment = Factory.CatchmentConsolidator.ConsolidateCatchments(catchments.ToArray());

			_CurrentPipe.SetValue(FenleLixPipeFieldType.Area, consolidatedCatchment.Area);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.TimeOfConcentration, consolidatedCatchment.Tc);
			_CurrentPipe.SetValue(FenleLixPipeFieldType.TimeOfEntry, consolidatedCatchment.Tc);
		}

		protected override void InitializeTargetPipe()
		{
			_CurrentPipe = new FenleLixPipe();
		}

		protected override IPipe GetCurrentPipe()
		{
			return _CurrentPipe;
		}

		protected override void ApplyBaseLoadToPipe(double baseFlow)
		{
			_CurrentPipe.SetValue(FenleLixPipeFieldType.BaseFlow, baseFlow);
		}

		protected override IFenleLixFile GetNewFenleLixFile()
		{
			return new FenleLixSWSFile();
		}
	}
}
