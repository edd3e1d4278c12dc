/*
 * Imports pipes from LinkMap, mapping each pipe's shape string to conduit geometry fields on the
 * current element. IsValid admits only links whose two end elements exist and have positive HMId
 * values. StatusFieldName supplies the design conduit status field name.
 */
using System;
using System.Collections;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
	public class SueInRoadsLinkImporter : InRoadsLinkImporter
	{
		protected override void SetData(InRoadsElement pElement)
		{
			base.SetData(pElement, true, false);

			InRoadsPipe pipe = pElement as InRoadsPipe;

			// A missing shape falls back to circular using Width as the diameter. It also adds an
			// Advanced notification so the assumption is reported.
			if (pipe.Shape == null)
			{
				Processor.SetValue("SegmentDiameter", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Circular);
				ImportProject.AddNotification(Syrofen.Support.Support.Domain.Storm_Sewer, CurrentId, 
					Syrofen.Support.User.NotificationLevel.Advanced, "ShapeTypeNotFound", "InRoads");
			}
			else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_CIRCLE))
			{
				Processor.SetValue("SegmentDiameter", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Circular);
			}
			else if (pipe.Shape.Equals(InRoadsClosedLink.SHAPE_ELLIPTICAL))
			{
				Processor.SetValue("SegmentDiameter", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Elliptical);
			}
			else if (pipe.Shape.Equals(InRoadsClosedLink.SHAPE_RECTANGULAR))
			{
				// Rectangular and box shapes both store Height as rise and Width as span.
				Processor.SetValue("SegmentRise", CurrentId, pipe.Height);
				Processor.SetValue("SegmentSpan", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Rectangular);
			}
			else if (pipe.Shape.Equals(InRoadsPipe.SHAPE_BOX))
			{
				Processor.SetValue("SegmentRise", CurrentId, pipe.Height);
				Processor.SetValue("SegmentSpan", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Rectangular);
			}
			else if (pipe.Shape.Equals(InRoadsClosedLink.SHAPE_PIPE_ARCH))
			{
				// A pipe-arch gets only a diameter, taken from Width. A shape string matching none
				// of these branches sets no geometry fields.
				Processor.SetValue("SegmentDiameter", CurrentId, pipe.Width);
				Processor.SetValue("SegmentShapeType", CurrentId, ConduitShape.Arch);
			}
		}
			
		protected override IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.LinkMap.GetEnumerator();
		}
		
		protected override bool IsValid(InRoadsElement element)
		{
			InRoadsLink link = element as InRoadsLink;

			if(link.UpstreamElement != null && link.DownstreamElement != null)
			{
				// Both ends need HMId > 0. For example, upstream 5 and downstream 0 gives false.
				if((link.UpstreamElement.HMId > 0) && (link.DownstreamElement.HMId > 0))
					return true;
				else
					return false;
			}
			else
				return false;
		}
		
		protected override string StatusFieldName
		{
			get
			{
				return "Design_DesignConduit";
			}
		}
	}
}
