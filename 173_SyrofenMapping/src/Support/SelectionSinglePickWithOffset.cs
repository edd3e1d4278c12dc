/*
 * Extends single-element picking so that a pick also records an X/Y offset, which can optionally
 * be converted to the nearest point on a polyline element. Every constructor chains down to the
 * last one, which stores the field names, an optional offset callback and the conversion flag, and
 * passes the rest to SelectionSinglePick. SelectElement does the work: it validates the ID, lets
 * an optional callback veto it, converts the offset if asked, stores the results and raises a
 * selection-ended event. It then writes the element ID and offsets into whichever editor model is
 * attached and raises an after-value-set event.
 */
using System;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class SelectionSinglePickWithOffset : SelectionSinglePick, ISinglePickWithOffset, ISinglePick
    
    {
        #region SetOffsetDelegate

        /// <summary>
        /// Receives the chosen element ID and the final offsets. When supplied, it replaces writing
        /// the offsets into the named X/Y fields.
        /// </summary>
        public delegate void SetOffsetDelegate(int selectedElementId, double offsetX, double offsetY);

        #endregion

        private double m_offsetX;
        private double m_offsetY;
        /// <summary>
        /// Set only in the constructor and exposed read-only through ComputeOffsetOnElement.
        /// </summary>
        private bool   m_computeOffsetOnElement;

        //gets an element based on location and saves offsetX and offsetY that's used to compute current position on an element plus offsets
        public SelectionSinglePickWithOffset(IDomainDataSet adomainDataSet, IDomainElementEditorModel aeditorModel, string afieldName, string aoffsetXFieldName, string aoffsetYFieldName, bool computeOffsetOnElement, params int[] avalidTypeIds)
            : this(adomainDataSet, aeditorModel, afieldName, aoffsetXFieldName, aoffsetYFieldName, aeditorModel.ElementId, computeOffsetOnElement, avalidTypeIds)
        {
        }

        /// <summary>
        /// Takes the editing element ID explicitly and supplies no validation callback.
        /// </summary>
        public SelectionSinglePickWithOffset(IDomainDataSet adomainDataSet, IElementEditorModel aeditorModel, string afieldName, string aoffsetXFieldName, string aoffsetYFieldName, int elementId, bool computeOffsetOnElement, params int[] avalidTypeIds)
            : this(adomainDataSet, aeditorModel, afieldName, aoffsetXFieldName, aoffsetYFieldName, elementId, computeOffsetOnElement, null, avalidTypeIds)
        {
        }

        /// <summary>
        /// Passes a null offset callback, so SelectElement writes offsets to the named X/Y fields.
        /// </summary>
        public SelectionSinglePickWithOffset(IDomainDataSet adomainDataSet, IElementEditorModel aeditorModel, string afieldName, string aoffsetXFieldName, string aoffsetYFieldName, int elementId, bool computeOffsetOnElement, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback, params int[] avalidTypeIds)
            : this(adomainDataSet, aeditorModel, afieldName, aoffsetXFieldName, aoffsetYFieldName, null, elementId, computeOffsetOnElement, elementValidationCallback, avalidTypeIds)
        {
        }


        //gets an element based on location and calls back delegate function on SetOffsetDelegate to save back the new offset
        public SelectionSinglePickWithOffset(IDomainDataSet adomainDataSet, IDomainElementEditorModel aeditorModel, string afieldName, 
                                             SetOffsetDelegate setOffsetDelegateCallback, bool computeOffsetOnElement, params int[] avalidTypeIds)
            : this(adomainDataSet, aeditorModel, afieldName, null, null, setOffsetDelegateCallback, aeditorModel.ElementId, computeOffsetOnElement, null, avalidTypeIds)
        {
        }
       
        /// <summary>
        /// All other constructors end here. The field names may be null when a callback is given,
        /// since SelectElement then never looks them up.
        /// </summary>
        public SelectionSinglePickWithOffset(IDomainDataSet adomainDataSet, IElementEditorModel aeditorModel, string afieldName, 
                                             string aoffsetXFieldName, string aoffsetYFieldName, SetOffsetDelegate setOffsetDelegateCallback, int elementId, 
                                             bool computeOffsetOnElement, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback, params int[] avalidTypeIds)
            : base(adomainDataSet, aeditorModel, afieldName, elementId, elementValidationCallback, avalidTypeIds)
        {
            OffsetXFieldName           = aoffsetXFieldName;
            OffsetYFieldName           = aoffsetYFieldName;
            SetOffsetDelegateCallback  = setOffsetDelegateCallback;
            m_computeOffsetOnElement   = computeOffsetOnElement;

          
        }

        #region ISingleSelectEx members

        //NOTE, if the editormodel is set, an offset value will be set in an XField name.  If the setOffsetDelegate is set, 
        //it will be used instead.  The selectElement function is called internally by a derived class that actually gets a selection.
        public bool SelectElement(int id, double offsetX, double offsetY)
        {
            // Base-class check; a failing ID resets SelectedElementId to 0 in the else branch.
            if (IsValidSelection(id))
            {
                // An optional veto. A rejection returns false before anything is stored, leaving
                // SelectedElementId at its previous value and raising no events.
                if (ElementValidationCallback != null)
                {
                    if (!ElementValidationCallback(id))
                    {
                        return false;
                    }
                }

                //if computeOffsetOnElement is true, the offsetX and offsetY passed in are offsets from the element, compute
                //the point on the element
                if (ComputeOffsetOnElement)
                {
                    //new points
                    GeometryPoint geomOnElement = ConvertOffsetOnElements(id, offsetX, offsetY);
                    // From here on, offsetX and offsetY hold the converted point rather than the
                    // original offsets, and that point is what gets stored, raised and written.
                    offsetX = geomOnElement.x;
                    offsetY = geomOnElement.y;
                }

                //save off result
                SelectedElementId = id;

                OffsetX = offsetX;
                OffsetY = offsetY;

                // Raised before the editor model is written, so listeners see the new values on
                // this object but not yet in the model.
                OnSelectionEnded(id, offsetX, offsetY, false);
                
                SelectionCompleted = true;

                // Values are written only when exactly one of the two models is set. With both or
                // neither, writing is skipped, but the after event is still raised and the method
                // returns true.
                if (EditorModel != null && DisconnectedEditorModel == null)
                {
                    ((IDomainFieldDefinition)EditorModel.FieldDefinitionNamed(FieldName)).SetValue(ElementId, SelectedElementId);
                    
                    // The callback, when present, takes precedence and the named offset fields are
                    // not touched.
                    if (SetOffsetDelegateCallback != null)
                        SetOffsetDelegateCallback(SelectedElementId, offsetX, offsetY);
                    else
                    {
                        ((IDomainFieldDefinition)EditorModel.FieldDefinitionNamed(OffsetXFieldName)).SetValue(ElementId, offsetX);
                        ((IDomainFieldDefinition)EditorModel.FieldDefinitionNamed(OffsetYFieldName)).SetValue(ElementId, offsetY);
                    }
                    // Ending and immediately reopening the edit commits the written values while
                    // leaving the model in edit mode for later changes.
                    IEditableObject editableObj = EditorModel;
                    editableObj.EndEdit();
                    editableObj.BeginEdit();
                }
                else if (EditorModel == null && DisconnectedEditorModel != null)
                {
                    ((IPositioningFieldDefinition)DisconnectedEditorModel.FieldDefinitionNamed(FieldName)).SetValueAt(DisconnectedEditorModel.Position, SelectedElementId);

                    // Same precedence as the connected branch, with values written at the
                    // disconnected model's current Position.
                    if (SetOffsetDelegateCallback != null)
                        SetOffsetDelegateCallback(SelectedElementId, offsetX, offsetY);
                    else
                    {
                        ((IPositioningFieldDefinition)DisconnectedEditorModel.FieldDefinitionNamed(OffsetXFieldName)).SetValueAt(DisconnectedEditorModel.Position, offsetX);
                        ((IPositioningFieldDefinition)DisconnectedEditorModel.FieldDefinitionNamed(OffsetYFieldName)).SetValueAt(DisconnectedEditorModel.Position, offsetY);
                    }
                    IEditableObject editableObj = DisconnectedEditorModel;
                    editableObj.EndEdit();
                    editableObj.BeginEdit();
                }

                // Raised only after the values are written, carrying the same, possibly converted,
                // offsets.
                OnAfterSelectionValueSet(id, offsetX, offsetY, false);
                return true;
            }
            else
            {
                //no valid selection
                SelectedElementId = 0;
                return false;
            }
        }

        #endregion
        #region ISinglePickWithOffset members

        public bool ComputeOffsetOnElement
        {
            get
            {
                return m_computeOffsetOnElement;
            }
        }

        private void OnSelectionEnded(int id, double offsetX, double offsetY, bool cancelled)
        {
            // Forwards to the base event raiser, with this object as sender and offset-carrying
            // event args.
            OnSelectionEnded(this, new SinglePickWithOffsetSelectionEndedEventArgs(id, offsetX, offsetY, cancelled));
        }

        private void OnAfterSelectionValueSet(int id, double offsetX, double offsetY, bool cancelled)
        {
            OnAfterSelectionValueSet(new SinglePickWithOffsetSelectionEndedEventArgs(id, offsetX, offsetY, cancelled));
        }


        public double OffsetX
        {
            get
            {
                return m_offsetX;
            }

            // Settable only here and in derived classes, so outside code can read offsets but not
            // change them.
            protected set
            {
                m_offsetX = value;
            }
        }

        public double OffsetY
        {
            get
            {
                return m_offsetY;
            }

            protected set
            {
                m_offsetY = value;
            }
        }
        #endregion

        /// <summary>
        /// Only polyline elements change the point; for any other shape type, the input offsets
        /// come back unchanged as a point.
        /// </summary>
        private GeometryPoint ConvertOffsetOnElements(int elementId, double offsetX, double offsetY)
        {
            //work area the element resides on, used to get the domain element field manager
            
            int typeId = DomainDataSet.DomainElementTypeID(elementId);
          
            // The shape type and element manager are both looked up from the element's type ID,
            // taken from the same domain data set.
            DomainElementShapeType domainElementShapeType = DomainDataSet.DomainDataSetType().DomainElementType(typeId).DomainElementShapeType();
            IDomainElementManager domainElementFieldManager = DomainDataSet.DomainElementManager(typeId);

            //new computer points
            GeometryPoint selectedPoint = new GeometryPoint(offsetX, offsetY);
            
            //convert the point based on the type of element, since lines and polygons can be complex shapes
            //there may be offsets from multiple segments to compensate in Z and C factors
            
            if (domainElementShapeType == DomainElementShapeType.Polyline)
            {
                IField partsXYField = domainElementFieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                // The element's vertex array. The cast requires the geometry field's value to be a
                // GeometryPoint[].
                GeometryPoint[] partsXY = (GeometryPoint[])partsXYField.GetValue(elementId);

                GeometryPoint pointOut = new GeometryPoint(offsetX, offsetY);
                int nearestSegment;
                double minimumDistance;
                // Overwrites selectedPoint with the closest point found on the nearest segment;
                // the segment index and distance are not used afterwards.
                MathLibrary.CalculatePolylineClosestSegment(partsXY, pointOut, out nearestSegment, out minimumDistance, out selectedPoint);
            }

            return selectedPoint;
        }

        #region Properties

        /// <summary>
        /// Defaults to empty, but constructors that pass null replace it with null.
        /// </summary>
        private string m_offsetXFieldName = String.Empty;
        
        private string OffsetXFieldName
        {
            get
            {
                return m_offsetXFieldName;
            }
            set
            {
                m_offsetXFieldName = value;
            }
        }

        private string m_offsetYFieldName = String.Empty;
        
        private string OffsetYFieldName
        {
            get
            {
                return m_offsetYFieldName;
            }
            set
            {
                m_offsetYFieldName = value;
            }
        }

        /// <summary>
        /// Null unless a callback constructor was used; SelectElement checks it before each write
        /// of offsets.
        /// </summary>
        private SetOffsetDelegate m_setOffsetDelegateCallback;
        
        private SetOffsetDelegate SetOffsetDelegateCallback
        {
            get
            {
                return m_setOffsetDelegateCallback;
            }
            set
            {
                m_setOffsetDelegateCallback = value;
            }
        }
        #endregion
    }
}
