/*
 * Tracks which canvas objects are selected on one canvas, keeping a set of objects and each
 * object's IsSelected flag in step. Every add goes through the object's IsSelectable check, so
 * unselectable objects are never recorded or flagged; the batch, toggle and replace methods loop
 * over the single-object methods, and AddAllCanvasObjectsToSelection walks every layer of the
 * canvas.
 */
using System.Collections.Generic;

namespace Syrofen.CanvasLibrary.Framework
{
    public class CanvasSelectionManager : ICanvasSelectionManager
    {
        #region Fields

        private ICanvas m_canvas;
        /// <summary>
        /// Used as a set: keys are the selected objects and values are always null, so adding the
        /// same object twice leaves one entry.
        /// </summary>
        private Dictionary<ICanvasObject, object> 
                                            m_selectionMap =
                                                 new Dictionary<ICanvasObject, object>();

        #endregion Fields

        #region Constructors

        public CanvasSelectionManager(ICanvas canvas)
        {
            m_canvas = canvas;
        }

        #endregion Constructors

        #region Properties

        private ICanvas Canvas
        {
            get { return m_canvas; }
        }

        private Dictionary<ICanvasObject, object> SelectionMap
        {
            get { return m_selectionMap; }
        }

        #endregion Properties

        #region Methods

        public void AddCanvasObjectToSelection(ICanvasObject canvasObject)
        {
            // Unselectable objects are silently ignored.
            if (canvasObject.IsSelectable)
            {
                SelectionMap[canvasObject] = null;
                canvasObject.IsSelected = true;
            }
        }

        public void AddCanvasObjectsToSelection(ICanvasObject[] canvasObjects)
        {
            for (int i = 0; i < canvasObjects.Length; ++i)
            {
                AddCanvasObjectToSelection(canvasObjects[i]);
            }
        }

        public void RemoveCanvasObjectFromSelection(ICanvasObject canvasObject)
        {
            // As with adding, removal is skipped for objects that are not selectable.
            if (canvasObject.IsSelectable)
            {
                SelectionMap.Remove(canvasObject);
                canvasObject.IsSelected = false;
            }
        }

        public void RemoveCanvasObjectsFromSelection(ICanvasObject[] canvasObjects)
        {
            for (int i = 0; i < canvasObjects.Length; ++i)
            {
                RemoveCanvasObjectFromSelection(canvasObjects[i]);
            }
        }

        public void ToggleCanvasObjectInSelection(ICanvasObject canvasObject)
        {
            // IsSelected already reports false for unselectable objects, so toggling one takes the
            // add path, which then does nothing.
            if (canvasObject.IsSelected)
            {
                RemoveCanvasObjectFromSelection(canvasObject);
            }
            else
            {
                AddCanvasObjectToSelection(canvasObject);
            }
        }

        public void ToggleCanvasObjectsInSelection(ICanvasObject[] canvasObjects)
        {
            for (int i = 0; i < canvasObjects.Length; ++i)
            {
                ToggleCanvasObjectInSelection(canvasObjects[i]);
            }
        }

        public void SetSelectionToCanvasObject(ICanvasObject canvasObject)
        {
            // Clears first so the given object becomes the only selection; if it is not selectable
            // the selection ends up empty.
            ClearAllCanvasObjectsFromSelection();
            AddCanvasObjectToSelection(canvasObject);
        }

        public void SetSelectionToCanvasObjects(ICanvasObject[] canvasObjects)
        {
            ClearAllCanvasObjectsFromSelection();
            for (int i = 0; i < canvasObjects.Length; ++i)
            {
                AddCanvasObjectToSelection(canvasObjects[i]);
            }
        }

        public void ClearAllCanvasObjectsFromSelection()
        {
            // Flags are reset before the map is cleared, because after Clear the objects are no
            // longer reachable from here.
            foreach (KeyValuePair<ICanvasObject, object> kvp in SelectionMap)
            {
                kvp.Key.IsSelected = false;
            }

            SelectionMap.Clear();
        }

        public void AddAllCanvasObjectsToSelection()
        {
            foreach (ICanvasLayer layer in Canvas.GetAllLayers())
            {
                // Visits objects through the layer's own iteration and applies the same selectable
                // check as AddCanvasObjectToSelection.
                layer.ForEachCanvasObject(
                            delegate(ICanvasObject canvasObject)
                            {
                                if (canvasObject.IsSelectable)
                                {
                                    canvasObject.IsSelected = true;

                                    SelectionMap[canvasObject] = null;
                                }
                            });
            }
        }

        public ICanvasObject[] GetSelectedCanvasObjects()
        {
            // Returns a copy, so callers may change the selection while walking the result; the
            // order follows the dictionary and is not guaranteed.
            List<ICanvasObject> list = new List<ICanvasObject>(SelectionMap.Keys);

            return list.ToArray();
        }

        #endregion Methods
    }
}
