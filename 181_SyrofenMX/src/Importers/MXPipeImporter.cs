/*
 * Writes MX drainage links into the domain data set's conduit fields, one link at a time, keyed by
 * the link's HMId. SetData walks either every link in the project or one network's regular and
 * lateral links. For each pipe it writes the shared fields, then branches on element type into
 * lateral, channel or conduit data, and finally writes the start and stop nodes and the geometry.
 * Laterals that end on a tap node also hand that node to a tap node importer created for the
 * network. Open-channel conduits push cross-section data onto their end nodes, and laterals can
 * move their own network and label, and their upstream node's, to match the downstream node.
 */
using System;
using System.Collections;
using static Syrofen.MX.Base.DRN;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.Support.Support;
using Bentley.Civil.MX.Interop.MXDrainage;
using System.Diagnostics;
using Syrofen.Support.Units;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.MX.Import;
using Syrofen.Framework.Support;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;

namespace Syrofen.MX.Importers
{
    public class MXPipeImporter : MXPipeProcessor
	{
        protected MXTapNodeImporter m_TapNodeImporter = null;

        private const string CULVERT_TYPE = "Culvert";
        private const string OPEN_CHANNEL = "Open Channel";
        private const string PIPE = "Pipe";
        private const string TRANSITION_LINK = "Transition Link";

        public MXPipeImporter( MXProjectImporter proj ) : base(proj){}

		//Methods
		//-----------------------------------------------

		//Method to return the DomainElementRef type
		public override int DomainElementRefType()
		{
			// Marks the conduit element manager as the target of these field writes.
			return (int)DomainElementType.ConduitElementManager;
		}

		#region Import MX Pipes
		//Method to set all pipe links
		public void SetData ()
        {
            if (!Initialized)
            {
                InitializeFields(true);
            }
            // Visits every link in the project map; an entry that is not an MXNetworkPipe becomes
            // null and writes nothing in SetData(MXNetworkPipe).
            IDictionaryEnumerator pipeLinks = ProjectData.LinkMap.GetEnumerator();
            if (pipeLinks == null) return;
            while (pipeLinks.MoveNext())
            {
                MXNetworkPipe pipe = pipeLinks.Value as MXNetworkPipe;
                SetData(pipe);
            }
        }

		//Method to set pipe links for a network
        public void SetData(MXNetwork network)
        {
           
            if (network == null) return;
            if (!Initialized)
            {
                InitializeFields(true);
            }
            MXProjectImporter proj = ProjectData as MXProjectImporter;
            // Regular links are stored by name and resolved through the project importer; entries
            // that are not strings are skipped.
            for (int i = 0; i < network.Links.Count; i++)
            {
                string linkName = network.Links[i] as string;
                if (linkName != null)
                {
                    MXNetworkPipe pipe = proj.Pipe(linkName);
                    SetData(pipe);
                }
            }

            if (network.LateralLinks.Count > 0)
            {
                // A new tap node importer is made for each network that has laterals, replacing
                // any earlier one.
                m_TapNodeImporter = new MXTapNodeImporter(ProjectData as MXProjectImporter);
            }
            for (int i = 0; i < network.LateralLinks.Count; i++)
            {
                // Lateral links are stored as integer ids into LateralLinkMap; negative ids are
                // skipped.
                int linkId = (int)network.LateralLinks[i];
                if (linkId >= 0)
                {
                    MXNetworkLateralPipe pipe = proj.LateralLinkMap[linkId] as MXNetworkLateralPipe;
                    if (pipe != null)
                    {
                        SetData(pipe);

                        // Tap node data is written only after the lateral itself, and only when
                        // the lateral has a tap connection point and the project can resolve its
                        // tap node.
                        if (pipe.HasTapNodeConnection)
                        {
                            MXNetworkTapNode tapNode = proj.TapNode(pipe);
                            if (tapNode != null)
                            {
                                m_TapNodeImporter.SetTapNodeData(tapNode, pipe);
                            }
                        }

                    }

                }
            }
        }

