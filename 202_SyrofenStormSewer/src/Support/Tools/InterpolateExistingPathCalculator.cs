/*
 * Interpolates node ground and invert elevations along an existing path between an upstream and a
 * downstream node, and can copy the downstream pipe's field values onto the path's links. The path
 * is an alternating node, link, node sequence that is either supplied by the caller or found as a
 * shortest path while the calculator is built. Construction also sums the path's link lengths into
 * TotalLength. Validate checks that the element types alternate correctly. Interpolate walks the
 * path, sets each interior node's elevations in proportion to the length travelled, then notifies
 * listeners that the affected nodes and links changed.
 */
using System;
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
 
using Syrofen.Mapping.Support;
using Syrofen.NetworkBuilder;
using Syrofen.StormSewer.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Tools
{

	public class InterpolateExistingPathCalculator : InterpolationCalculatorBase
	{
		private const int PrimaryNodeElementTypeID = 1;
		private const int PrimaryLinkElementTypeID = 3;
		private const int SecondaryLinkElementTypeID = 4;
		private const int BoundaryElementTypeID = 5;
		private const int SecondaryNodeElementTypeID = 9;
		private const int AlternateBoundaryElementTypeID = 800;

		private IUnitizedField        m_fieldUnifiedLength;
		private HmIDCollection        m_nodeIds; 
		private HmIDCollection        m_linkIds; 
		/// <summary>
		/// The code treats this as the full path in order: nodes at even positions and links at odd
		/// positions, starting and ending with a node.
		/// </summary>
		private HmIDCollection        m_pathIds; 
		private bool                  m_boolIgnoreValidation;
		/// <summary>
		/// When true, elevations are interpolated and link fields are copied regardless of the
		/// element's own flags.
		/// </summary>
		private bool                  m_boolExecutingPostNewElementLayout;

		public InterpolateExistingPathCalculator(  IDomainProject            domainProject, 
												   int                       scenarioID, 
												   int                       alternativeID,
												   InterpolationToolElementBase interpolationElement,
												   IFeatureManager           featureManager,
												   IDomainManager            domainManager)
			:base(domainProject, scenarioID, alternativeID, interpolationElement, featureManager, domainManager)
		{
			// Compute
			ComputeTotalLength();
			// Path IDs, the downstream pipe ID and TotalLength are all settled before
			// GetElementData runs.
			GetElementData();
		}

		public InterpolateExistingPathCalculator(  IDomainProject            domainProject, 
												   int                       scenarioID, 
												   int                       alternativeID,
												   InterpolationToolElementBase interpolationElement,
												   IFeatureManager           featureManager,
												   IDomainManager            domainManager,
												   HmIDCollection            nodeIds,
												   HmIDCollection            pipeIds,
												   HmIDCollection            pathIds)
			:base(domainProject, scenarioID, alternativeID, interpolationElement, featureManager, domainManager)
		{
			// Setting the flag makes interpolation ignore the element's flags. The ID collections
			// are stored before ComputeTotalLength so that its shortest-path search is skipped
			// when all three are non-null.
			ExecutingPostNewElementLayout = true;

			m_nodeIds  =  nodeIds;
			m_linkIds  =  pipeIds;
			m_pathIds  =  pathIds;

			// Compute
			ComputeTotalLength();
			GetElementData();
		}

		public HmIDCollection LinkIds
		{
			get
			{
				return m_linkIds;
			}
		}

		public HmIDCollection NodeIds
		{
			get
			{
				return m_nodeIds;
			}
		}

		public HmIDCollection PathIds
		{
			get
			{
				return m_pathIds;
			}
		}

		public bool IgnoreValidation
		{
			get
			{
				return m_boolIgnoreValidation; 
			}
			set
			{
				m_boolIgnoreValidation = value;
			}
		}

		public bool ExecutingPostNewElementLayout
		{
			get
			{
				return m_boolExecutingPostNewElementLayout; 
			}
			set
			{
				m_boolExecutingPostNewElementLayout = value;
			}
		}

		#region Overridden Properties and Methods

		public override StringCollection Validate()
		{
			// Errors from the base class come first. The path checks add at most one more message,
			// because the loop stops at the first problem found.
			StringCollection col = base.Validate();
			bool boolValidationErrorExists = false;

			if (PathIds != null)
			{
				for (int i=0; i<PathIds.Count; ++i)
				{
					// Node types pass. A link must follow a node of the matching kind and be
					// followed, two places later, by a link of the same kind. Boundaries may only
					// be first or last, and any other type is an error.
					switch (DomainDataSet.DomainElementTypeID(PathIds[i]))
					{
						case PrimaryLinkElementTypeID:
							// The break inside exits the switch, so once this error is recorded
							// the following-link check is skipped and the loop ends.
							if (DomainDataSet.DomainElementTypeID(PathIds[i-1]) != PrimaryNodeElementTypeID)
							{
								if(!boolValidationErrorExists)
								{
									col.Add(TextManager.Current["InvalidElementTypeInPath"]);
									boolValidationErrorExists = true;
									break;
								}
							}

							// Checked only when a further link exists. For example, in a
							// five-entry path the link at position 1 checks position 3, while the
							// link at 3 has nothing after it.
							if (PathIds.Count > i+2)
                            {
								if (DomainDataSet.DomainElementTypeID(PathIds[i+2]) != PrimaryLinkElementTypeID)
								{
									if(!boolValidationErrorExists)
									{
										col.Add(TextManager.Current["InvalidLinkInPath"]);
										boolValidationErrorExists = true;
										break;
									}
								}
							}
							break;
						case SecondaryLinkElementTypeID:
							// The previous-node check runs only from position 2 onward, so a
							// secondary link at position 1 is not checked against the entry before
							// it.
							if (i-1>0 && i-1<PathIds.Count)
							{
							if (DomainDataSet.DomainElementTypeID(PathIds[i-1]) != SecondaryNodeElementTypeID)
							{
								if(!boolValidationErrorExists)
								{
										col.Add(TextManager.Current["InvalidElementTypeInPath"]);
									boolValidationErrorExists = true;
									break;
								}
							}
							}

							if (PathIds.Count>i+2 )
                            {
                            
								if (DomainDataSet.DomainElementTypeID(PathIds[i+2]) != SecondaryLinkElementTypeID)
								{
								if(!boolValidationErrorExists)
                                {
										col.Add(TextManager.Current["InvalidLinkInPath"]);
									boolValidationErrorExists = true;
									break;
								}
							}
								}
							break;
						case AlternateBoundaryElementTypeID:
							// Allowed only as the first or last entry; for example, in a
							// five-entry path positions 1 to 3 are rejected.
							if (i>0 && i<PathIds.Count-1)
						{
								if(!boolValidationErrorExists)
						{
									col.Add(TextManager.Current["InvalidBoundaryCaseInPath"]);
									boolValidationErrorExists = true;
									break;
								}
							}
							break;
						case BoundaryElementTypeID:
							if (i>0 && i<PathIds.Count-1)
						{
								if(!boolValidationErrorExists)
							{
									col.Add(TextManager.Current["InvalidBoundaryCaseInPath"]);
									boolValidationErrorExists = true;
									break;
								}
							}
							break;
						case PrimaryNodeElementTypeID:
							break;
						case SecondaryNodeElementTypeID:
							break;
						default:
							if(!boolValidationErrorExists)
				{
								col.Add(TextManager.Current["InvalidElementTypeInPath"]);
								boolValidationErrorExists = true;
					}
							break;
					}
					if(boolValidationErrorExists)
						break;
				}
			}

			return col;
		}


		public override IStatusManager Interpolate(IProgressIndicator progressIndicator, Syrofen.Framework.Support.CompositeUndoableAction compositeUndoableAction)
		{ 
			StatusManager statusManager = new StatusManager(TextManager.Current["ExistingPathInterpolation"], 
															TextManager.Current["ExistingPathInterpolationDescription"], progressIndicator);

			// Only proceed if there are at least 2 link ids
			// Interpolated elements are no longer part of the links list (only new elements).
			if(LinkIds.Count > 1)
			{
				// The downstream pipe's type decides which user-defined length fields are read and
				// which link fields are copied.
				int intDomainTypeId = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
				int intPhysicalAlternativeId = scenario.AlternativeID("Physical");
				IField fieldIsUserDefinedLength = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", 4, intDomainTypeId, intPhysicalAlternativeId);
				bool boolIsUserDefinedLength = (bool)fieldIsUserDefinedLength.GetValue(Element.DownstreamPipeID);
				IUnitizedField fieldUserDefinedLength = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", 4, intDomainTypeId, intPhysicalAlternativeId) as IUnitizedField;
				// The running length starts as the length of the link at position 1, which is the
				// distance from the upstream node to the node at position 2. It is replaced by the
				// user-defined length when the downstream pipe has that flag set.
				double dblRunningLength = UnifiedLengthField.GetDoubleValue(PathIds[1]);
				
				if(boolIsUserDefinedLength)
				{
					dblRunningLength = fieldUserDefinedLength.GetDoubleValue(PathIds[1]);
				}
				
				FieldCollection fields = CreateLinkFieldList(DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID));

				// Links sit at odd positions, so each step sets the node just before link i and
				// then adds link i's length. Example: for N0 L1 N2 L3 N4 the loop runs once with i
				// = 3, sets N2 using the length of L1, then may copy fields onto L3.
				for(int i = 3; i < PathIds.Count; i = i + 2)
				{
					InterpolateNodeElevationsImpl(dblRunningLength, i, intPhysicalAlternativeId);

					//interpolate link properties
					if(Element.OverwritePipeProperties || ExecutingPostNewElementLayout)
					{
						FieldLibrary.CopyFieldValues(DomainDataSet, fields, Element.DownstreamPipeID, PathIds[i]);
					}

					// update the running length
					double dblUnifiedLength = UnifiedLengthField.GetDoubleValue(PathIds[i]);
					dblRunningLength +=dblUnifiedLength;
				}

                //Warn if there are no interpolated values.
                if (TotalLength == 0)
                {
                    // This is an info message only; with TotalLength zero, every node elevation
                    // set in the loop above was set to 0.
                    statusManager.MessageManager.AddInfoMessage(10,
                        TextManager.Current["SchematicScaleUsedNoLengthsDefined", DomainProject.NumericPresentationManager[StandardNumericFormatters.Decimal0.ToString().ToLowerInvariant()].DisplayUnit.Label]);
                }

                //Update outer two links first so that length is not effected.
                if (Element.OverwritePipeProperties)
                {
                    FieldLibrary.CopyFieldValues(DomainDataSet, fields, Element.DownstreamPipeID, LinkIds[0]);
                    FieldLibrary.CopyFieldValues(DomainDataSet, fields, Element.DownstreamPipeID, LinkIds[LinkIds.Count - 1]);

                   

                }

				// notify node, invert, and slope have changed
				int intUpNodeDomainTypeId = DomainDataSet.DomainElementTypeID(Element.UpstreamNodeID);
				// The node notification names only these two fields, which are the two elevations
				// the loop can set.
				IUnitizedField fieldGroundElevation = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", 4, 20, intPhysicalAlternativeId) as IUnitizedField; 
				IUnitizedField fieldInvertElevation = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", 4, 20, intPhysicalAlternativeId) as IUnitizedField; 
                ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(intUpNodeDomainTypeId, NodeIds, new HmIDCollection(new int[] {fieldGroundElevation.Id, fieldInvertElevation.Id}), DomainProject);

				// Collects the IDs of the copied link fields so that the link notification lists
				// only those.
				HmIDCollection fieldIdCollection = new HmIDCollection(fields.Count);
				for(int j = 0; j < fields.Count; j++)
				{
					fieldIdCollection.Add(fields[j].Id);
				}

				// Only get fields that are in the pipe field list.
                int intDomainTypeId2 = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
                ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(intDomainTypeId2, LinkIds, fieldIdCollection, DomainProject);


            } 
            else if (NodeIds.Count < 3 && !IgnoreValidation)
			{
				// Messages are added only when the path has at most one link, fewer than three
				// nodes, and validation is not ignored. Other short paths return with no messages
				// added.
				statusManager.MessageManager.AddInfoMessage(9, TextManager.Current["InterpolationToolCancelled"]);
				statusManager.MessageManager.AddErrorMessage(8, TextManager.Current["InterpolationTool_NoIntermediateElements"]);
			}

			return statusManager; 
		}


		#endregion

		#region Helper Methods



		#endregion

		#region Helper Properties

		protected override void ComputeTotalLength()
		{
            IFactoryModel factoryModel = ((IMappingApplicationModel)DomainProject.ProjectManager.ApplicationModel).FactoryModel;
            NetworkBuilderBase networkBuilder = factoryModel.NetworkFactory.NewNetworkBuilder(DomainDataSet);

			// If PathIds and NodeIds not initialized then find the interpolateExistingPath.
			if(m_pathIds == null || m_nodeIds == null || m_linkIds == null)
			{
				StormSewerPredefinedQueries predefinedQuery = (StormSewerPredefinedQueries)factoryModel.PredefinedQueryWrapper;
				m_pathIds =  predefinedQuery.GetFindShortestPath(networkBuilder, Element.UpstreamNodeID, Element.DownstreamNodeID, out m_nodeIds, out m_linkIds, false);
			}


			// if the downstream ID is null then assign it the value of the first link ID.
			if(Element.DownstreamPipeID <= 0 && m_linkIds != null && m_linkIds.Count > 0)
			{
				// Falls back to the first link in the path so later type lookups and field reads
				// have a pipe to use.
				Element.DownstreamPipeID = m_linkIds[0];
			}

			DisposeLibrary.SafeDispose<NetworkBuilderBase>(ref networkBuilder);

			// A path without links has no length to sum, and no pipe to read the length field from.
			if(LinkIds.Count == 0)
				return;

			// get the total length of the selected segment 
			FilterContextCollection filterContexts = new FilterContextCollection(); 
			filterContexts.IdsToFilter = LinkIds; 

			int intUnifiedLengthDomainTypeId = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
			m_fieldUnifiedLength = StandardFieldNameLibrary.GetUnifiedLengthField(intUnifiedLengthDomainTypeId, DomainDataSet); 

			// This is unitized to unified.
			UnifiedLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			HmIDCollection hmidUnifiedDomainTypeId = new HmIDCollection(); 
			hmidUnifiedDomainTypeId.Add(intUnifiedLengthDomainTypeId); 

			// Sums the unified length, in feet, over the path's links in the active scenario; the
			// filter limits the statistic to LinkIds.
			double[] results = ((IResultFieldStatistics)UnifiedLengthField).GetStatistics(DomainDataSet.ScenarioManager.ActiveScenarioID, 
				hmidUnifiedDomainTypeId, 
				new StatisticType[]{StatisticType.Sum}, 
				filterContexts);

			TotalLength = results[0];
		}

		/// <summary>
		/// Linear interpolation: value = upstream + (runningLength / TotalLength) * (downstream -
		/// upstream), written to the node just before link i. Example: upstream ground 100,
		/// downstream 90, total 200 and running length 50 give 100 + 0.25 * -10 = 97.5. When
		/// TotalLength is zero the node is set to 0 instead, which avoids dividing by zero.
		/// </summary>
		protected void InterpolateNodeElevationsImpl(double runningLength, int i, int physicalAlternativeID)
		{
			if(Element.InterpolateGroundElevation || ExecutingPostNewElementLayout) 
			{
				if(TotalLength > 0)
				{
					double dblElevationSpan = DownstreamGroundElevation - UpstreamGroundElevation; 
					double dblRatio	= runningLength/TotalLength; 

					double dblFinalResult = UpstreamGroundElevation + (dblRatio * dblElevationSpan);
				
					SetGroundElevation(PathIds[i-1], physicalAlternativeID, dblFinalResult);
				}
				else
				{
					SetGroundElevation(PathIds[i-1], physicalAlternativeID, 0);
				}
			}
			if(Element.InterpolateInvertElevation || ExecutingPostNewElementLayout)
			{
				if(TotalLength > 0)
				{
					double dblElevationSpan = DownstreamInvertElevation - UpstreamInvertElevation; 
					double dblRatio	= runningLength/TotalLength; 

					double dblFinalResult = UpstreamInvertElevation + (dblRatio * dblElevationSpan);
				
					SetInvertElevation(PathIds[i-1], physicalAlternativeID, dblFinalResult);
				}
				else
				{
					SetInvertElevation(PathIds[i-1], physicalAlternativeID, 0);
				}
			}
		}

		/// <summary>
		/// Set by ComputeTotalLength, and still null if the path had no links; Interpolate reads it
		/// only when there are at least two links.
		/// </summary>
		private IUnitizedField UnifiedLengthField
		{
			get
			{
				return m_fieldUnifiedLength; 
			}
		}
		#endregion
	}
}
