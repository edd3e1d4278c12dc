/*
 * Gathers a canvas object together with its same-ID counterparts on annotation layers, meaning
 * every layer whose ID is at or above a base ID fixed at construction. The canvas and base ID are
 * read only after the constructor sets them. The typed lookup filters the untyped result.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Drawing;

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileCanvasObjectGroupManager : ICanvasObjectGroupManager
    {
        #region ICanvasObjectGroupManager Members

        public ProfileCanvasObjectGroupManager(ICanvas canvas, int baseAnnotationLayerId)
        {
            m_canvas = canvas;
            m_baseAnnotationLayerId = baseAnnotationLayerId;
        }

        public ICanvasObject[] GetAllObjectsInGroup(ICanvasObject canvasObject)
        {
            List<ICanvasObject> list = new List<ICanvasObject>();

            list.Add(canvasObject);

            // Objects that are not GML, or that sit below the base layer, form a group of just
            // themselves.
            if (canvasObject.Type == CanvasObjectType.CanvasObjectGML
                && canvasObject.LayerID >= BaseAnnotationLayerID)
            {
                // For example, with base 100 and a GML object of ID 7 on layer 102, layers 100 to
                // 102 are searched for ID 7, and matches are appended after the starting object.
                foreach (ICanvasLayer layer in Canvas.GetAllLayers())
                {
                    if (layer.ID >= BaseAnnotationLayerID)
                    {
                        ICanvasObject gmlObject = layer.GetCanvasObject(canvasObject.ID);

                        // The reference check stops the starting object from being listed twice
                        // when its own layer is searched.
                        if (gmlObject != null && gmlObject != canvasObject)
                        {
                            list.Add(gmlObject);
                        }
                    }
                }
            }

            return list.ToArray();
        }

        public TCanvasObject[] GetAllObjectsInGroupOfType<TCanvasObject>(ICanvasObject canvasObject)
            where TCanvasObject : class, ICanvasObject
        {
            ICanvasObject[] baseArray = GetAllObjectsInGroup(canvasObject);
            List<TCanvasObject> itemsOfType = new List<TCanvasObject>();

            for (int i = 0; i < baseArray.Length; i++)
            {
                // The cast yields null for objects not of the requested type, so those are dropped
                // and the order is kept.
                TCanvasObject canvasObjectOfType = baseArray[i] as TCanvasObject;
                
                if(canvasObjectOfType!=null)
                {
                    itemsOfType.Add(canvasObjectOfType);
                }
            }

            return itemsOfType.ToArray();
        }
        #endregion

        #region Data Members

        protected ICanvas Canvas
        {
            get
            {
                return m_canvas;
            }
        }
        
        protected int BaseAnnotationLayerID
        {
            get
            {
                return m_baseAnnotationLayerId;
            }
        }
        
        ICanvas m_canvas;

        int m_baseAnnotationLayerId;

        #endregion
    }
}
