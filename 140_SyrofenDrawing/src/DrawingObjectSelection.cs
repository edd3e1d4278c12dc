/*
 * Tracks which drawing objects are selected, using two hashtables in which each object is both key
 * and value. Selection holds everything shown as selected, including links pulled in implicitly
 * because an attached end object is selected; ProperSelection holds objects chosen directly. Each
 * mutating method updates both tables together with each object's DrawingSelectionType and
 * CurrentIndexGroup flags, then raises MapSelectionChanged with a snapshot of Selection's keys. A
 * link's index group collects Start, Stop and Intermediates bits from separate actions, and it
 * leaves Selection once all its bits are cleared. Point lookups, handle collection and the domain
 * filters only read Selection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Maintains a drawingObject selection state.
    /// </summary>
    public class DrawingObjectSelection : IDrawingObjectSelection
    {
        /// <summary>
        /// Both tables start empty and the handle offset starts at GeometryPoint.Empty;
        /// SelectedHandle stays null until assigned.
        /// </summary>
        public DrawingObjectSelection()
        {
            m_selection = new Hashtable();
            m_properSelection = new Hashtable();
            m_handleOffset = GeometryPoint.Empty;
        }

        #region IDrawingObjectSelection Members

        /// <summary>
        /// Forwards subscriptions to the protected field-like event that OnMapSelectionChanged
        /// raises.
        /// </summary>
        public event MapSelectionChangedEventHandler MapSelectionChanged
        {
            add { m_mapSelectionChanged += value; }
            remove { m_mapSelectionChanged -= value; }
        }

        /// <summary>
        /// Returns the live table rather than a copy; GetSelection returns a copy of its keys.
        /// </summary>
        public Hashtable Selection
        {
            get { return m_selection; }
        }

        /// <summary>
        /// An already empty selection returns without raising the event, so refresh has no effect
        /// then. Otherwise every key's flags are reset before both tables are emptied, and the
        /// selected handle is dropped.
        /// </summary>
        public void ClearSelection(bool refresh)
        {
            if (Selection.Count == 0) 
				return;

            IDictionaryEnumerator enumerator =  Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
				IDrawingObject drawingObject = (IDrawingObject)enumerator.Key;
				drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
				drawingObject.CurrentIndexGroup = IndexGroup.None;
            }
            Selection.Clear();
            ProperSelection.Clear();
            SelectedHandle = null;
            OnMapSelectionChanged(refresh);
        }

		/// <summary>
		/// Replaces the selection with every object of every layer, skipping inactive objects
		/// unless includeInactiveTopology is set. Hashtable.Add throws if the same object is listed
		/// twice across the layers. The event carries the caller's refresh value.
		/// </summary>
		public void SelectAll(IDrawing drawing, bool refresh, bool includeInactiveTopology)
		{
			this.Selection.Clear() ;
			this.ProperSelection.Clear() ;

			foreach (ILayerDefinition layer in drawing.GetLayerDefinitions())
			{
				IList drawingObjects = layer.DrawingObjects ;
				for (int i = 0 ; i < drawingObjects.Count ; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i] ;
					if (includeInactiveTopology || drawingObject.IsActive)
					{
						drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
						drawingObject.CurrentIndexGroup = IndexGroup.All ;

						Selection.Add(drawingObject, drawingObject) ;
						ProperSelection.Add(drawingObject, drawingObject) ;
					}
				}
			}

			OnMapSelectionChanged(refresh) ;
		}

        /// <summary>
        /// Flips the membership of each listed object and then raises the event with refresh true;
        /// an empty list returns with no event.
        /// </summary>
        public void ToggleSelection(IList drawingObjects)
		{
			if (drawingObjects.Count <= 0) 
				return;

			// A list made only of composite sub-objects first silently clears a selection that
			// holds anything else, so sub-objects are never toggled into a mixed selection. An
			// empty selection counts as all sub-objects and is not cleared.
			if (IsAllSubDrawingObjects(drawingObjects))
			{
				if (!IsAllSubDrawingObjects()) 
					ClearSelection(false);

				for (int i = 0; i < drawingObjects.Count; ++i)
				{
					ICompositeSubDrawingObject subObj = (ICompositeSubDrawingObject)drawingObjects[i];

					// A sub-object already in Selection is removed with its flags reset; otherwise
					// it is added Explicit with IndexGroup.All.
					if (Selection.Contains(subObj))
					{
						subObj.DrawingSelectionType = DrawingSelectionType.None ;
						subObj.CurrentIndexGroup = IndexGroup.None;
						Selection.Remove(subObj);
						ProperSelection.Remove(subObj);
					}
					else
					{
						subObj.DrawingSelectionType = DrawingSelectionType.Explicit ;
						subObj.CurrentIndexGroup = IndexGroup.All;
						Selection.Add(subObj, subObj);
						ProperSelection.Add(subObj, subObj);
					}
				}
			}
			else
			{
				for (int i = 0 ; i < drawingObjects.Count ; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i];

					// Link ends are toggled like plain objects, and then every attached link is
					// adjusted to match the end's new state.
					if (drawingObject is ILinkEndDrawingObject)
					{
						if (Selection.Contains(drawingObject))
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
							drawingObject.CurrentIndexGroup = IndexGroup.None;
							Selection.Remove(drawingObject) ;
							ProperSelection.Remove(drawingObject) ;
						}
						else
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
							drawingObject.CurrentIndexGroup = IndexGroup.All;
							Selection.Add(drawingObject, drawingObject) ;
							ProperSelection.Add(drawingObject, drawingObject) ;
						}

						ILinkEndDrawingObject endDrawingObject = drawingObject as ILinkEndDrawingObject;
						ILinkDrawingObject[] links = endDrawingObject.GetAttachedLinks();
						// Read after the toggle above, so the attached links follow the end's
						// resulting state, not its earlier one.
						bool endDrawingObjectIsSelected = endDrawingObject.IsSelected;

						for (int j = 0 ; j < links.Length ; ++j)
						{
							ILinkDrawingObject link = links[j] ;
							// A selected end brings an unselected link into Selection only, not
							// ProperSelection, as Implicit, and then sets the Start or Stop bit
							// for whichever end this is. Example: a directly chosen link holding
							// Intermediates gains Start when its start node is selected, giving
							// Intermediates|Start.
							if (endDrawingObjectIsSelected)
							{
								if (!link.IsSelected)
								{
									this.Selection.Add(link, link);
									link.DrawingSelectionType = DrawingSelectionType.Implicit;
								}

								if (endDrawingObject == link.StartNode)
									link.CurrentIndexGroup = link.CurrentIndexGroup | IndexGroup.Start;
								else if (endDrawingObject == link.StopNode)
									link.CurrentIndexGroup = link.CurrentIndexGroup | IndexGroup.Stop;
							}
							else
							{
								// A deselected end clears its own bit. Example: a link held only
								// through its start end has just Start; clearing it leaves None,
								// so the link leaves both tables, while a link whose stop end is
								// still selected keeps Stop and stays.
								if (endDrawingObject == link.StartNode)
									link.CurrentIndexGroup = link.CurrentIndexGroup & ~IndexGroup.Start;
								else if (endDrawingObject == link.StopNode)
									link.CurrentIndexGroup = link.CurrentIndexGroup & ~IndexGroup.Stop;

								if (link.CurrentIndexGroup == IndexGroup.None)
								{
									link.DrawingSelectionType = DrawingSelectionType.None ;
									if (this.Selection.Contains(link))
									{
										this.Selection.Remove(link) ;
										if (ProperSelection.Contains(link))
										{
											this.ProperSelection.Remove(link);
										}
									}
								}
							}
						}
					}
					else if (drawingObject is ILinkDrawingObject)
					{
						// Membership is judged by ProperSelection, so a link that is only
						// implicitly selected counts as unselected and becomes Explicit with the
						// Intermediates bit. Deselecting clears Intermediates and demotes the link
						// to Implicit; for example, Stop|Intermediates becomes Stop and the link
						// stays in Selection.
						ILinkDrawingObject linkDrawingObject = drawingObject as ILinkDrawingObject;
						if (ProperSelection.Contains(linkDrawingObject))
						{
							linkDrawingObject.CurrentIndexGroup = linkDrawingObject.CurrentIndexGroup & ~IndexGroup.Intermediates;
							ProperSelection.Remove(linkDrawingObject);
							linkDrawingObject.DrawingSelectionType = DrawingSelectionType.Implicit;

							if (linkDrawingObject.CurrentIndexGroup == IndexGroup.None)
							{
								Selection.Remove(linkDrawingObject);
								linkDrawingObject.DrawingSelectionType = DrawingSelectionType.None;
							}
						}
						else
						{
							linkDrawingObject.CurrentIndexGroup = linkDrawingObject.CurrentIndexGroup | IndexGroup.Intermediates;
							linkDrawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
													
							// Needed because an implicitly selected link is already a key of
							// Selection, and Hashtable.Add throws on a duplicate key.
							if (!Selection.Contains(linkDrawingObject))
								this.Selection.Add(linkDrawingObject, linkDrawingObject);

							ProperSelection.Add(linkDrawingObject, linkDrawingObject);
						}
					}
					else
					{
						// Any other object is toggled as a whole, with IndexGroup.All or None.
						if (Selection.Contains(drawingObject))
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
							drawingObject.CurrentIndexGroup = IndexGroup.None;
							Selection.Remove(drawingObject) ;
							ProperSelection.Remove(drawingObject) ;
						}
						else
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
							drawingObject.CurrentIndexGroup = IndexGroup.All;
							Selection.Add(drawingObject, drawingObject) ;
							ProperSelection.Add(drawingObject, drawingObject) ;
						}
					}
				}
			}

			OnMapSelectionChanged(true);
        }

		/// <summary>
		/// Works like ToggleSelection but only adds; objects already in Selection keep their
		/// current flags. An empty list returns without raising the event.
		/// </summary>
		public void AddSelection(System.Collections.IList drawingObjects)
		{
			if (drawingObjects.Count <= 0) 
				return;

			if (IsAllSubDrawingObjects(drawingObjects))
			{
				// As in ToggleSelection, an all-sub-object list first clears a selection that
				// holds anything else.
				if (!IsAllSubDrawingObjects()) 
					ClearSelection(false);

				for (int i = 0; i < drawingObjects.Count ; ++i)
				{
					if (!Selection.Contains(drawingObjects[i]))
					{
						ICompositeSubDrawingObject subObj = (ICompositeSubDrawingObject)drawingObjects[i];
						subObj.DrawingSelectionType = DrawingSelectionType.Explicit ;
						subObj.CurrentIndexGroup = IndexGroup.All;
						Selection.Add(subObj, subObj);
						ProperSelection.Add(subObj, subObj);
					}
				}
			}
			else
			{
				for (int i = 0 ; i < drawingObjects.Count ; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i];

					if (drawingObjects[i] is ILinkEndDrawingObject)
					{
						if (!Selection.Contains(drawingObject))
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
							drawingObject.CurrentIndexGroup = IndexGroup.All;
							Selection.Add(drawingObject, drawingObject) ;
							ProperSelection.Add(drawingObject, drawingObject) ;
						}
					
						ILinkEndDrawingObject endDrawingObject = drawingObject as ILinkEndDrawingObject;
						ILinkDrawingObject[] links = endDrawingObject.GetAttachedLinks();

						// Every attached link gains this end's bit even when the end was already
						// selected; links not yet selected join Selection only, as Implicit.
						for (int j = 0 ; j < links.Length ; ++j)
						{
							ILinkDrawingObject link = links[j] ;

							if (!link.IsSelected)
							{
								this.Selection.Add(link, link);
								link.DrawingSelectionType = DrawingSelectionType.Implicit;
							}

							if (endDrawingObject == link.StartNode)
								link.CurrentIndexGroup = link.CurrentIndexGroup | IndexGroup.Start;
							else if (endDrawingObject == link.StopNode)
								link.CurrentIndexGroup = link.CurrentIndexGroup | IndexGroup.Stop;
						}
					}
					else if (drawingObjects[i] is ILinkDrawingObject)
					{
						ILinkDrawingObject linkDrawingObject = drawingObject as ILinkDrawingObject;
						// A link already in ProperSelection is left unchanged. Otherwise a missing
						// end or a polygon end sets its Start or Stop bit at once, since no node
						// selection will set it. Example: a link from a polygon to a node, added
						// directly, gets Start|Intermediates, and Stop is added only when its stop
						// node is selected.
						if (!ProperSelection.Contains(linkDrawingObject))
						{
							if (linkDrawingObject.StartNode == null ||
								linkDrawingObject.StartNode is IPolygonDrawingObject)
								linkDrawingObject.CurrentIndexGroup = 
										linkDrawingObject.CurrentIndexGroup | IndexGroup.Start;

							if (linkDrawingObject.StopNode == null ||
								linkDrawingObject.StopNode is IPolygonDrawingObject)
								linkDrawingObject.CurrentIndexGroup = 
										linkDrawingObject.CurrentIndexGroup | IndexGroup.Stop;

							linkDrawingObject.CurrentIndexGroup = 
									linkDrawingObject.CurrentIndexGroup | IndexGroup.Intermediates;

							linkDrawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
													
							// The link may already be an implicit key of Selection, so Add is
							// guarded here, while ProperSelection cannot hold it yet.
							if (!Selection.Contains(linkDrawingObject))
								this.Selection.Add(linkDrawingObject, linkDrawingObject);

							ProperSelection.Add(linkDrawingObject, linkDrawingObject);
						}
					}
					else
					{
						// Other objects are added whole with IndexGroup.All unless already
						// present.
						if (!Selection.Contains(drawingObject))
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
							drawingObject.CurrentIndexGroup = IndexGroup.All;
							Selection.Add(drawingObject, drawingObject) ;
							ProperSelection.Add(drawingObject, drawingObject) ;
						}
					}
				}
			}

			OnMapSelectionChanged(true);
		}

        /// <summary>
        /// Removes the listed objects and unwinds the link bits they contributed; an empty list
        /// returns with no event.
        /// </summary>
        public void RemoveSelection(System.Collections.IList drawingObjects)
        {
			if (drawingObjects.Count <= 0) 
				return;

			if (IsAllSubDrawingObjects(drawingObjects))
			{
				// When the current selection holds anything besides sub-objects, it is cleared
				// first, so removing sub-objects from a mixed selection empties it.
				if (!IsAllSubDrawingObjects()) 
					ClearSelection(false);

				for (int i = 0 ; i < drawingObjects.Count ; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i] ;
					if (Selection.Contains(drawingObject))
					{
						drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
						drawingObject.CurrentIndexGroup = IndexGroup.None;
						Selection.Remove(drawingObject) ;
						ProperSelection.Remove(drawingObject) ;
					}
				}
			}
			else
			{
				for (int i = 0 ; i < drawingObjects.Count ; ++i)
				{
					IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i] ;
					// Removing a node also clears its bit from each attached link that is in
					// Selection.
					if (drawingObject is INodeDrawingObject)
					{
						if (Selection.Contains(drawingObject))
						{
							drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
							drawingObject.CurrentIndexGroup = IndexGroup.None;
							Selection.Remove(drawingObject) ;
							ProperSelection.Remove(drawingObject) ;
						}

						INodeDrawingObject nodeDrawingObject = drawingObject as INodeDrawingObject;
						ILinkDrawingObject[] links = nodeDrawingObject.GetAttachedLinks() ;
						
						for (int j = 0 ; j < links.Length ; ++j)
						{
							ILinkDrawingObject link = links[j] ;
							if (this.Selection.Contains(link))
							{
								if ((NodeDrawingObject)link.StartNode == (NodeDrawingObject)nodeDrawingObject)
									link.CurrentIndexGroup = link.CurrentIndexGroup & ~IndexGroup.Start;
								else if ((NodeDrawingObject)link.StopNode == (NodeDrawingObject)nodeDrawingObject)
									link.CurrentIndexGroup = link.CurrentIndexGroup & ~IndexGroup.Stop;

								// A link with no bits left leaves Selection; this loop does not
								// touch ProperSelection.
								if (link.CurrentIndexGroup == IndexGroup.None)
								{
									this.Selection.Remove(link) ;
									link.DrawingSelectionType = DrawingSelectionType.None ;
								}
							}
						}
					}
					else if (drawingObject is ILinkDrawingObject)
					{
						ILinkDrawingObject linkDrawingObject = drawingObject as ILinkDrawingObject;
						// Only directly chosen links are affected; a link held only through its
						// ends is not in ProperSelection and is left as it is. Clearing
						// Intermediates demotes the link to Implicit while any end bit remains.
						if (ProperSelection.Contains(linkDrawingObject))
						{
							linkDrawingObject.CurrentIndexGroup = linkDrawingObject.CurrentIndexGroup & ~IndexGroup.Intermediates;
							ProperSelection.Remove(linkDrawingObject);	
							
							if (linkDrawingObject.CurrentIndexGroup == IndexGroup.None)
							{
								this.Selection.Remove(linkDrawingObject) ;
								linkDrawingObject.DrawingSelectionType = DrawingSelectionType.None ;
							}
							else
								linkDrawingObject.DrawingSelectionType = DrawingSelectionType.Implicit;
						}
					}
					else if (Selection.Contains(drawingObject))
					{
						drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
						drawingObject.CurrentIndexGroup = IndexGroup.None;
						Selection.Remove(drawingObject) ;
						ProperSelection.Remove(drawingObject) ;
					}
				}
			}

			OnMapSelectionChanged(true);
		}

		/// <summary>
		/// Adds objects exactly as given, with no link or end propagation. Indexer assignment
		/// overwrites existing entries instead of throwing on duplicates, so an implicit link
		/// becomes Explicit with IndexGroup.All. Entries that are not IDrawingObject are skipped, a
		/// null list returns with no event, and an empty list still raises it.
		/// </summary>
		public void AddSelectionExact(IList drawingObjects)
		{
			if (drawingObjects == null) 
				return;

			for (int i = 0 ; i < drawingObjects.Count; ++i)
			{
				IDrawingObject drawingObject = drawingObjects[i] as IDrawingObject;
				if (drawingObject != null)
				{
					drawingObject.DrawingSelectionType = DrawingSelectionType.Explicit ;
					drawingObject.CurrentIndexGroup = IndexGroup.All;
					Selection[drawingObject] = drawingObject;
					ProperSelection[drawingObject] = drawingObject;
				}
			}

			OnMapSelectionChanged(true) ;
		}

		/// <summary>
		/// Resets the flags of every listed drawing object, even one that was not selected, and
		/// removes it from both tables without touching attached links. An empty list still raises
		/// the event.
		/// </summary>
		public void RemoveSelectionExact(IList drawingObjects)
		{
			if (drawingObjects == null) 
				return;

			for (int i = 0 ; i < drawingObjects.Count; ++i)
			{
				IDrawingObject drawingObject = drawingObjects[i] as IDrawingObject;
				if (drawingObject != null)
				{
					drawingObject.DrawingSelectionType = DrawingSelectionType.None ;
					drawingObject.CurrentIndexGroup = IndexGroup.None;

					if (Selection.Contains(drawingObject))
					{
						this.Selection.Remove(drawingObject) ;
					}
					if (ProperSelection.Contains(drawingObject))
					{
						ProperSelection.Remove(drawingObject) ;
					}
				}
			}

			OnMapSelectionChanged(true) ;
		}

        /// <summary>
        /// Returns a new list, so later selection changes do not alter it; the order follows
        /// hashtable enumeration, not the order of selection.
        /// </summary>
        public IList GetProperSelection()
        {
            return new ArrayList(ProperSelection.Keys);
        }

		public IList GetSelection()
		{
			return new ArrayList(Selection.Keys);
		}

        /// <summary>
        /// Works on a copy and walks it backwards, so RemoveAt does not shift the positions that
        /// are still to be checked.
        /// </summary>
        public IList GetProperDomainSelection()
        {
			IList selection = new ArrayList(ProperSelection.Keys);

			// Remove all non-domain composite objects from the selection since they are 
			// not a part of the domain collection.

			for (int i = selection.Count-1; i >= 0; --i)
			{
				if (selection[i] is INonDomainCompositeDrawingObject)
				{
					selection.RemoveAt(i);
				}
			}

			return selection;
        }

        /// <summary>
        /// Returns the first selected object containing the point in hashtable enumeration order,
        /// which is not drawing order, or null when none does.
        /// </summary>
        public IDrawingObject GetSelectedObjectAt(double x, double y, IDrawingControl drawingControl)
        {
            IDrawingObject retVal = null;
            IDictionaryEnumerator enumerator = Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IDrawingObject drawingObject = enumerator.Key as IDrawingObject;
                if (drawingObject.ContainsPoint(x, y, drawingControl))
                {
                    retVal = drawingObject;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The typed lookups skip keys of other types through the as-cast and otherwise match
        /// GetSelectedObjectAt.
        /// </summary>
        public INodeDrawingObject GetSelectedNodeObjectAt(double x, double y, IDrawingControl drawingControl)
        {
            INodeDrawingObject retVal = null;
            IDictionaryEnumerator enumerator = Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                INodeDrawingObject nodeDrawingObject = enumerator.Key as INodeDrawingObject;
                if (nodeDrawingObject != null && nodeDrawingObject.ContainsPoint(x, y, drawingControl))
                {
                    retVal = nodeDrawingObject;
                    break;
                }
            }
            return retVal;
        }

        public ILinkDrawingObject GetSelectedLinkObjectAt(double x, double y, IDrawingControl drawingControl)
        {
            ILinkDrawingObject retVal = null;
            IDictionaryEnumerator enumerator = Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ILinkDrawingObject drawingObject = enumerator.Key as ILinkDrawingObject;
                if (drawingObject != null && drawingObject.ContainsPoint(x, y, drawingControl))
                {
                    retVal = drawingObject;
                    break;
                }
            }
            return retVal;
        }

        public IPolygonDrawingObject GetSelectedPolygonObjectAt(double x, double y, IDrawingControl drawingControl)
        {
            IPolygonDrawingObject retVal = null;
            IDictionaryEnumerator enumerator = Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IPolygonDrawingObject drawingObject = enumerator.Key as IPolygonDrawingObject;
                if (drawingObject != null && drawingObject.ContainsPoint(x, y, drawingControl))
                {
                    retVal = drawingObject;
                    break;
                }
            }
            return retVal;
        }

		/// <summary>
		/// Same search limited to directed node objects.
		/// </summary>
		public IDirectedNodeDrawingObject GetSelectedDirectedNodeObjectAt(double x, double y, IDrawingControl drawingControl)
		{
			IDirectedNodeDrawingObject retVal = null;
			IDictionaryEnumerator enumerator = Selection.GetEnumerator();
			while (enumerator.MoveNext())
			{
				IDirectedNodeDrawingObject flow = enumerator.Key as IDirectedNodeDrawingObject;
				if (flow != null && flow.ContainsPoint(x, y, drawingControl))
				{
					retVal = flow;
					break;
				}
			}
			return retVal;
		}


        /// <summary>
        /// Collects handles from each selected object that is active, or from every selected object
        /// when the control displays inactive topology; null handle arrays are skipped. With
        /// nothing found, the output is an empty array and the return value is 0.
        /// </summary>
        public int GetHandles(IDrawingControl drawingControl, out IDrawingObjectHandle[] handles)
        {
            ArrayList handleList = new ArrayList();
            IDictionaryEnumerator enumerator = Selection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IDrawingObject drawingObject = enumerator.Key as IDrawingObject;
                if (drawingObject.IsActive || drawingControl.DisplayInactiveTopology)
                {
                    IDrawingObjectHandle[] objectHandles = drawingObject.GetHandles();
                    if (objectHandles != null)
                        handleList.AddRange(objectHandles);
                }
            }
            handles = handleList.ToArray(typeof(IDrawingObjectHandle)) as IDrawingObjectHandle[];
            return handles.Length;
        }

        /// <summary>
        /// Stored for callers; this class only initialises it.
        /// </summary>
        public GeometryPoint HandleOffset
        {
            get { return m_handleOffset; }
            set { m_handleOffset = value; }
        }

        /// <summary>
        /// ClearSelection resets this to null; no other method here changes it.
        /// </summary>
        public IDrawingObjectHandle SelectedHandle
        {
            get { return m_selectedHandle; }
            set { m_selectedHandle = value; }
        }

        /// <summary>
        /// Legends are not accepted here. An empty selection returns true.
        /// </summary>
        public bool IsAllSubDrawingObjects()
		{
			return IsAllSubDrawingObjects(false);
		}


		/// <summary>
		/// Stops at the first key that is not a sub-object, unless includeLegends is set and that
		/// key is a color coding legend. An empty selection returns true.
		/// </summary>
		public bool IsAllSubDrawingObjects(bool includeLegends)
		{
			ICollection selection = Selection.Keys; 

			IEnumerator selectionEnumerator = selection.GetEnumerator();
			while (selectionEnumerator.MoveNext())
			{
				if (!(selectionEnumerator.Current is ICompositeSubDrawingObject))
				{
					// A color coding legend can be multiselected with pipes and is not
					// a subdrawing object.
					if (!includeLegends || !(selectionEnumerator.Current is IColorCodingLegendDrawingObject))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns null rather than an empty list when there are no non-domain composite objects,
		/// so callers must check for null.
		/// </summary>
		public IList GetNonDomainSelection()
		{
			ArrayList nonDomainSelections = new ArrayList(Selection.Count);

			ICollection selection = Selection.Keys; 

			IEnumerator selectionEnumerator = selection.GetEnumerator();
			while (selectionEnumerator.MoveNext())
			{
				if (selectionEnumerator.Current is INonDomainCompositeDrawingObject)
				{
					nonDomainSelections.Add(selectionEnumerator.Current);
				}
			}

			if (nonDomainSelections.Count == 0) return null;

			return nonDomainSelections;
		}

		/// <summary>
		/// True as soon as a key is neither a composite sub-object nor a non-domain composite; an
		/// empty selection gives false.
		/// </summary>
		public bool ContainsDomainDrawingObjects()
		{
			IDictionaryEnumerator enumerator = Selection.GetEnumerator() ;
			while (enumerator.MoveNext())
			{
				if (!(enumerator.Key is ICompositeSubDrawingObject) &&
					!(enumerator.Key is INonDomainCompositeDrawingObject))
				{
					return true;
				}
			}

			return false ;
		}

		#endregion

        /// <summary>
        /// Listeners receive a copy of the keys, so later changes to the selection do not alter the
        /// event arguments. With no subscribers nothing happens.
        /// </summary>
        private void OnMapSelectionChanged(bool refresh)
        {
            if (m_mapSelectionChanged != null)
                m_mapSelectionChanged(this, new MapSelectionChangedEventArgs(new ArrayList(Selection.Keys), refresh));
        }

        /// <summary>
        /// Checks the incoming list rather than the current selection; an empty list gives true,
        /// but every caller returns earlier on an empty list.
        /// </summary>
        private bool IsAllSubDrawingObjects(System.Collections.IList drawingObjects)
        {
            for (int i = 0; i < drawingObjects.Count; ++i)
            {
                if (!(drawingObjects[i] is ICompositeSubDrawingObject))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Backing event for MapSelectionChanged; being protected, derived classes can reach it
        /// directly.
        /// </summary>
        protected event MapSelectionChangedEventHandler m_mapSelectionChanged;

        /// <summary>
        /// Holds every selected object, explicit and implicit, each stored as both key and value.
        /// </summary>
        private Hashtable m_selection;
        private GeometryPoint m_handleOffset;
        private IDrawingObjectHandle m_selectedHandle;
        /// <summary>
        /// Holds only the objects chosen directly, so links that are selected only through their
        /// ends are absent.
        /// </summary>
        private Hashtable m_properSelection;

        /// <summary>
        /// Private view of the proper selection; outside code only gets copies through
        /// GetProperSelection and GetProperDomainSelection.
        /// </summary>
        private Hashtable ProperSelection
        {
            get { return m_properSelection; }
        }
    }
}
