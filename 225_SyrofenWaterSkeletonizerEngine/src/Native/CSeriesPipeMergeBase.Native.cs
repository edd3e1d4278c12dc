// The rest of CSeriesPipeMergeBase, the native half's merge of two pipes meeting at a node:
// the dominant pipe, the new pipe's properties and routing, and the merge itself.
using System;
using System.Collections.Generic;
using NativeStandard;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public abstract partial class CSeriesPipeMergeBase
	{
		/// <summary>
		/// The pipe's vertices, reversed where the pipe runs against the new pipe's direction.
		/// </summary>
		protected NativeVertexList RetrieveVertices(int pipeID, bool reverse)
		{
			GeometryPoint[] points = dataMan.PipeBroker().GetPipeGeometryPoints(pipeID) ?? new GeometryPoint[0];
			if (reverse)
				Array.Reverse(points);
			return NativeVertexList.Create(points);
		}

		protected unsafe void SetUpdatedNodeResults(int nodeID, EXECUTION_RESULT* execution_result)
		{
			execution_result->AddUpdatedNode(nodeID);
		}

		/// <summary>
		/// The merged pipe takes the dominant pipe's properties and the summed length; minor losses
		/// are summed unless ignored (then the dominant pipe's stand). With equivalent pipes, the
		/// diameter is the one that gives the pair's head loss over the summed length
		/// (Hazen-Williams where the friction method is Hazen-Williams, else the D^5 rule of
		/// Darcy-Weisbach). Returns the check valve code of UpdateCheckValveStatus.
		/// </summary>
		protected unsafe int GetNewPipeProperties(CPipeData* new_pipe_properties, int dominant_pipe, int non_dominant_pipe,
			bool ignoreMinorLosses, bool useEquivalentPipes, CEquivalentPipeCalculator* pEquivalentPipeCalculator)
		{
			CPipeData dominant, other;
			GetPipeComparisonDataByID(dominant_pipe, non_dominant_pipe, &dominant, &other);

			*new_pipe_properties = dominant;
			new_pipe_properties->ID = 0;
			new_pipe_properties->Length = dominant.Length + other.Length;
			if (!ignoreMinorLosses)
				new_pipe_properties->MinorLoss = dominant.MinorLoss + other.MinorLoss;

			if (useEquivalentPipes && dominant.Diameter > 0 && other.Diameter > 0 && new_pipe_properties->Length > 0)
			{
				bool hazenWilliams = dataMan.GetRoughnessType() == 1 && dominant.Roughness > 0 && other.Roughness > 0;
				double exponent = hazenWilliams ? 4.87 : 5.0;
				double resistance = Resistance(dominant, exponent, hazenWilliams) + Resistance(other, exponent, hazenWilliams);
				double roughness = hazenWilliams ? Math.Pow(dominant.Roughness, 1.852) : 1.0;
				new_pipe_properties->Diameter = Math.Pow(new_pipe_properties->Length / (resistance * roughness), 1.0 / exponent);
			}

			bool new_pipe_cv;
			int cv_status = UpdateCheckValveStatus(&new_pipe_cv, dominant.HasCheckValve, other.HasCheckValve);
			new_pipe_properties->HasCheckValve = new_pipe_cv;
			return cv_status;
		}

		private static double Resistance(CPipeData pipe, double exponent, bool hazenWilliams)
		{
			double c = hazenWilliams ? Math.Pow(pipe.Roughness, 1.852) : 1.0;
			return pipe.Length / (c * Math.Pow(pipe.Diameter, exponent));
		}

		/// <summary>
		/// The new pipe runs the way the dominant pipe runs: from the upstream pipe's start to the
		/// downstream pipe's stop, with the shared node removed. pipe_order is 1 when the second
		/// pipe is the upstream one; vertice_order tells which pipe's vertices are reversed (0 the
		/// upstream pipe's, 1 the downstream pipe's, 2 neither). There is no routing when the
		/// pipes share no node, when they would make a pipe that starts and stops at one node, or
		/// when the non-dominant pipe would be reversed against its own check valve.
		/// </summary>
		protected unsafe bool GetNewPipeRoutingDirection(int dominant_pipe, int non_dominant_pipe, int first_pipe_to_remove,
			int second_pipe_to_remove, int cv_status, int* target_node_one, int* target_node_two, int* node_to_remove,
			int* vertice_order, int* pipe_order)
		{
			int dominantStart, dominantStop, otherStart, otherStop;
			GetEdgeVertices(dominant_pipe, &dominantStart, &dominantStop);
			GetEdgeVertices(non_dominant_pipe, &otherStart, &otherStop);

			int shared;
			if (dominantStop == otherStart || dominantStop == otherStop)
				shared = dominantStop;
			else if (dominantStart == otherStart || dominantStart == otherStop)
				shared = dominantStart;
			else
				return false;

			bool dominantUpstream = dominantStop == shared;
			int otherEnd = otherStart == shared ? otherStop : otherStart;
			// The non-dominant pipe runs with the route when it leaves the shared node (dominant
			// upstream) or reaches it (dominant downstream).
			bool otherReversed = dominantUpstream ? otherStart != shared : otherStop != shared;

			if (otherReversed && (cv_status == 1 || cv_status == 2))
				return false;

			*node_to_remove = shared;
			*target_node_one = dominantUpstream ? dominantStart : otherEnd;
			*target_node_two = dominantUpstream ? otherEnd : dominantStop;
			if (*target_node_one == *target_node_two)
				return false;

			int upstreamPipe = dominantUpstream ? dominant_pipe : non_dominant_pipe;
			*pipe_order = first_pipe_to_remove == upstreamPipe ? 0 : 1;
			*vertice_order = !otherReversed ? 2 : (dominantUpstream ? 1 : 0);
			return true;
		}

		/// <summary>
		/// Merges two pipes that meet at a node into one new pipe, moves the node's demands to the
		/// new pipe's ends in proportion to their own, and deletes the old pipes and the node.
		/// Returns false when the pair has no routing; new_pipe_id receives the new pipe.
		/// </summary>
		protected unsafe bool MergeSeriesPipes(int first_pipe_to_remove, int second_pipe_to_remove, EXECUTION_RESULT* execution_result,
			int processType, EDominantPipeCriteria dominantPipeCriteria, bool ignoreMinorLosses, bool useEquivalentPipes,
			CEquivalentPipeCalculator* pEquivalentPipeCalculator, int* new_pipe_id)
		{
			int dominant_pipe, non_dominant_pipe, series_check_valves, vertice_order, pipe_order;
			int target_node_one, target_node_two, node_to_remove;
			CPipeData new_pipe;
			if (!DetermineNewPipePropertiesAndRoutingDirection(&first_pipe_to_remove, &second_pipe_to_remove,
				&dominant_pipe, &non_dominant_pipe, &new_pipe, &series_check_valves, dominantPipeCriteria,
				ignoreMinorLosses, useEquivalentPipes, pEquivalentPipeCalculator,
				&vertice_order, &pipe_order, &target_node_one, &target_node_two, &node_to_remove))
			{
				return false;
			}

			// The removed node's loads go to the ends that are demand nodes, in proportion to
			// their own where both are; with neither, a loaded node stays.
			int removedNodeType = GetNodeType(node_to_remove);
			bool carriesLoad = removedNodeType == 0 || removedNodeType == 8;
			bool oneTakesLoad = IsDemandNode(target_node_one);
			bool twoTakesLoad = IsDemandNode(target_node_two);
			double proportion;
			if (oneTakesLoad && twoTakesLoad)
				proportion = GetProportionMultiplier(target_node_one, target_node_two);
			else if (oneTakesLoad || twoTakesLoad)
				proportion = oneTakesLoad ? 1 : 0;
			else if (carriesLoad && GetTotalBaseDemand(node_to_remove) + GetTotalBaseUnitDemand(node_to_remove) > 0)
				return false;
			else
				proportion = 0.5;

			int newPipeID;
			if (!m_PreviewMode)
			{
				NativeVertexList upstreamVertices, downstreamVertices;
				GetVertices(&upstreamVertices, &downstreamVertices, first_pipe_to_remove, second_pipe_to_remove, vertice_order);

				PipeDataBroker pipes = dataMan.PipeBroker();
				newPipeID = pipes.AddPipe();
				pipes.SetPipeStartNodeId(newPipeID, target_node_one);
				pipes.SetPipeStopNodeId(newPipeID, target_node_two);
				pipes.SetPipeDiameter(newPipeID, new_pipe.Diameter);
				pipes.SetPipeLength(newPipeID, new_pipe.Length);
				pipes.SetRoughness(newPipeID, new_pipe.Roughness);
				pipes.SetCompositeMinorLoss(newPipeID, new_pipe.MinorLoss);
				if (new_pipe.HasCheckValve)
					pipes.SetHasCheckValve(newPipeID, true);
				pipes.SetMaterial(newPipeID, pipes.GetMaterial(dominant_pipe));
				if (new_pipe.InstallationYear != 0)
					pipes.SetInstallationYear(newPipeID, new_pipe.InstallationYear);
				pipes.SetLabel(newPipeID, pipes.GetLabel(dominant_pipe));
				pipes.SetNotes(newPipeID, CreateNewPipeLabel(dominant_pipe, non_dominant_pipe));

				List<GeometryPoint> points = new List<GeometryPoint>(upstreamVertices.ToArray());
				GeometryPoint[] downstream = downstreamVertices.ToArray();
				// The shared node is the last vertex of one and the first of the other.
				for (int i = points.Count > 0 && downstream.Length > 0 ? 1 : 0; i < downstream.Length; i++)
					points.Add(downstream[i]);
				if (points.Count >= 2)
					pipes.SetPipeGeometryPoints(newPipeID, points.ToArray());

				dataMan.AddSeriesPipeMergeGISIDs(newPipeID, dominant_pipe, non_dominant_pipe);
			}
			else
			{
				// In Preview Mode the data set gets no pipe; the network carries the merge under
				// the removed node's negated id until it is reset.
				newPipeID = -node_to_remove;
			}

			foreach (int node in new int[] { target_node_one, target_node_two })
			{
				if (CheckDirectionalNode(node, first_pipe_to_remove, processType) != 0)
					UpdateDirectionalNode(node, first_pipe_to_remove, newPipeID, execution_result, processType);
				else if (CheckDirectionalNode(node, second_pipe_to_remove, processType) != 0)
					UpdateDirectionalNode(node, second_pipe_to_remove, newPipeID, execution_result, processType);
			}

			// Only junctions and hydrants carry demands and emitters; a removed valve has none.
			if (carriesLoad && (oneTakesLoad || twoTakesLoad))
			{
				MoveDemands(node_to_remove, target_node_one, proportion);
				MoveDemands(node_to_remove, target_node_two, 1 - proportion);
				MoveEmitterCoefficient(node_to_remove, target_node_one, proportion);
				MoveEmitterCoefficient(node_to_remove, target_node_two, 1 - proportion);
			}

			DeletePipe(first_pipe_to_remove, execution_result);
			DeletePipe(second_pipe_to_remove, execution_result);
			DeleteNode(node_to_remove, execution_result);
			AddNewPipe(newPipeID, target_node_one, target_node_two, execution_result);
			SetUpdatedNodeResults(target_node_one, execution_result);
			SetUpdatedNodeResults(target_node_two, execution_result);
			*new_pipe_id = newPipeID;
			return true;
		}
	}
}
