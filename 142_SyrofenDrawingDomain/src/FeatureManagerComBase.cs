/*
 * Adapts feature-manager calls between jagged ring arrays, ArrayLists and flattened point arrays,
 * and builds batch feature operations out of per-element calls. FeatureManagerComBase turns
 * GeometryPoint[][] rings into ArrayLists and parallel type/id arrays into ElementIdentifier
 * objects, then forwards to abstract overloads. GenericBatchFeatureManager wraps one
 * IFeatureManager, slices flattened inputs by per-element lengths, and its Synchronize methods
 * compare the ids already drawn with the model's ids to update, create and remove features.
 * GenericBatchFeatureManagerForCOM flattens ring arrays into one point array plus per-element
 * counts. The platform bases report their platform type, and GenericSinglePickAssistor sets up a
 * single pick with a helper form and relays its end event.
 */
using System;

using System.Collections;
using System.Runtime.InteropServices;

using Syrofen.Framework.Application;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
	#region FeatureManagerComBase

	/// <summary>
	/// Implements the typed feature-manager members by converting their arguments into plain int
	/// arrays or ArrayLists and calling the abstract overloads, so a subclass only supplies those
	/// overloads.
	/// </summary>
	public abstract class FeatureManagerComBase : FeatureManagerBase
	{
		#region Constructors and destructors

		public FeatureManagerComBase()
		{
		}

		#endregion

		#region Methods and Functions

		/// <summary>
		/// Returns the number of selected elements and fills parallel arrays of element types and
		/// ids; the ElementIdentifier overload reads both arrays up to that count, so each must
		/// have at least that many entries.
		/// </summary>
		public abstract int GetSelectedElementIdentifiers(IDomainProject project,
			out int[] types, out int[] ids);

		public abstract void CreatePolygonFeature(IDomainProject project,
			int scenarioId, int elementTypeID, int id, ArrayList rings, bool isActive);

		public abstract void UpdatePolygonFeatureGeometry(IDomainProject project, 
			int elementTypeID, int id, ArrayList rings);

		public abstract void UpdateAnnotationOffset(IDomainProject project, int annotationDefinitionID, 
			int elementTypeID, GeometryPoint initialOffset);

		public abstract void UpdateAnnotationScale(IDomainProject project, int annotationDefinitionID,
			int elementTypeID, double scaleFactor);
			
			#endregion

		#region IFeatureManager Members
		/// <summary>
		/// Always true for every subclass unless overridden again.
		/// </summary>
		public override bool IsAutoCADObserving()
		{
			return true;
		}

		/// <param name="project">The project.</param>
		/// <param name="elementIdentifiers">Array of IDs of selected elements.</param>
		/// <returns>The number of elements selected.</returns>
		public override int GetSelectedElementIdentifiers(IDomainProject project, out ElementIdentifier[] elementIdentifiers)
		{
			elementIdentifiers = new ElementIdentifier[1];

			int[] ids, types;

			// The typed array is built only after this call, from the count it returns.
			int count = GetSelectedElementIdentifiers( project, out types, out ids );

			elementIdentifiers = new ElementIdentifier[ count ];

			// Pairs entries by position; for example, count 2 with types {3,3} and ids {10,11}
			// gives the identifiers (3,10) and (3,11).
			for( int i = 0; i < count; i++ )
			{
				elementIdentifiers[i] = new ElementIdentifier( types[i], ids[i] );
			}

			return count;
		}


		/// <summary>
		/// Each ring goes into the ArrayList as one entry, in the same order, so the abstract
		/// overload gets as many entries as there are rings; a null rings array throws when its
		/// Length is read.
		/// </summary>
		public override void CreatePolygonFeature(IDomainProject project, int scenarioId, 
			int elementTypeID, int id, GeometryPoint[][] rings, bool isActive)
		{
			int size = rings.Length;
			// The ArrayList holds references to the ring arrays; the points themselves are not
			// copied.
			ArrayList list = new ArrayList(size);
			for (int i = 0; i < rings.Length; i++)
			{
				list.Add(rings[i]);
			}
			CreatePolygonFeature(project, scenarioId, elementTypeID, id, list, isActive);
		}


		/// <summary>
		/// Same ring-to-ArrayList conversion as CreatePolygonFeature, sent to the geometry-update
		/// overload instead.
		/// </summary>
		public override void UpdatePolygonFeatureGeometry(IDomainProject project, 
			int elementTypeID, int id, GeometryPoint[][] rings)
		{
			int size = rings.Length;
			ArrayList list = new ArrayList(size);
			for (int i = 0; i < rings.Length; i++)
			{
				list.Add(rings[i]);
			}
			UpdatePolygonFeatureGeometry(project, elementTypeID, id, list);
		}


		/// <summary>
		/// The two UpdateAnnotation overloads differ only by the last parameter's type: a
		/// GeometryPoint goes to the offset update and a double goes to the scale update.
		/// </summary>
		public override void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, 
			int elementTypeID, GeometryPoint initialOffset)
		{
			UpdateAnnotationOffset(project, annotationDefinitionID, elementTypeID, initialOffset);
		}


		public override void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, 
			int elementTypeID, double scaleFactor)
		{
			UpdateAnnotationScale(project, annotationDefinitionID, elementTypeID, scaleFactor);
		}
		#endregion
	}

	#endregion

	#region BatchFeatureManagerBase

	/// <summary>
	/// Declares the batch operations that a drawing platform must implement and gives empty
	/// defaults for the optional per-attribute updates.
	/// </summary>
	public abstract class BatchFeatureManagerBase : Syrofen.Mapping.Support.IBatchFeatureManager
	{
		#region Members

		/// <summary>
		/// Starts as null and is only stored and returned here; nothing in this class reads it.
		/// </summary>
		private Syrofen.Support.User.IProgressIndicator m_progressIndicator;

		#endregion

		#region Constructors and destructors

		public BatchFeatureManagerBase()
		{
			m_progressIndicator = null;
		}

		#endregion

		#region Methods and Functions

		public abstract void UpdateFeatureActiveTopologies(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int count, int[] ids, bool[] isActives);

		public abstract void BeginTransaction(Syrofen.Mapping.Support.BatchFeatureTransactionType type);

		/// <summary>
		/// In the shown implementations, ids is the full element list used for active-state updates
		/// and removal, while filteredIds, lengths and the geometry describe the elements whose
		/// features are created or updated.
		/// </summary>
		public abstract void SynchronizeLinkFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			[In] int[] ids, [In] int[] filteredIds, [In] int[] lengths,
			[In] GeometryPoint[] geopoints, [In] bool[] isActives,
			[In] int[] startIds, [In] int[] stopIds, out int[] addedids);

		public abstract void CreateNodeFeatures(IDomainProject project, int scenarioId, int elementTypeID, 
			int count, int[] ids, GeometryPoint[] geopoints, bool[] isActives);

		public abstract void CreatePolygonFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int count, int[] ids, int[] lengths, GeometryPoint[][] rings, bool[] isActives);

		public abstract void EndTransaction(IDomainProject project);

		public abstract void CreateLinkFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int count, int[] ids, int[] lengths, GeometryPoint[] geopoints, 
			bool[] isActives, int[] startIds, int[] stopIds);
		
		public abstract void SynchronizePolygonFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			[In] int[] ids, [In] int[] filteredIds, [In] int[] lengths,
			[In] GeometryPoint[][] rings, [In] bool[] isActives, out int[] addedids);

		public abstract void SynchronizeNodeFeatures(IDomainProject project, int scenarioId, int elementTypeID, 
			int[] ids, int[] filteredIds, GeometryPoint[] geopoints,
			bool[] isActives, out int[] addedids);

		public abstract void UpdateFeatureConnections(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] startIds, int[] stopElementTypeIds, int[] stopIds);

		#region Optional virtual methods

		/// <summary>
		/// Empty by default, so calling it on a subclass that does not override it changes nothing.
		/// </summary>
		public virtual void UpdateLinkFeatureControlStructures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] ids, Syrofen.Mapping.LinkControlStructureType[] controlStructureTypes)
		{
		}

		public virtual void UpdateLinkFeatureHasCheckValves(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] ids, bool[] hasCheckValves)
		{
		}

		public virtual void UpdateNodeFeatureIsConstituentSources(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] ids, bool[] isConstituentSources)
		{
		}
		
		public virtual void UpdateFeatureIsControlledElements(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] ids, bool[] isControlledElements)
		{
		}

		public virtual void UpdateLinkFeatureIsCloseds(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int[] ids, bool[] isCloseds)
		{
		}

		public virtual void UpdateLinkFeatureIsDiversionLinks(Syrofen.Framework.Application.IDomainProject project, int scenarioId, 
			int elementTypeId, int[] ids, bool[] isDiversionLinks)
		{
		}

		public virtual void SetDirectedNodeDownstreamLinkIds(IDomainProject project, 
			int elementTypeID, int[] ids, int[] downstreamLinkIds)
		{
		}

		#endregion

		#endregion

		#region Properties

		public Syrofen.Support.User.IProgressIndicator ProgressIndicator
		{
			get{ return m_progressIndicator;}
			set{ m_progressIndicator = value;}
		}

		#endregion
	}

	#endregion

	#region GenericBatchFeatureManager

	/// <summary>
	/// Builds every batch operation out of single-feature calls on the wrapped IFeatureManager, one
	/// element at a time.
	/// </summary>
	public class GenericBatchFeatureManager : BatchFeatureManagerBase
	{
		#region Members

		private Syrofen.Mapping.Support.IFeatureManager m_ifeaturemanager;

		#endregion
		
		#region Constructors and destructors

		public GenericBatchFeatureManager(Syrofen.Mapping.Support.IFeatureManager aifeaturemanager)
		{
			// Not checked for null; a null manager fails at the first feature call.
			m_ifeaturemanager = aifeaturemanager;
		}

		#endregion

		#region Methods and Functions

		/// <summary>
		/// No work is done at the start of a batch here; the only batch-level step is the change
		/// notification in EndTransaction.
		/// </summary>
		public override void BeginTransaction(Syrofen.Mapping.Support.BatchFeatureTransactionType type)
		{
		}

		public override void CreateLinkFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int count, int[] ids, int[] lengths, GeometryPoint[] geopoints,
			bool[] isActives, int[] startIds, int[] stopIds)
		{
			// Walks the flattened points by running offset; for example, lengths {2,3} gives
			// element 0 points 0–1 and element 1 points 2–4. If geopoints holds fewer points than
			// the lengths add up to, Array.Copy throws.
			int offset = 0;
			for (int i = 0; i < count; i++)
			{
				GeometryPoint[] points = new GeometryPoint[lengths[i]];
				Array.Copy(geopoints, offset, points, 0, lengths[i]);
				offset += lengths[i];

				FeatureManager.CreateLinkFeature(project, scenarioId, elementTypeID, ids[i], points, 
					isActives[i], startIds[i], stopIds[i]);
			}
		}

		/// <summary>
		/// One point per node, read from geopoints, ids and isActives at the same position, for the
		/// first count entries.
		/// </summary>
		public override void CreateNodeFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int count, int[] ids, GeometryPoint[] geopoints, bool[] isActives)
		{
			for (int i = 0; i < count; i++)
			{
				FeatureManager.CreateNodeFeature(project, scenarioId, elementTypeID, ids[i], geopoints[i], isActives[i]);
			}
		}

		public override void CreatePolygonFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int count, int[] ids, int[] lengths, GeometryPoint[][] rings,
			bool[] isActives)
		{
			// Groups rings per element by running offset; for example, lengths {1,2} gives element
			// 0 ring 0 and element 1 rings 1–2. Only references to the ring arrays are copied.
			int offset = 0;
			for (int i = 0; i < count; i++)
			{
				// Use only the rings that reference this element.
				GeometryPoint[][] points = new GeometryPoint[lengths[i]][];
				Array.Copy(rings, offset, points, 0, lengths[i]);
				offset += lengths[i];

				FeatureManager.CreatePolygonFeature(project, scenarioId, elementTypeID, ids[i], points, isActives[i]);
			}
		}

		/// <summary>
		/// Listeners are told of the changes once per batch, after all per-element calls, rather
		/// than after each feature.
		/// </summary>
		public override void EndTransaction(IDomainProject project)
		{	
			FeatureManager.NotifyFeaturesChanged(project);
		}

		public override void SynchronizeLinkFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			[In] int[] ids, [In] int[] filteredIds, [In] int[] lengths,
			[In] GeometryPoint[] geopoints, [In] bool[] isActives,
			[In] int[] startIds, [In] int[] stopIds, out int[] addedids)
		{
			// Synchronizes the features of elementTypeID with the model element ids.
			// - Updates (possibly non-active) features corresponding to id list
			// - Removes any other existing features
			// - Adds new features when id is not found

			ISet elementsWithExistingLinks = this.ExistingElementIDs(project, elementTypeID);
			// Collects only the ids whose features are newly created in this call; it becomes
			// addedids.
			HmIDCollection idsToAdd = new HmIDCollection();

			//update for all ids, because node loop will only update active nodes,
			//inactive segments need to have the active status managed
			for ( int i=0; i < ids.Length; ++i )
			{
				// Only elements that already have a feature get their active flag set, and
				// isActives is read here by position in ids.
				if ( elementsWithExistingLinks.Contains( ids[i] ) )
				{
					FeatureManager.UpdateFeatureIsActive( project, scenarioId, elementTypeID, ids[i], isActives[i] );
				}
			}

			int offset = 0;
			// update/create new features for active elements
			for (int i = 0; i < filteredIds.Length; i++)
			{
				// lengths and the point slices follow the order of filteredIds, not of ids.
				GeometryPoint[] points = new GeometryPoint[lengths[i]];
				Array.Copy( geopoints, offset, points, 0, lengths[i]);
				offset += lengths[i];

				
				// An existing feature gets its geometry, start id and stop id updated in place;
				// otherwise a new feature is created and its id recorded as added.
				if ( elementsWithExistingLinks.Contains( filteredIds[i] ) )
				{
					FeatureManager.UpdateLinkFeatureGeometry( project, elementTypeID, 
										filteredIds[i], points );
					FeatureManager.UpdateLinkFeatureStartID( project, elementTypeID,
											filteredIds[i], startIds[i] );
					FeatureManager.UpdateLinkFeatureStopID( project, elementTypeID,
											filteredIds[i], stopIds[i] );
				}
				else
				{
					FeatureManager.CreateLinkFeature( project, scenarioId, elementTypeID,
										filteredIds[i], points, 
										isActives[i], startIds[i], stopIds[i] );
					
					idsToAdd.Add( filteredIds[i] );
				}
			}

			//delete elements not in element id array
			RemoveElements( project, elementsWithExistingLinks, ids, elementTypeID );
			// Holds only the newly created ids; updated features are not reported.
			addedids = ArrayLibrary.ToIntArray(idsToAdd);
		}

		/// <summary>
		/// Same three steps as SynchronizeLinkFeatures, with one point per filtered id instead of a
		/// slice of points.
		/// </summary>
		public override void SynchronizeNodeFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int[] ids, int[] filteredIds, GeometryPoint[] geopoints,
			bool[] isActives, out int[] addedids)
		{
			// Synchronizes the features of elementTypeID with the model element ids.
			// - Updates (possibly non-active) features corresponding to id list
			// - Removes any other existing features
			// - Adds new features when id is not found

			ISet elementsWithExistingNodes = this.ExistingElementIDs(project, elementTypeID);
			HmIDCollection idsToAdd = new HmIDCollection();

			//update for all ids, because node loop will only update active nodes,
			//inactive segments need to have the active status managed
			for( int i=0; i < ids.Length; ++i )
			{
				// Active flags are set for each existing id in ids, read by position in ids.
				if ( elementsWithExistingNodes.Contains( ids[i] ) )
				{
					FeatureManager.UpdateFeatureIsActive( project, scenarioId, elementTypeID, ids[i], isActives[i] );
				}
			}

			// update/create new features for active elements
			for( int i=0; i < filteredIds.Length; i++ )
			{
					
				// geopoints is read by position in filteredIds; existing features only have their
				// point moved.
				if ( elementsWithExistingNodes.Contains( filteredIds[i] ) )
				{
					FeatureManager.UpdateNodeFeatureGeometry( project, elementTypeID, 
						filteredIds[i], geopoints[i] );
				}
				else
				{
					FeatureManager.CreateNodeFeature( project, scenarioId, elementTypeID,
							filteredIds[i], geopoints[i], isActives[i] );
					idsToAdd.Add( filteredIds[i] );
				}
			}

			//delete elements not in element id array
			RemoveElements( project, elementsWithExistingNodes, ids, elementTypeID );
			addedids = ArrayLibrary.ToIntArray(idsToAdd);
		}

		/// <summary>
		/// Same three steps as SynchronizeLinkFeatures, using groups of rings sliced by lengths
		/// instead of point slices.
		/// </summary>
		public override void SynchronizePolygonFeatures(IDomainProject project, 
			int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[][] rings,
			bool[] isActives, out int[] addedids)
		{
			// Synchronizes the features of elementTypeID with the model element ids.

			// Updates features corresponding to id list
			// Removes any other existing features
			// Adds new features when id is not found
			ISet elementsWithExistingPolygons = this.ExistingElementIDs(project, elementTypeID);
			HmIDCollection idsToAdd = new HmIDCollection();
			int offset;

			//update for all ids, because node loop will only update active nodes,
			//inactive segments need to have the active status managed
			for( int i=0; i < ids.Length; ++i )
			{
				if ( elementsWithExistingPolygons.Contains( ids[i] ) )
				{
					FeatureManager.UpdateFeatureIsActive( project, scenarioId, elementTypeID, ids[i], isActives[i] );
				}
			}

			offset = 0;
			// update/create new features for active elements
			for (int i = 0; i < filteredIds.Length; i++)
			{
				// Use only the rings that reference this element.
				GeometryPoint[][] points = new GeometryPoint[lengths[i]][];
				// Like in CreatePolygonFeatures, lengths gives a ring count per filtered element
				// and offset moves through rings by those counts.
				Array.Copy(rings, offset, points, 0, lengths[i]);
				offset += lengths[i];

				// Existing polygons only have their geometry replaced; their active flag comes
				// from the earlier pass over ids.
				if ( elementsWithExistingPolygons.Contains( filteredIds[i] ) )
				{

					FeatureManager.UpdatePolygonFeatureGeometry( project, elementTypeID, filteredIds[i], points );
				}
				else
				{
					FeatureManager.CreatePolygonFeature( project, scenarioId, elementTypeID,
						filteredIds[i], points, isActives[i] );
					idsToAdd.Add( filteredIds[i] );
				}
			}

			//delete elements not in element id array
			RemoveElements( project, elementsWithExistingPolygons, ids, elementTypeID );
			addedids = ArrayLibrary.ToIntArray(idsToAdd);
		}

		/// <summary>
		/// Does nothing in this manager; active state is set inside the Synchronize methods
		/// instead.
		/// </summary>
		public override void UpdateFeatureActiveTopologies(IDomainProject project, 
			int scenarioId, int elementTypeID, int count, int[] ids, bool[] isActives)
		{
		}

		public override void UpdateFeatureConnections(IDomainProject project, 
			int scenarioId, int elementTypeID, 
			int[] startIds, int[] stopElementTypeIds, int[] stopIds)
		{
			// Entries are paired by position, so stopElementTypeIds and stopIds must have at least
			// as many entries as startIds.
			for( int i=0; i < startIds.Length; ++i )
			{
				FeatureManager.UpdateFeatureConnection( project, scenarioId, 
					elementTypeID, startIds[i], stopElementTypeIds[i], stopIds[i] );
			}
		}

		/// <summary>
		/// Casts the wrapped manager to FeatureManagerBase to get its element-id set; if the
		/// manager is of another type the cast throws, so every Synchronize method needs a
		/// FeatureManagerBase.
		/// </summary>
		private ISet ExistingElementIDs(IDomainProject project, int aiElementTypeId)
		{
			return ((FeatureManagerBase) FeatureManager).ElementIDs( project,
				aiElementTypeId );
		}
		#endregion

		#region Properties

		private Syrofen.Mapping.Support.IFeatureManager FeatureManager
		{
			get{return m_ifeaturemanager;}
		}

		/// <summary>
		/// Computes the drawing ids minus the database ids and removes the leftovers with one
		/// RemoveFeatures call. Example: drawing {1,2,5} minus database {1,2,3} leaves {5}.
		/// </summary>
		private void RemoveElements(IDomainProject project, ISet aisetDrawing, int[] idsDatabase,
			int aiElementTypeId)
		{
			// Changes the set passed in, so the caller's set no longer holds the kept ids
			// afterward.
			aisetDrawing.RemoveAll( idsDatabase );
			// No RemoveFeatures call is made when nothing is left over.
			if ( aisetDrawing.Count > 0 )
			{
				HmIDCollection idsToRemove = new HmIDCollection( aisetDrawing.Count );
				foreach ( int id in aisetDrawing )
				{
					idsToRemove.Add( id );
				}
				FeatureManager.RemoveFeatures( project, aiElementTypeId, idsToRemove );
			}
		}
		#endregion
	}

	#endregion

	#region GenericBatchFeatureManagerForCOM

	/// <summary>
	/// Converts the jagged-ring batch calls into flat point arrays with per-element ring counts and
	/// ring lengths, then calls abstract overloads that take only flat arrays.
	/// </summary>
	public abstract class GenericBatchFeatureManagerForCOM : BatchFeatureManagerBase
	{
		#region Constructors and destructors

		public GenericBatchFeatureManagerForCOM()
		{
		}

		#endregion

		#region Methods and Functions

		public abstract void CreatePolygonFeatures(IDomainProject project,
			int scenarioId, int elementTypeID,
			int count, int[] ids, int[] ringsPerElement, int[] lengths,
			GeometryPoint[] points, bool[] isActives);

		public abstract void SynchronizeLinkFeatures(IDomainProject project,
			int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, int[] lengths,
			GeometryPoint[] geopoints, bool[] isActives,
			int[] startIds, int[] stopIds);

		public abstract void SynchronizeNodeFeatures(IDomainProject project,
			int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, GeometryPoint[] geopoints, bool[] isActives);

		public abstract void SynchronizePolygonFeatures(IDomainProject project,
			int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, int[] ringsPerElement, int[] lengths,
			GeometryPoint[] points, bool[] isActives);

		/// <summary>
		/// Treats rings[i] as the single ring of element i, so rings must have at least count
		/// entries.
		/// </summary>
		public override void CreatePolygonFeatures(IDomainProject project, int scenarioId, int elementTypeID, int count,
			int[] ids, int[] lengths, GeometryPoint[][] rings, bool[] isActives)
		{
			int[] ringsPerElementIDS, lengthsPerElementIDS;
			ringsPerElementIDS = new int[count];
			lengthsPerElementIDS = new int[count];

			int ringCount = 0;
			for (int i = 0; i < count; i++)
			{
				// Every element is given exactly one ring, whose length is the number of points in
				// rings[i].
				ringsPerElementIDS[i] = 1;
				ringCount += rings[i].Length;
				lengthsPerElementIDS[i] = rings[i].Length;
			}
			GeometryPoint[] points = new GeometryPoint[ringCount];

			int offset = 0;
			// Copies ring points in element order; for example, rings {{a,b,c},{d,e,f,g}} gives
			// ringsPerElement {1,1}, lengths {3,4} and points {a,b,c,d,e,f,g}.
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < rings[i].Length; j++)
				{
					points[offset] = rings[i][j];
					offset++;
				}
			}

			CreatePolygonFeatures( project, scenarioId, elementTypeID, count, ids,
				ringsPerElementIDS, lengthsPerElementIDS, points, isActives );
		}

		public override void SynchronizeLinkFeatures(IDomainProject project, int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[] geopoints, bool[] isActives,
			int[] startIds, int[] stopIds, out int[] addedids)
		{
			// Every filtered id is reported as added, whether or not a feature already existed,
			// and the caller gets the same array object passed in as filteredIds.
			addedids = filteredIds;
			SynchronizeLinkFeatures(project, scenarioId, elementTypeID,
				ids, filteredIds, lengths, geopoints, isActives, startIds, stopIds );
		}

		public override void SynchronizeNodeFeatures(IDomainProject project, int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, GeometryPoint[] geopoints, bool[] isActives, out int[] addedids)
		{
			// Reports all filtered ids as added, with the same array reference, as in the link
			// case.
			addedids = filteredIds;
			SynchronizeNodeFeatures(project, scenarioId, elementTypeID,
			ids, filteredIds, geopoints, isActives);
		}

		public override void SynchronizePolygonFeatures(IDomainProject project, int scenarioId, int elementTypeID,
			int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[][] rings, bool[] isActives, out int[] addedids)
		{
			// Same as for links and nodes: addedids is the filteredIds array itself.
			addedids = filteredIds;
			int[] ringsPerElementIDS = new int[filteredIds.Length];
			int[] lengthsPerElementIDS = new int[filteredIds.Length];

			int ringCount = 0;
			// rings is read in step with filteredIds, one ring per filtered element, so it needs
			// at least filteredIds.Length entries.
			for (int i = 0; i < filteredIds.Length; i++)
			{
				ringsPerElementIDS[i] = 1;
				ringCount += rings[i].Length;
				lengthsPerElementIDS[i] = rings[i].Length;
			}
			GeometryPoint[] points = new GeometryPoint[ringCount];

			int offset = 0;
			// Flattens in the same element order as the counts, so lengths and points stay aligned
			// when split again.
			for (int i = 0; i < filteredIds.Length; i++)
			{
				for (int j = 0; j < rings[i].Length; j++)
				{
					points[offset] = rings[i][j];
					offset++;
				}
			}

			SynchronizePolygonFeatures( project, scenarioId, elementTypeID, 
				ids, filteredIds, ringsPerElementIDS, lengthsPerElementIDS, points, isActives);
		}

		#endregion
	}

	#endregion

	#region ArcGISFeatureManagerBase

	/// <summary>
	/// Adds only the ArcGIS platform type to the COM-style conversions inherited from
	/// FeatureManagerComBase.
	/// </summary>
	public abstract class ArcGISFeatureManagerBase : 
			FeatureManagerComBase, 
			Syrofen.Mapping.Support.IArcGISFeatureManager
	{
		#region Constructors and destructors

		public ArcGISFeatureManagerBase()
		{
		}

		#endregion

		#region IFeatureManager Members

		public override Syrofen.Framework.Support.PlatformType PlatformType
		{
			get{ return Syrofen.Framework.Support.PlatformType.ArcGIS;}
		}

		#endregion
	}

	#endregion

	#region AutoCADFeatureManagerBase

	/// <summary>
	/// Adds the AutoCAD platform type and a selection step that always passes at least one item on
	/// to SelectElements.
	/// </summary>
	public abstract class AutoCADFeatureManagerBase : FeatureManagerComBase,
		Syrofen.Mapping.Support.IAutoCADFeatureManager
	{
		#region Constructors and destructors

		public AutoCADFeatureManagerBase()
		{
		}

		#endregion

		#region IFeatureManager Members

		public override Syrofen.Framework.Support.PlatformType PlatformType
		{
			get{ return Syrofen.Framework.Support.PlatformType.AutoCAD;}
		}

		public override void SelectInCurrentSelection(
			ref Syrofen.Framework.Support.SelectionSetItemCollection ssItems,
			Syrofen.Framework.Application.IDomainProject project)
		{
			// The base call fills ssItems first; the item below is added only when the base leaves
			// it empty.
			base.SelectInCurrentSelection( ref ssItems, project );

			if( ssItems.Count == 0 )
			{
				// The added item carries element type -1 and an empty id collection.
				ssItems.Add( new Syrofen.Framework.Support.SelectionSetItem( -1, new Syrofen.Support.Support.HmIDCollection( 0 ) ) );
			}
			SelectElements( project, ssItems, true );
		}
		#endregion
	}

	#endregion

	#region MicrostationFeatureManagerBase

	/// <summary>
	/// Adds the MicroStation platform type, abstract queries for the active view and its project,
	/// and events that subclasses raise through the protected On methods.
	/// </summary>
	public abstract class MicrostationFeatureManagerBase : 
			FeatureManagerComBase,
			Syrofen.Mapping.Support.IMicroStationFeatureManager
	{
		#region Events

		public event Syrofen.Support.Support.GenericTwoParameterEventHandler<int, int>
			ActiveViewIndexChanged;

		public event Syrofen.Support.Support.GenericTwoParameterEventHandler<int, Syrofen.Framework.Application.IDomainProject>
			ProjectAssociationChanged;

		#endregion

		#region Constructors and destructors

		public MicrostationFeatureManagerBase()
		{
		}

		#endregion

		#region Methods and Functions

		public abstract int GetActiveViewIndex();
		public abstract IDomainProject GetProjectAssociation(int viewIndex);

		/// <summary>
		/// Raises ActiveViewIndexChanged with the old index first and the new index second; with no
		/// subscribers nothing happens.
		/// </summary>
		protected void OnActiveViewIndexChanged(int oldViewIndex, int newViewIndex)
		{
			if (null != ActiveViewIndexChanged)
			{
				ActiveViewIndexChanged(oldViewIndex, newViewIndex);
			}
		}
		/// <summary>
		/// Raises ProjectAssociationChanged for the given view; with no subscribers nothing
		/// happens.
		/// </summary>
		protected void OnProjectAssociationChanged(int viewIndex, Syrofen.Framework.Application.IDomainProject project)
		{
			if (null != ProjectAssociationChanged)
			{
				ProjectAssociationChanged(viewIndex, project);
			}
		}

		#endregion

		#region IFeatureManager Members

		public override Syrofen.Framework.Support.PlatformType PlatformType
		{
			get{ return Syrofen.Framework.Support.PlatformType.Microstation;}
		}

		#endregion
		
	}

	#endregion

	#region ArcGISBatchFeatureManagerBase

	/// <summary>
	/// Joins the COM flattening of GenericBatchFeatureManagerForCOM with the ArcGIS batch interface
	/// and adds no members of its own.
	/// </summary>
	public abstract class ArcGISBatchFeatureManagerBase : 
			GenericBatchFeatureManagerForCOM,
			Syrofen.Mapping.Support.IArcGISBatchFeatureManager
	{
		#region Constructors and destructors

		public ArcGISBatchFeatureManagerBase()
		{
		}

		#endregion
	}

	#endregion

	#region GenericSinglePickAssistor

	public partial class GenericSinglePickAssistor
	{
		#region Members

		/// <summary>
		/// All set once by the constructor and read only through the private properties below; the
		/// pick and form fields are replaced on each DoSinglePick.
		/// </summary>
		private Syrofen.Mapping.Support.IFeatureManager m_featureManager;
		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		private Syrofen.Framework.Adapting.IDomainElementEditorModel m_editorModel;
		private string m_stringFieldName;
		private int[] m_intValidElementTypeIDs;
		private bool m_boolUseFind;
		private object m_objectOwnerWindow;
		private bool m_boolIsAutoCADObserving;
		private Syrofen.Mapping.Support.ISinglePick m_singlePick;
		private Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm m_formSelectFromDrawingAssistanceForm;
		private int m_intPosition;
		private Syrofen.Framework.Application.ApplicationEventChannel m_applicationEventChannel;

		#endregion
		
		#region Events

		public event Syrofen.Mapping.Support.SelectionEndedEventHandler SelectionEnded;
		#endregion

		#region Constructors and destructors

		/// <summary>
		/// Stores its arguments without checks; a null here shows up only when DoSinglePick uses
		/// it.
		/// </summary>
		public GenericSinglePickAssistor(Syrofen.Mapping.Support.IFeatureManager featureManager, Syrofen.Domain.IDomainDataSet domainDataSet,
			Syrofen.Framework.Adapting.IDomainElementEditorModel editorModel, string fieldName, int[] validElementTypeIDs, bool useFind, 
			object ownerWindow, bool isAutoCADObserving, int position, Syrofen.Framework.Application.ApplicationEventChannel applicationEventChannel)
		{
			m_featureManager = featureManager;
			m_domainDataSet = domainDataSet;
			m_editorModel = editorModel;
			m_stringFieldName = fieldName;
			m_intValidElementTypeIDs = validElementTypeIDs;
			m_boolUseFind = useFind;
			m_objectOwnerWindow = ownerWindow;
			m_boolIsAutoCADObserving = isAutoCADObserving;
			m_intPosition = position;
			m_applicationEventChannel = applicationEventChannel;
		}

		#endregion
		
		#region Methods and Functions

		/// <summary>
		/// Creates a pick for the given dataset, editor model, field and element types, shows the
		/// helper form, announces a selection change, then starts the pick on the observing
		/// platform or on a stand-alone manager.
		/// </summary>
		public void DoSinglePick()
		{
			SinglePick = new Syrofen.Mapping.Support.SelectionSinglePick(DomainDataSet, ElementEditorModel, FieldName, ValidElementTypeIDs);
			// Subscribes before the pick starts, so the end of the pick is handed to this
			// assistor's listeners.
			SinglePick.SelectionEnded += new Syrofen.Mapping.Support.SelectionEndedEventHandler(this.SinglePick_SelectionEnded);

			SelectFromDrawingAssistanceForm = new Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm(SinglePick, this.FeatureManager);
			if (UseFind)
			{
				// Find is turned on only for the same element types the pick accepts.
				SelectFromDrawingAssistanceForm.UseFind(ValidElementTypeIDs);
			}
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(SelectFromDrawingAssistanceForm, OwnerWindow);
			ApplicationEventChannel.NotifyApplicationChanged(this, Syrofen.Framework.Application.ApplicationChangeType.SelectionChanged);
	
			// With AutoCAD observing, the pick runs through the feature manager with a prompt;
			// otherwise FeatureManager must be a StandAloneFeatureManagerBase, or the cast throws
			// InvalidCastException.
			if (IsAutoCADObserving)
			{
				FeatureManager.DoSinglePick(SinglePick, false, "Select entity:");
			}
			else
			{
				((StandAloneFeatureManagerBase)FeatureManager).DoSingleElementPick(SinglePick);
			}
		}

		/// <summary>
		/// Passes this assistor, not the pick, as sender; with no subscribers nothing happens.
		/// </summary>
		private void OnSelectionEnded(Syrofen.Mapping.Support.SelectionEndedEventArgs e)
		{
			if (null != SelectionEnded)
			{
				SelectionEnded(this, e);
			}
		}

		/// <summary>
		/// The pick's end is handed on to this assistor's listeners (its form closes itself).
		/// </summary>
		private void SinglePick_SelectionEnded(object sender, Syrofen.Mapping.Support.SelectionEndedEventArgs e)
		{
			OnSelectionEnded(e);
		}

		#endregion

		#region Properties

		private Syrofen.Mapping.Support.ISinglePick SinglePick
		{
			set{m_singlePick = value;}
			get{return m_singlePick;}
		}

		private Syrofen.Mapping.Support.IFeatureManager FeatureManager
		{
			get{return m_featureManager;}
		}
		private Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get{return m_domainDataSet;}
		}
		private Syrofen.Framework.Adapting.IDomainElementEditorModel ElementEditorModel
		{
			get{return m_editorModel;}
		}
		private string FieldName
		{
			get{return m_stringFieldName;}
		}
		private int[] ValidElementTypeIDs
		{
			get{return m_intValidElementTypeIDs;}
		}
		private bool UseFind
		{
			get{return m_boolUseFind;}
		}
		private object OwnerWindow
		{
			get{return m_objectOwnerWindow;}
		}
		private bool IsAutoCADObserving
		{
			get{return m_boolIsAutoCADObserving;}
		}
		private Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm SelectFromDrawingAssistanceForm
		{
			set{m_formSelectFromDrawingAssistanceForm = value;}
			get{return m_formSelectFromDrawingAssistanceForm;}
		}
		private int Position
		{
			get{return m_intPosition;}
		}
		private Syrofen.Framework.Application.ApplicationEventChannel ApplicationEventChannel
		{
			get{return m_applicationEventChannel;}
		}
		#endregion
	}

	#endregion
}
