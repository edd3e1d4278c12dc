/*
 * Writes imported pipe data into the base link element fields, through the same three SetData
 * overloads as the node importer. For each pipe it writes label, library item, notes, size, a
 * mapped shape type and inverts. When both end nodes are set, it also writes the start and stop
 * node ids and two forms of geometry. The geometry is the pipe's own points in reverse order, an
 * arc built from the horizontal radius, or a straight segment between end points. The 3D form
 * carries the upstream invert on its first point and the downstream invert on its last. It is
 * converted to bytes by RealGeometryHelper.WritePoints as a line string.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;
using Syrofen.MX;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.MX.Importers;
using Syrofen.MX.SUE;
using Bentley.MXDrainage.Interop.MXDrainage;
using dbio = Syrofen.Domain.DaoInterop;

namespace Syrofen.MX.Importers {
	public class SUEMXPipeImporter : Syrofen.MX.SUE.SUEMXPipeProcessor {
		public SUEMXPipeImporter(Syrofen.MX.Import.MXProjectImporter proj) : base(proj) {
		}
		public override int DomainElementRefType() {
			return (int)DomainElementType.BaseLinkElementManager;
		}
		#region fill fields with proj data
		public void SetData() {
			if (!Initialized)
				this.InitializeFields(false);
			IDictionaryEnumerator pipeEnum = this.ProjectData.LinkMap.GetEnumerator();
			if (pipeEnum == null) return;
			for (; pipeEnum.MoveNext(); ) {
				Syrofen.MX.Data.MXNetworkPipe pipe = pipeEnum.Value as Syrofen.MX.Data.MXNetworkPipe;
				this.SetData(pipe);
			}
		}
		public void SetData(Syrofen.MX.Data.MXNetwork network) {
			if (network == null) return;
			if (!Initialized)
				this.InitializeFields(false);
			for (int i = 0; i < network.Links.Count; i++) {
				if (network.Links[i] as string != null) {
					Syrofen.MX.Data.MXNetworkPipe pipe = (this.ProjectData as Syrofen.MX.Import.MXProjectImporter).Pipe((string)network.Links[i]);
					this.SetData(pipe);
				}
			}
		}

		public void SetData(Syrofen.MX.Data.MXNetworkPipe pPipe) {
			if (!Initialized)
				this.InitializeFields(false);
			if (pPipe != null) {
				int mapID = pPipe.HMId;
				string pipeLabel;
				// With more than one network, the network name is appended to the label, for
				// example "P1 [North]".
				if (this.ProjectData.NetworkMap.Count > 1) {
					pipeLabel = pPipe.Label + " [" + pPipe.NetworkName + "]";
				}
				else {
					pipeLabel = pPipe.Label;
				}
				SetValue(this.LabelField, mapID, pipeLabel);
				SetValue(this.FeatureDefinitionField, mapID, pPipe.LibraryItem);

				SetValue(this.NotesField, mapID, TextManager.Current["MXImportedLink"]);
				// Diameter, rise and span are all written regardless of shape.
				SetValue(this.DiameterField, mapID, pPipe.Diameter);
				SetValue(this.RiseField, mapID, pPipe.Rise);
				SetValue(this.SpanField, mapID, pPipe.Span);
				// Shape codes outside these five cases leave the shape field unset.
				switch (pPipe.ShapeType) {
					case (int)XPCondType.eXPCT_Circular:
						SetValue(this.ShapeType, mapID, ConduitShapeType.CircularPipeType);
						break;
					case (int)XPCondType.eXPCT_Elliptical:
						SetValue(this.ShapeType, mapID, ConduitShapeType.EllipticalPipeType);
						break;
					case (int)XPCondType.eXPCT_BoxCulvert:
						SetValue(this.ShapeType, mapID, ConduitShapeType.BoxPipeType);
						break;
					case (int)XPCondType.eXPCT_Arch:
						SetValue(this.ShapeType, mapID, ConduitShapeType.Arch);
						break;
					case (int)XPCondType.eXPCT_Riser:
						SetValue(this.ShapeType, mapID, ConduitShapeType.Riser);
						break;
				}

				SetValue(this.DownstreamInvertField, mapID, pPipe.DownstreamInvert);
				SetValue(this.UpstreamInvertField, mapID, pPipe.UpstreamInvert);

				byte[] geoBytes;
				GeometryPoint[] geometryPoints = null;
				// Without both end nodes, neither node ids nor any geometry are written.
				if (pPipe.UpstreamNode!=null && pPipe.DownstreamNode!=null) {
					GeometryPoint3D[] props3D;
					int j = 0;
					// An id of 0 means the node has no domain element, so that link end is left
					// unset.
					if (pPipe.UpstreamNode.HMId!=0)
						SetValue(this.StartNodeField, mapID, pPipe.UpstreamNode.HMId);
					if (pPipe.DownstreamNode.HMId!=0)
						SetValue(this.StopNodeField, mapID, pPipe.DownstreamNode.HMId);		
							
					// Real points are reversed: A, B, C is stored as C, B, A. The code then treats
					// the first stored point as upstream when it sets inverts below.
					if (pPipe.HasGeometry && pPipe.HasRealGeometry)
					{
						int i = 0;
						props3D = new GeometryPoint3D[pPipe.Points.Length];
						// X and Y come from the reversed points and Z starts at 0. The end Z
						// values are overwritten after this branch.
						for (j = pPipe.Points.Length - 1; j >= 0; j--) {
							props3D[i].X = pPipe.Points[j].X;
							props3D[i].Y = pPipe.Points[j].y;
							props3D[i].Z = 0;
							i = i + 1;
						}
						i = 0;
						geometryPoints = new GeometryPoint[pPipe.Points.Length];
						for (j = pPipe.Points.Length - 1; j >= 0; j--) {
							geometryPoints[i] = pPipe.Points[j];
							i = i + 1;
						}
					}
					else {
						geometryPoints = new GeometryPoint[2];
						// A non-zero radius in either direction makes GetArcGeometry build an arc
						// between the two end points, replacing the two-element array.
						if (Math.Abs(pPipe.HorzRadius) > 0) {
							GeometryPoint[] doc;

							doc = new GeometryPoint[2];
							// IsSUDA selects the pipe's own end points instead of its nodes'
							// points, in both the arc and the straight case.
							if (this.ProjectData.IsSUDA) {
								doc[0] = pPipe.UpstreamPoint;
								doc[1] = pPipe.DownstreamPoint;
							}
							else {
								doc[0] = pPipe.UpstreamNode.Point;
								doc[1] = pPipe.DownstreamNode.Point;
							}
							geometryPoints = GetArcGeometry(pPipe.HorzRadius, doc);
						}
						else if (this.ProjectData.IsSUDA) {
							geometryPoints[0] = pPipe.UpstreamPoint;
							geometryPoints[1] = pPipe.DownstreamPoint;
						}
						else {
							geometryPoints[0] = pPipe.UpstreamNode.Point;
							geometryPoints[1] = pPipe.DownstreamNode.Point;
						}
						// The 3D array matches the 2D points one to one, whatever length
						// GetArcGeometry returned.
						props3D = new GeometryPoint3D[geometryPoints.Length];
						for (j = 0; j < geometryPoints.Length; j++) {
							props3D[j].X = geometryPoints[j].X;
							props3D[j].Y = geometryPoints[j].Y;
							props3D[j].Z = 0;
						}
					}
					// Only the two ends carry elevations; interior points keep Z of 0. For three
					// points with inverts 100 and 98, Z becomes 100, 0, 98.
					props3D[0].z = pPipe.UpstreamInvert;
					props3D[props3D.Length - 1].z = pPipe.DownstreamInvert;
					// The helper receives Unit.Feet and Unit.Meters as its two unit arguments.
					geoBytes = RealGeometryHelper.WritePoints(props3D,
						wkbGeometryType.wkbLineString,
						Unit.Feet,
						Unit.Meters);
					// Both forms are stored: the bytes under GeometryField and the 2D point array
					// under LinkGeometryField.
					SetValue(this.GeometryField, mapID, geoBytes);
					SetValue(this.LinkGeometryField, mapID, geometryPoints);
				}				
			}

		}
		#endregion fill fields
	}
}
