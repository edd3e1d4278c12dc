/*
 * Builds an MDX file from exported network data by filling the hooks of the base file processor.
 * For each pipe, InitializeTargetPipe creates a fresh Pipe. The pipe, node, catchment and
 * base-flow setters then write into it through _CurrentPipe, so they must follow that call and
 * work on one pipe at a time. SetUpstreamNodeData also records the pipe under its upstream node
 * label. ApplyPipesToFile uses that map to give each pipe the index of the pipe it drains into,
 * then hands over to the base class.
 */
using System;

using System.Collections.Generic;
using System.Linq;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Export.MDX
{
	using Syrofen.Domain;
	using Syrofen.FenleLix.Maps;
	using Syrofen.FenleLix.Maps.Bentley2ToMDX;
	using Syrofen.FenleLix.Maps.BentleyToMDX;
	using Syrofen.Support.User;
	using Syrofen.FenleLix.Domain;
	using Syrofen.FenleLix.Domain.Bentley2;
	using Syrofen.FenleLix.Domain.MDX;
	using Syrofen.Support.Units;
	using XmlElement = Syrofen.FenleLix.Domain.Xml.Element;

	public class FenleLixDataToFenleLixMDXFileProcessor : FenleLixDataToFenleLixFileProcessor
	{

		#region Members

		Pipe _CurrentPipe;

		/// <summary>
		/// Maps an upstream node label to the pipe leaving it; a second pipe with the same upstream
		/// label makes Dictionary.Add in SetUpstreamNodeData throw.
		/// </summary>
		Dictionary<string, Pipe> _UpstreamNodeToPipe = new Dictionary<string, Pipe>();
		int _PipeIndex = -1;

		#endregion

		#region Constructors

		public FenleLixDataToFenleLixMDXFileProcessor(IProgressIndicator progressIndicator,
			MDDataLoaderFactory factory, IBranchManager branchManager, Func<FenleLixConduit, string> pipeNumberGetter)
			: base(progressIndicator, factory, branchManager, pipeNumberGetter)
		{
		}

		#endregion

		#region Methods
		protected override void ApplyCatchmentDataToPipe(List<FenleLixCatchment> catchments)
		{
			// All is true for an empty list, so an empty list writes nothing. Each catchment
			// becomes its own Area only when every catchment is scaled; all-user-defined and mixed
			// lists are consolidated into one composite.
			if (catchments.All(cat => cat.IsScaledArea))
			{
				for(int i = 0; i < catchments.Count; i++)
				{
					ApplyScaledCatchment(i, catchments[i]);
				}
				return;
			}

			else if (catchments.All(cat => cat.IsScaledArea == false))
			{
				ApplyAllUserDefinedArea(catchments);
				return;
			}
			ApplyAllUserDefinedArea(catchments);
		}

		private void ApplyAllUserDefinedArea(List<FenleLixCatchment> catchments)
		{
			var compositeCatchment = Factory.CatchmentConsolidator.ConsolidateCatchments(catchments.ToArray());
			_CurrentPipe["Area"] = compositeCatchment.Area;
			_CurrentPipe["TimeOfEntry"] = compositeCatchment.Tc;
			_CurrentPipe["IF"] = compositeCatchment.Cv;
			_CurrentPipe.GetChild("UserSpecified")["Area"] = true;
		}

		private void ApplyScaledCatchment(int index, FenleLixCatchment cat)
		{
			var area = CreateNewArea();
			area.SetElementValue("Index", index);
			int i = 0;
			// Each scaled catchment overwrites IF and TimeOfEntry, so the last one in the list
			// sets them.
			_CurrentPipe["IF"] = cat.Cv;
			_CurrentPipe["TimeOfEntry"] = cat.Tc;
			var coords = area.GetChild("Coordinates") as GISCoordinate2Ds;
			foreach (var point in cat.Geometry)
			{
				XmlElement coord = coords.ApplyNewElement();
				coord.SetElementValue("Index", i++);
				coord.SetElementValue("Easting", point.X);
				coord.SetElementValue("Northing", point.Y);
			}
		}

		private Area CreateNewArea()
		{
			return ((Areas)_CurrentPipe.GetChild("Areas")).ApplyNewElement() as Area;
		}

		protected override void ApplyPipesToFile(IEnumerable<IPipe> pipes)
		{
			IPipe[] arpipeList = pipes.ToArray();

			// Indexes are reset to positions 0, 1, 2... first, so the DSPipeIndex lookups below
			// read the mapped pipes' renumbered positions.
			for (int i = 0; i < arpipeList.Length; i++)
			{
				arpipeList[i].SetValue(
				"Index", i);
			}

			foreach (var pipe in arpipeList)
			{
				// A pipe whose stop node is another pipe's upstream node drains into that pipe;
				// pipes ending anywhere else get no DSPipeIndex.
				if (_UpstreamNodeToPipe.ContainsKey(pipe.StopNode))
				{
					pipe.SetValue(
						"DSPipeIndex",
						_UpstreamNodeToPipe[pipe.StopNode].GetValue("Index"));
				}
			}
			base.ApplyPipesToFile(pipes);
		}

		protected override void InitializeTargetPipe()
		{
			_CurrentPipe = new Pipe();
		}

		protected override void SetDownstreamNodeData(FenleLixNode node)
		{
			// A node of type Pond is cast to FenleLixPond, so a non-pond object here gives a
			// null and fails inside PopulateAsPond.
			var mh = _CurrentPipe.GetChild("DSManhole") as MDXNode;
			if (Factory.DataManager.GetDomainElementTypeForID(node.ID) == DomainElementType.PondElementManager)
			{
				PopulateAsPond(node as FenleLixPond, mh);
			}
			else
			{
				// Downstream nodes get only name, cover level and coordinates; connection, size
				// and headloss are written for upstream nodes only.
				PopulateCommonNodeData(node, mh);
			}
		}

		private void PopulateAsPond(FenleLixPond pond, MDXNode targetNode)
		{
			PondToMDXNodeMapper mapper = new PondToMDXNodeMapper(Factory.ValidationManager as FenleLixExportValidationManager);
			mapper.Populate(pond.SourceData, targetNode);
		}

		protected override void SetUpstreamNodeData(FenleLixNode node)
		{
			var mh = _CurrentPipe.GetChild("USManhole") as MDXNode;
			if (Factory.DataManager.GetDomainElementTypeForID(node.ID) == DomainElementType.PondElementManager)
			{
				PopulateAsPond(node as FenleLixPond, mh);
			}
			else
			{
				PopulateCommonNodeData(node, mh);
				PopulateManholeData(node as FenleLixManhole, mh);
			}

			// This is the height of the pipe's upstream invert above the node invert, converted
			// from metres to whole millimetres: invert 10.25 on a node at 10.0 gives 250.
			var localHeight = _CurrentPipe.UpstreamInvert - node.Invert;
			_CurrentPipe.SetValue("ConnectionHeight", (int)Unit.Millimeters.ConvertFrom(localHeight, Unit.Meters));
			_UpstreamNodeToPipe.Add(node.Label, _CurrentPipe);
		}

		private void PopulateCommonNodeData(FenleLixNode node, MDXNode mh)
		{
			mh.SetElementValue("Name", node.Label);
			mh.SetElementValue("CoverLevel", node.CoverLevel);
			mh.SetElementValue("Northing", node.Y);
			mh.SetElementValue("Easting", node.X);
		}

		private void PopulateManholeData(FenleLixManhole source, MDXNode target)
		{
			if (source.IsBolted)
				target.SetElementValue("Connection", 1);
			else
				target.SetElementValue("Connection", 0);

			switch(source.Shape)
			{
				case FenleLixStructureShapeType.Circular:
					// Diameter and dimensions are truncated to whole units by the int casts;
					// shapes other than Circular and Box write no size.
					target.SetElementValue("Diameter", (int)source.Diameter);
					break;

				case FenleLixStructureShapeType.Box:
					// Box structures write their length into the Diameter field alongside Width.
					target.SetElementValue("Diameter", (int)source.Length);
					target.SetElementValue("Width", (int)source.Width);
					break;
			}

			target.SetElementValue("Headloss", source.Headloss);
		}

		private int GetPipeIndex()
		{
			// The counter starts at -1, so the first pipe gets 0; ApplyPipesToFile later replaces
			// these values with array positions.
			return ++_PipeIndex;
		}

		protected override void SetPipeData(string pipeNumber, double diameter, double length, double mannings, double darcy, double upstreamInvert, double downstreamInvert, int barrelCount, double inletCoeff)
		{
			_CurrentPipe.SetValue("Index", GetPipeIndex());
			// double.Parse throws FormatException when the pipe number is not numeric.
			_CurrentPipe.SetValue("PipeNumber", double.Parse(pipeNumber));
			// Math.Round defaults to round-half-to-even, so 300.5 becomes 300 and 301.5 becomes
			// 302.
			_CurrentPipe.SetValue("Diameter", (int)Math.Round(diameter));
			_CurrentPipe.SetValue("Length", length);
			_CurrentPipe.SetValue("ManningsN", mannings);
			_CurrentPipe.SetValue("Roughness", darcy);
			_CurrentPipe.SetValue("USIL", upstreamInvert);
			// Fall is the invert drop along the pipe: 12.0 upstream and 11.5 downstream give 0.5.
			_CurrentPipe.SetValue("Fall", upstreamInvert - downstreamInvert);
			_CurrentPipe.SetValue("InletCoefficient", inletCoeff);
			_CurrentPipe.SetValue("SectionType", barrelCount);
		}

		protected override void ApplyBaseLoadToPipe(double baseFlow)
		{
			_CurrentPipe.SetValue("BaseFlow", baseFlow);
		}

		protected override IPipe GetCurrentPipe()
		{
			return _CurrentPipe;
		}

		#endregion

		protected override IFenleLixFile GetNewFenleLixFile()
		{
			// Supplies the empty MDX file that the base processor fills.
			return new MDXFile();
		}
	}
}
