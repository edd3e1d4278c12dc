using System;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Drawing object for static nodes.
	/// </summary>
	public class NodeDrawingObject : PointDrawingObject, INodeDrawingObject
	{
		// Data Members
		protected LinkEndElementData m_linkEndElementData;
		/// <summary>
		/// While true, setting Location leaves attached link ends where they are.
		/// </summary>
		private bool m_blockUpdateAttachedLinks = false;


		// Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeDrawingObject"/> class.
		/// </summary>
		/// <param name="id">The id for this object.</param>
		/// <param name="layerDefinition">The layer definition.</param>
		public NodeDrawingObject( int id, LayerDefinition layerDefinition )
			: base( id, layerDefinition )
		{
			m_linkEndElementData = new LinkEndElementData();
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="NodeDrawingObject"/> class.
		/// </summary>
		/// <param name="layerDefinition">The layer definition.</param>
		internal NodeDrawingObject( LayerDefinition layerDefinition )
			: base( layerDefinition )
		{
			m_linkEndElementData = new LinkEndElementData();
		}


		/// <summary>
		/// Adds a link drawing object to the list of links incoming to or outgoing from
		/// this node object, if it is not already owned by some other start or end node.
		/// </summary>
		/// <param name="linkDrawingObject">A link drawing object.</param>
		public virtual void AddAttachedLink( ILinkDrawingObject linkDrawingObject )
		{
			m_linkEndElementData.AddAttachedLink( linkDrawingObject );
		}


		/// <summary>
		/// Removes a link drawing object from the list of links incoming to or outgoing from this node object.
		/// </summary>
		/// <param name="linkDrawingObject">A link drawing object.</param>
		public virtual void RemoveAttachedLink( ILinkDrawingObject linkDrawingObject )
		{
			m_linkEndElementData.RemoveAttachedLink( linkDrawingObject );
		}


		/// <summary>
		/// Gets all attached link drawing objects to this node object.
		/// </summary>
		/// <returns>An array of link drawing objects.</returns>
		public virtual ILinkDrawingObject[] GetAttachedLinks()
		{
			return m_linkEndElementData.GetAttachedLinks();
		}


		/// <summary>
		/// Gets all link drawing objects that specific reference this object as either their start or end nodes.
		/// </summary>
		/// <param name="incomingLinks">An array of incoming link drawing objects.</param>
		/// <param name="outgoingLinks">An array of outgoing link drawing objects.</param>
		public virtual void GetAttachedLinks( out ILinkDrawingObject[] incomingLinks, out ILinkDrawingObject[] outgoingLinks )
		{
			m_linkEndElementData.GetAttachedLinks( ID, out incomingLinks, out outgoingLinks );
		}


		/// <summary>
		/// Count of links held by this node's link end data, whether incoming or outgoing.
		/// </summary>
		public virtual int AttachedLinkCount
		{
			get
			{
				return m_linkEndElementData.AttachedLinkCount;
			}
		}


		public override void MoveBy( double x, double y )
		{
			// get links which need to be changed
			int[] indices;
			ILinkDrawingObject[] links;
			// Links and vertex indices are collected before the node moves, while the lookup still
			// sees this node at its old place. indices[i] is the vertex of links[i] that sits on
			// this node.
			links = m_linkEndElementData.GetLinksConnectedTo( this, out indices );

			// move this node
			base.MoveBy( x, y );

			// also move all attached links
			MoveLinks( links, indices );
		}


		/// <summary>
		/// A node has a single vertex, so any index other than 0 is silently ignored.
		/// </summary>
		public override void MoveBy( double x, double y, int index )
		{
			// nodes only have one vertex
			if( index != 0 )
			{
				return;
			}

			// Goes through the two-argument override so attached links follow the node.
			MoveBy( x, y ); // call overridden method
		}


		public override void MoveTo( double x, double y )
		{
			// get links which need to be changed
			int[] indices;
			ILinkDrawingObject[] links;
			links = m_linkEndElementData.GetLinksConnectedTo( this, out indices );

			// move this node
			base.MoveTo( x, y );

			// also move all attached links
			MoveLinks( links, indices );
		}


		/// <summary>
		/// Same single-vertex rule as MoveBy: indices other than 0 do nothing.
		/// </summary>
		public override void MoveTo( double x, double y, int index )
		{
			// nodes only have one vertex
			if( index != 0 )
			{
				return;
			}

			MoveTo( x, y ); // call overridden method
		}


		public override void UpdateGeometryAfterDrawingOffsetChange( GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset )
		{
			// Any Location assignment made during the base update leaves links untouched. The
			// finally clears the flag even if the update throws.
			BlockUpdateAttachedLinks = true;

			try
			{
				base.UpdateGeometryAfterDrawingOffsetChange( oldDrawingOffset, newDrawingOffset );
			}
			finally
			{
				BlockUpdateAttachedLinks = false;
			}
		}

		/// <summary>
		/// Gets or sets the current location of this node.
		/// </summary>
		public override GeometryPoint Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;

				// The start node drags vertex 0 and the stop node drags the last vertex. Because
				// of the else-if, a link whose start and stop are both this node only has vertex 0
				// moved.
				if( !BlockUpdateAttachedLinks )
				{
					foreach( ILinkDrawingObject link in m_linkEndElementData.GetAttachedLinks() )
					{
						// == here is the overloaded NodeDrawingObject operator, which defers to
						// the PointDrawingObject operator once both sides are non-null.
						if( link.StartNode is NodeDrawingObject && (NodeDrawingObject)link.StartNode == this )
						{
							link.MoveTo( value.X, value.Y, 0 );
						}
						else if( link.StopNode is NodeDrawingObject && (NodeDrawingObject)link.StopNode == this )
						{
							link.MoveTo( value.X, value.Y, link.Points.Length - 1 );
						}
					}
				}
			}
		}



		/// <summary>
		/// Determines whether [is equal to] [the specified OBJ].
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>
		/// 	<c>true</c> if [is equal to] [the specified OBJ]; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals( object obj )
		{
			if( ! ( obj is NodeDrawingObject ) )
			{
				return false;
			}

			// Uses the overloaded operator, so equality follows the PointDrawingObject comparison.
			return this == (NodeDrawingObject)obj;
		}


		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the base, alongside equality that defers to the base operator.
			return base.GetHashCode();
		}


		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Clone()
		{
			NodeDrawingObject obj = new NodeDrawingObject( ID, m_layerDefinition );
			// The clone gets the same LinkEndElementData instance, because DuplicateLinkEndData
			// returns its argument.
			obj.m_linkEndElementData = DuplicateLinkEndData( m_linkEndElementData );

			return obj;
		}


		/// <summary>
		/// Copies the data from drawing object.
		/// </summary>
		/// <param name="drawingObject">The drawing object.</param>
		public override void CopyDataFromDrawingObject( IDrawingObject drawingObject )
		{
			base.CopyDataFromDrawingObject( drawingObject );

			NodeDrawingObject node = drawingObject as NodeDrawingObject;
			if( node != null )
			{
				// The same sharing applies here: after the copy, both nodes hold one link end data
				// object.
				m_linkEndElementData = DuplicateLinkEndData( node.m_linkEndElementData );
			}
		}


		/// <summary>
		/// Gets the storage type id.
		/// </summary>
		public override DrawingObjectType StorageType
		{
			get
			{
				return DrawingObjectType.NodeDrawingObject;
			}
		}


		/// <summary>
		/// Indicates whether two <see cref="NodeDrawingObject"/> instances are equal.
		/// </summary>
		/// <param name="lhs">A <see cref="NodeDrawingObject"/> on the left side of the operator.</param>
		/// <param name="rhs">A <see cref="NodeDrawingObject"/> on the right side of the operator.</param>
		/// <returns>
		/// 	<see langword="true"/> if the two <see cref="NodeDrawingObject"/> instances are equal; otherwise <see langword="false"/>.
		/// </returns>
		public static bool operator ==( NodeDrawingObject lhs, NodeDrawingObject rhs )
		{
			// The casts to object keep these null checks from recursing into this operator. Both
			// null compare equal, and exactly one null compares unequal.
			if( (object)lhs == null || (object)rhs == null )
			{
				if( (object)lhs == null && (object)rhs == null )
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return lhs == (PointDrawingObject)rhs;
		}


		/// <summary>
		/// Indicates whether two <see cref="NodeDrawingObject"/> instances are not equal.
		/// </summary>
		/// <param name="lhs">A <see cref="NodeDrawingObject"/> on the left side of the operator.</param>
		/// <param name="rhs">A <see cref="NodeDrawingObject"/> on the right side of the operator.</param>
		/// <returns>
		/// 	<see langword="true"/> if the two <see cref="NodeDrawingObject"/> instances are not equal; otherwise <see langword="false"/>.
		/// </returns>
		public static bool operator !=( NodeDrawingObject lhs, NodeDrawingObject rhs )
		{
			return !( lhs == rhs );
		}


		#region Implementation of IStorableType

		/// <summary>
		/// Restores an instance of an object from an IStorageReadStream.
		/// </summary>
		/// <param name="astream">The stream to read from.</param>
		/// <param name="aiVersion">The version of the stream to read.</param>
		public override void Read( IStorageReadStream astream, int aiVersion )
		{
			// The stream's Tag must be a LinkNodeResolver, or the cast throws. The node registers
			// itself as a link end element only after the base data has been read.
			base.Read( astream, aiVersion );
			( (LinkNodeResolver)astream.Tag ).AddEndElement( this );
		}


		#endregion


		protected override GeometryPoint GetSelectionOffset( IDrawingControl drawingControl, bool includeBuffer )
		{
			GeometryPoint offset = GeometryPoint.Empty;

			if( includeBuffer )
			{
				// A buffer of 4 device units is converted to world units and added to both axes.
				// For example, at 0.5 world units per device unit the offset is (2, 2). Without
				// the buffer the offset stays zero.
				GeometryPoint worldBuffer = drawingControl.DeviceToWorldDistance( new GeometryPoint( 4.0, 4.0 ) );
				offset.X += worldBuffer.X;
				offset.Y += worldBuffer.Y;
			}

			return offset;
		}


		/// <summary>
		/// linksToMove and indices must be the same length and pair up by position. Each link
		/// vertex goes to the node's current, already moved Location.
		/// </summary>
		private void MoveLinks( ILinkDrawingObject[] linksToMove, int[] indices )
		{
			for( int i = 0; i < linksToMove.Length; i++ )
			{
				ILinkDrawingObject link = linksToMove[i];
				int index = indices[i];

				link.MoveTo( Location.X, Location.Y, index );
			}
		}

		protected bool BlockUpdateAttachedLinks
		{
			get
			{
				return m_blockUpdateAttachedLinks;
			}
			set
			{
				m_blockUpdateAttachedLinks = value;
			}
		}


		/// <summary>
		/// Returns the source itself, not a copy. Adding or removing a link through either owner is
		/// seen by both.
		/// </summary>
		LinkEndElementData DuplicateLinkEndData( LinkEndElementData source )
		{
			return source;
		}
	}
}