        //Method to import tap node data associated with lateral link
        public void SetTapNodeData(MXNetworkTapNode tapNode, MXNetworkLateralPipe lateralLink)
        {
            // Labels the tap node after its lateral, e.g. lateral "L5" gives "Tap-L5".
            SetValue(TapLabelField, tapNode.HMId, @"Tap-" + lateralLink.Name);
        }

		//Method to set the basic pipe data
		public void SetData (MXNetworkPipe oPipe)
		{
			// Every field write below is keyed by the pipe's HMId; a null pipe writes nothing.
			if (!Initialized)
			{
				InitializeFields(true);
			}

			if (oPipe != null)
			{
				int CurrentId = oPipe.HMId;
				string pipeLabel;

				// if there are multiple networks then attach the network name to the label.
				if (ProjectData.NetworkMap.Count > 1)
				{
					// When the project holds more than one network, the network name is appended,
					// e.g. "P1 [North]". UpdateNetworkForElement relies on this bracket form when
					// it relabels.
					pipeLabel = oPipe.Label + " [" + oPipe.NetworkName + "]";
				}
				else
				{
					pipeLabel = oPipe.Label;
				}

				SetValue(LabelField, CurrentId, pipeLabel);

                SetValue(NotesField, CurrentId, Syrofen.Support.Support.TextManager.Current["MXImportedLink"]);
    
				SetValue(NetworkField, CurrentId, oPipe.NetworkName);

				SetValue(ActiveTopologyField, CurrentId, true);
				
				SetValue(LibraryField, CurrentId, oPipe.LibraryItem);

                SetValue(OffsetStringName, CurrentId, oPipe.OffsetStringName);

                SetValue(FeatureDefinitionField, CurrentId, oPipe.LibraryItem);

				// The domain element type decides the branch: lateral links get lateral fields,
				// channel links get only a description, and everything else is treated as a
				// conduit. IsCulvert is cleared first so that SetConduitData can set it for
				// culverts.
				if (oPipe.DomainElementType() == (int)DomainElementType.LateralLinkElementManager)
				{
					SetLateralData(oPipe as MXNetworkLateralPipe, CurrentId);
				}
				else if(oPipe.DomainElementType() == (int)DomainElementType.ChannelElementManager)
				{
					SetChannelData(CurrentId);
				}
				else
				{
					SetValue(IsCulvertField, CurrentId, false);
                    
                    SetConduitData(oPipe, CurrentId); 
				}

				// Runs for every branch, so lateral links have their geometry written here as well
				// as inside SetLateralData.
				SetLinkGeometryData(oPipe, CurrentId);
			}
		}

        /// <summary>
        /// Maps the MX channel shape byte: 0 to trapezoidal, 1 to triangular, 2 to rectangular and
        /// 3 to irregular. Any other value throws ArgumentOutOfRangeException, which ends
        /// SetConduitData for that ditch.
        /// </summary>
        public ConduitShapeType getChannelShape(byte mxChannelShape)
        {
            switch(mxChannelShape)
            {
                case 0: // cnLeftTriangleXSType:  // Type for ASCE Cross Section
                    return ConduitShapeType.TrapezoidalChannel;

                case 1: //cnISCodeClosed: // for IS Code, entire section closed for channel
                    return ConduitShapeType.TriangularChannel;

                case 2: //cnISCodeOpen: // Open section for ASCE Cross Section for channel
                    return ConduitShapeType.RectangularChannel;

                case 3: // cnCustomSection:  // Non standard sections
                    return ConduitShapeType.IrregularChannelType;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

		public void SetLateralData (MXNetworkLateralPipe oLateralPipe, int CurrentId)
		{
			// The material name is looked up from the library importer by the lateral's material
			// id.
			string materialName = ProjectData.LibraryImporter.MaterialName(oLateralPipe.MaterialId);

			SetValue(LateralMaterialField, CurrentId, materialName);

			SetValue(LateralDiameterField, CurrentId, oLateralPipe.Diameter);

			SetValue(LateralManningsField, CurrentId, oLateralPipe.Mannings);

			SetValue(LateralSetUpField, CurrentId, false);

			SetValue(LateralUpstreamInvertField, CurrentId, oLateralPipe.UpstreamInvert);

			// With a tap connection the downstream invert is left unset, because the lateral ends
			// on the carrier pipe through the tap node.
			if(!oLateralPipe.HasTapNodeConnection)
			{
				SetValue(LateralSetDownField, CurrentId, false);

				SetValue(LateralDownstreamInvertField, CurrentId, oLateralPipe.DownstreamInvert);
			}


            // the downstream element could be a user defined node or a tap node.  In the case of 
            // MX lateral pipes the network belongs to the downstream node
            // of the lateral pipe and not the upstream node.  So, in the case where the downstream node is
            // a user defined node (not a tap node) then we want to update the network , label and the network name
            // to the downstream node.
            if( DomainDataSet.DomainElementTypeID(oLateralPipe.DownstreamNode.HMId) != (int)(DomainElementType.TapNodeElementManager)) {
                string existingNetworkName = (string)NetworkField.GetValue(CurrentId);
                string downstreamNetworkName = GetNetworkNameForNodeID(oLateralPipe.DownstreamNode.HMId);
                // The network is rewritten only when it differs, and the link label is rewritten
                // into the "label [network]" form at the same time.
                if (existingNetworkName != downstreamNetworkName)
                {
                    oLateralPipe.NetworkName = downstreamNetworkName;
                    UpdateNetworkForElement(CurrentId, (IEditField)NetworkField, (IEditField)LabelField, downstreamNetworkName);
                }
            }
            SetLinkGeometryData(oLateralPipe, CurrentId);

            // The upstream node (the start gully) always receives the lateral's final network name
            // and a relabel, even when the name did not change.
            SetNetworkDataForStartNode(oLateralPipe.UpstreamNode.HMId, oLateralPipe.NetworkName);
        }

        // we want the start node which corresponds to the start gully
        // to have the same network assigned to it as the
        // gully
        string GetNetworkNameForNodeID(int nodeID)
        {
            // Reads the network from the base node field, so the id must belong to a node that
            // field knows.
            return (string)m_BaseNodeNetworkField.GetValue(nodeID);
        }

        void SetNetworkDataForStartNode(int startGullyID, string networkName)
        {
            UpdateNetworkForElement(startGullyID, m_BaseNodeNetworkField, m_BaseNodeLabelField, networkName);
        }

        /// <summary>
        /// Writes the network, then relabels. Any text from the first '[' onward is dropped and the
        /// rest trimmed before the new suffix is added, e.g. "G1 [Old]" with "New" becomes "G1
        /// [New]", and "G1" becomes "G1 [New]".
        /// </summary>
        void UpdateNetworkForElement(int elementID, IEditField networkField, IEditField labelField, string networkName)
        {
            SetValue(networkField, elementID, networkName);

            string elementLabel = (string)labelField.GetValue(elementID);
            int networkStringStart = elementLabel.IndexOf('[');
            // if we find a network name within the label then remove it
            if (networkStringStart >= 0 && networkStringStart < elementLabel.Length)
            {
                elementLabel = elementLabel.Remove(networkStringStart).Trim();
            }

            string modifiedLabel = string.Format(@"{0} [{1}]", elementLabel, networkName);

            labelField.SetValue(elementID, modifiedLabel);
        }

        private void SetLinkGeometryData(MXNetworkPipe oPipe, int CurrentId)
		{
			byte[] buffer;
            GeometryPoint[] linkGeometry = null;
            GeometryPoint3D[] realGeometry = null;

			// Nothing is written unless both end nodes exist.
			if (oPipe.UpstreamNode != null && oPipe.DownstreamNode != null)
			{
                int i = 0;

                // An HMId of 0 means the end node has no domain id, so no start or stop node is
                // written for that end.
                if (oPipe.UpstreamNode.HMId != 0)
                {
                    SetValue(StartNodeField, CurrentId, oPipe.UpstreamNode.HMId);

                    // When an end node is a cross-section node, that node is pointed back at this
                    // link through the referenced culvert field.
                    if (((int) DomainElementType.CrossSectionNodeElementManager).Equals( DomainDataSet.DomainElementTypeID(oPipe.UpstreamNode.HMId)))
                    {
                        SetValue(ReferencedCulvertField, oPipe.UpstreamNode.HMId, CurrentId);
                    }
                }

                if (oPipe.DownstreamNode.HMId != 0)
                {
                    SetValue(StopNodeField, CurrentId, oPipe.DownstreamNode.HMId);

                    if (((int) DomainElementType.CrossSectionNodeElementManager).Equals( DomainDataSet.DomainElementTypeID(oPipe.DownstreamNode.HMId)))
                    {
                        SetValue(ReferencedCulvertField, oPipe.DownstreamNode.HMId, CurrentId);
                    }
                }


				// Stored vertices are reversed for the domain, e.g. MX points A, B, C become C, B,
				// A in both the 3D array and the link geometry.
				if (oPipe.HasGeometry && oPipe.HasRealGeometry)
				{
                    int j = 0;

                    realGeometry = new GeometryPoint3D[oPipe.Points.Length];

                    // We cycle through backwards here because the order of points is reversed between MX and domain
                    for(i = oPipe.Points.Length-1; i >=0; i--)
                    {
                        realGeometry[j].X = oPipe.Points[i].X;
                        realGeometry[j].Y = oPipe.Points[i].y;
                        // NOTE: The z coordinate is being set to 0 since this is what the other MS integrations do.
                        realGeometry[j].Z = 0;
                        j++;
                    }

                    j = 0;

                    linkGeometry = new GeometryPoint[oPipe.Points.Length];
                    
                    // We cycle through backwards here because the order of points is reversed between MX and domain
                    for (i = oPipe.Points.Length - 1; i >= 0; i--)
                    {
                        linkGeometry[j] = oPipe.Points[i];
                        j++;
                    }

				}
				else
				{
                    // Without stored vertices the link is built from two end points, or from an
                    // arc through them when a horizontal radius is present.
                    linkGeometry = new GeometryPoint[2];

                    if (Math.Abs(oPipe.HorzRadius) > 0)
                    {
                        GeometryPoint[] linePoints = new GeometryPoint[2];

                        // SUDA projects take the end points from the pipe itself; other projects
                        // take them from its nodes.
                        if (ProjectData.IsSUDA)
                        {
                            linePoints[0] = oPipe.UpstreamPoint;
                            linePoints[1] = oPipe.DownstreamPoint;
                        }
                        else
                        {
                            linePoints[0] = oPipe.UpstreamNode.Point;
                            linePoints[1] = oPipe.DownstreamNode.Point;
                        }
                        
                        // The arc helper's result replaces the two-point array, so its length sets
                        // the size of realGeometry below.
                        linkGeometry = GetArcGeometry(oPipe.HorzRadius, linePoints);
                    }
                    else if (ProjectData.IsSUDA)
                    {
                        linkGeometry[0] = oPipe.UpstreamPoint;
                        linkGeometry[1] = oPipe.DownstreamPoint;
                    }
                    else
                    {
                        linkGeometry[0] = oPipe.UpstreamNode.Point;
                        linkGeometry[1] = oPipe.DownstreamNode.Point;
                    }

					
                    realGeometry = new GeometryPoint3D[linkGeometry.Length];

                    // NOTE we don't have to reverse the order of the points here since the two nodes don't have real geometry
                    for(i = 0; i < linkGeometry.Length; i++)
                    {   
                        realGeometry[i].X = linkGeometry[i].X;
                        realGeometry[i].Y = linkGeometry[i].Y;
                        // NOTE: The z coordinate is being set to 0 since this is what the other MS integrations do.
                        realGeometry[i].Z = 0;
                    }
				}

                // The points are encoded as a WKB line string, with feet and meters passed as the
                // unit pair, and stored next to the plain 2D link geometry.
                buffer = RealGeometryHelper.WritePoints(realGeometry ,wkbGeometryType.wkbLineString, Unit.Feet, Unit.Meters);
                SetValue(GeometryField, CurrentId, buffer);

                SetValue(LinkGeometryField, CurrentId, linkGeometry);
			}
		}

		/// <summary>
		/// Every conduit starts as a user-defined circular pipe, which is then overridden for
		/// culverts, catalog matches or ditches. Later writes to the same field win, so the order
		/// of the blocks below matters.
		/// </summary>
		public void SetConduitData (MXNetworkPipe oPipe, int CurrentId)
		{
			MXLibraryImporter LibImporter = ProjectData.LibraryImporter;

			string materialName = LibImporter.MaterialName(oPipe.MaterialId);

			SetValue(MaterialField, CurrentId, materialName);

			SetValue(ConduitTypeField, CurrentId, (int)ConduitTypeEnum.UserDefined);

			SetValue(ShapeType, CurrentId, ConduitShapeType.CircularPipeType);

			if (oPipe.PipeType == (int)PipeType.CULVERT)
			{
				SetValue(ConduitTypeField, CurrentId, (int)ConduitTypeEnum.UserDefined);

				SetValue(IsCulvertField, CurrentId, true);

				SetValue(RiseField, CurrentId, oPipe.Rise);

				SetValue(SpanField, CurrentId, oPipe.Span);

				SetValue(BarrelsField, CurrentId, oPipe.NumberBarrels);

                SetValue(LibraryDescriptionField, CurrentId, CULVERT_TYPE);

				// Flat and arch map to elliptical, 30 and 60 degree arches map to arch, and box
				// maps to box; any other shape keeps the circular default.
				switch (oPipe.ShapeType)
				{
					case (int)CN_SectionShapes.FLAT:
						SetValue(ShapeType, CurrentId, ConduitShapeType.EllipticalPipeType);
						break;
					case (int)CN_SectionShapes.ARCH:
						SetValue(ShapeType, CurrentId, ConduitShapeType.EllipticalPipeType);
						break;
					case (int)CN_SectionShapes.ARCH30:
						SetValue(ShapeType, CurrentId, ConduitShapeType.Arch);
						break;
					case (int)CN_SectionShapes.ARCH60:
						SetValue(ShapeType, CurrentId, ConduitShapeType.Arch);
						break;
					case (int)CN_SectionShapes.BOX:
						SetValue(ShapeType, CurrentId, ConduitShapeType.BoxPipeType);
						break;

					default:
						break;
				}


			}
			else
			{
				// Diameter times 1000 forms the size part of the catalog key, e.g. 0.3 gives 300.
				double shapeSize = oPipe.Diameter * 1000;

				string conduitName = LibImporter.ConduitHashName(oPipe.LibraryItem, oPipe.MaterialId, shapeSize);

				// A match turns the conduit into a catalog conduit and replaces the material name
				// with the library item; with no match it stays user-defined.
				if (LibImporter.ConduitLibraryMap.Contains(conduitName))
				{
					SizeData libItem = (SizeData)LibImporter.ConduitLibraryMap[conduitName];

					if (libItem != null)
					{
						SetValue(ConduitTypeField, CurrentId, (int)ConduitTypeEnum.CatalogConduit);

						SetValue(ConduitLibraryField, CurrentId, libItem.CatalogConduitClassID);

						SetValue(ConduitSizeField, CurrentId, libItem.Size.ToString());

						SetValue(MaterialField, CurrentId, oPipe.LibraryItem);
					}

				}
			}


			SetValue(DownstreamInvertField, CurrentId, oPipe.DownstreamInvert);

			SetValue(UpstreamInvertField, CurrentId, oPipe.UpstreamInvert);

			// Both hold flags are written inverted from the MX values.
			SetValue(HoldUpstreamField, CurrentId, !oPipe.HoldUpstream );

			SetValue(HoldDownstreamField, CurrentId, !oPipe.HoldDownstream);

			SetValue(SetUpField, CurrentId, false);

			SetValue(SetDownField, CurrentId, false);

			// Ditches override any catalog settings with a user-defined open-channel shape and
			// description.
			if (oPipe.IsDitch)
			{
                SetValue(ConduitTypeField, CurrentId, (int)ConduitTypeEnum.UserDefined);

                SetValue(LibraryDescriptionField, CurrentId, OPEN_CHANNEL);
                                
                ConduitShapeType currentChannelShape = getChannelShape(oPipe.ChannelShape);
                
                SetValue(ConduitShapeField, CurrentId, (int)currentChannelShape);
                
                switch (currentChannelShape)
                {
                    // Trapezoid Channel 
                    case ConduitShapeType.TrapezoidalChannel:
                        SetValue(BaseWidthField, CurrentId, oPipe.DitchBottomWidth);
                        SetValue(LeftSideSlopeField, CurrentId, oPipe.ChannelLeftSlopeAtIndex(1));
                        SetValue(RightSideSlopeField, CurrentId, oPipe.ChannelRightSlopeAtIndex(1));
                        SetValue(RiseField, CurrentId, oPipe.Rise);
                        SetValue(SpanField, CurrentId, oPipe.Span);
                        break;
                    // ISCode Rectangular Channel
                    case ConduitShapeType.RectangularChannel:
                        SetValue(RiseField, CurrentId, oPipe.Rise);
                        SetValue(SpanField, CurrentId, oPipe.Span);
                        break;
                    // ISCode Triangular Channel
                    case ConduitShapeType.TriangularChannel:
                         
                        // MX Triangular channel as following properties:
                        // Rise and Left slope and Right Slope
                        // Span is equal to Rise * (Left Slope + Right Slope)

                        double span = 0;

                        SetValue(RiseField, CurrentId, oPipe.Rise);

                        // For example, rise 2, left slope 3 and right slope 2 give 2*3 + 2*2 = 10.
                        span =oPipe.ChannelLeftSlopeAtIndex(1)*oPipe.Rise +  oPipe.ChannelRightSlopeAtIndex(1) *oPipe.Rise;

                        SetValue(SpanField, CurrentId,span);

                        break;

                    case ConduitShapeType.IrregularChannelType:  
                        break;
                    
                }

                // set the node geometry 
                // for each channel there is a ds and us node that must be configured with cross section data
                if(currentChannelShape != ConduitShapeType.IrregularChannelType)
                {
                    // Both end nodes receive cross-section data with their own inverts, downstream
                    // first; irregular channels are skipped.
                    UpdateNodeData(oPipe.DownstreamNode, currentChannelShape,oPipe,oPipe.DownstreamInvert);
                    UpdateNodeData(oPipe.UpstreamNode, currentChannelShape,oPipe,oPipe.UpstreamInvert);
                }

                
				
                
			}
			else 
			{
				// Non-ditch conduits get pipe hydraulic properties and the Pipe description.
				SetValue(ShapeLabelField, CurrentId, oPipe.LinkDescription);
				
				SetValue(DiameterField, CurrentId, oPipe.Diameter);
				
				SetValue(ThicknessField, CurrentId, oPipe.Thickness);
				
				SetValue(ManningsField, CurrentId, oPipe.Mannings);
				
				SetValue(DarcyWeisbachEField, CurrentId, oPipe.DarcyWeisbachE);
				
				SetValue(LibraryDescriptionField, CurrentId, PIPE);
			}


            SetValue(LocalConstraintField, CurrentId, oPipe.HasLocalConstraints );
            SetValue(MinimumSlopeField, CurrentId, oPipe.MinimumSlope);
            SetValue(MaximumSlopeField, CurrentId, oPipe.MaximumSlope);

            SetValue(MaximumVelocityField, CurrentId, oPipe.MaximumVelocity);
            SetValue(MinimumVelocityField, CurrentId, oPipe.MinimumVelocity);

            SetValue(MinimumCoverField, CurrentId, oPipe.MinimumCover);
            SetValue(MaximumCoverField, CurrentId, oPipe.MaximumCover);

			// IsDesign is only ever set true here, and allowing multiple barrels also forces it
			// true; a false MX value writes nothing.
			if (oPipe.IsDesign)
			{
				SetValue(IsDesignField, CurrentId, true);
			}

			if (oPipe.AllowMultipleBarrels)
			{
				SetValue(AllowMultipleBarrelsField, CurrentId, true);

				SetValue(IsDesignField, CurrentId, true);
				}
			else
			{
				SetValue(AllowMultipleBarrelsField, CurrentId, false);
			}


			// Barrels are written only when there is more than one; culverts already wrote their
			// count above.
			if (oPipe.NumberBarrels > 1)
			{
				SetValue(BarrelsField, CurrentId, oPipe.NumberBarrels);
			}
		}

        /// <summary>
        /// Dispatches on the node's domain type. Cross-section nodes get full data and transitions
        /// go to UpdateTransitionData; any other type fails a debug assertion and is otherwise
        /// ignored.
        /// </summary>
        void UpdateNodeData(MXNetworkNode node, ConduitShapeType channelShape, MXNetworkPipe sourceChannel, double invert)
        {
           DomainElementType elementType = (DomainElementType)DomainDataSet.DomainElementTypeID(node.HMId);

            switch (elementType)
            {
                case DomainElementType.CrossSectionNodeElementManager:
                    UpdateCrossSectionData(node.HMId, channelShape, sourceChannel, invert);
                    break;

                case DomainElementType.Transition:
                    UpdateTransitionData(node.HMId, sourceChannel, invert);
                    break;

                default:
                    Debug.Assert(false, "Unexpected channel node type.");
                    break;
            }
        }



        void UpdateCrossSectionData(int nodeID,  ConduitShapeType channelShape, MXNetworkPipe sourceChannel, double invert)
        {
            

            SetValue(m_cxInvertField, nodeID, invert);
            SetValue(m_cxTypeField, nodeID,(int)CrossSectionType.Custom);
            SetValue(m_cxShapeField, nodeID,(int)PrimaryCrossSectionShape.StormTable);
            SetValue(m_cxDepthField, nodeID,sourceChannel.Rise);

            // Ground elevation is the invert plus the channel rise, e.g. 100.0 + 1.5 = 101.5.
            double groundElevation = invert + sourceChannel.Rise;
            
            SetValue(m_cxGroundElevationField, nodeID,groundElevation);

                    // Only triangular, trapezoidal and rectangular shapes set width and slopes. A
                    // triangle has zero base width, and a rectangle uses its span as the width
                    // with zero side slopes.
                    switch (channelShape)
                    {
                        // ISCode Triangular Channel
                        case ConduitShapeType.TriangularChannel:
                           
                           SetValue(m_cxBaseWidthField, nodeID,0.0);
                           SetValue(m_cxLSSField, nodeID,sourceChannel.ChannelLeftSlopeAtIndex(1));
                           SetValue(m_cxRSSField, nodeID,sourceChannel.ChannelRightSlopeAtIndex(1));
                            break;

                        // Trapezoid Channel
                        case ConduitShapeType.TrapezoidalChannel:
                           
                           // For a trapezoid the base width is taken from DitchBottomWidth, as the
                           // link itself stored it as its base width.
                           SetValue(m_cxBaseWidthField, nodeID, sourceChannel.DitchBottomWidth);
                           SetValue(m_cxLSSField, nodeID,sourceChannel.ChannelLeftSlopeAtIndex(1));
                           SetValue(m_cxRSSField, nodeID,sourceChannel.ChannelRightSlopeAtIndex(1));
                            break;

                        // ISCode Rectangular Channel
                        case ConduitShapeType.RectangularChannel:
                           
                           SetValue(m_cxBaseWidthField, nodeID,sourceChannel.Span);
                           
                           SetValue(m_cxLSSField, nodeID,0);
                           SetValue(m_cxRSSField, nodeID,0);
                            break;

                       }//end switch
                       

           
        }

        /// <summary>
        /// Writes nothing, so transition nodes keep their existing data.
        /// </summary>
        void UpdateTransitionData(int nodeID, MXNetworkPipe sourceChannel, double invert)
        {
        }
        #endregion pipe data

        #region Import Open Channels

        /// <summary>
        /// Channel links receive only the transition link description; no shape, inverts or
        /// material are written for them.
        /// </summary>
        private void SetChannelData (int linkID)
        {
            SetValue(LibraryDescriptionField, linkID, TRANSITION_LINK);
        }

        #endregion Import Open Channels
    }//end class
}
