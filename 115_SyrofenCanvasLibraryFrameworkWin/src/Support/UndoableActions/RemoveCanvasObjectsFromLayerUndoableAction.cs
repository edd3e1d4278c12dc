/*
 * Undoable action that removes a set of canvas objects from their layers and restores them on
 * undo. Each removal reports whether it succeeded, and a list of flags parallel to the object
 * array records each result. Undo restores only the objects whose flag is set, and the label shows
 * how many removals succeeded. Redo runs the removal pass again and overwrites the flags.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    public class RemoveCanvasObjectsFromLayerUndoableAction : UndoableActionBase 
    {
        #region Constructors

        public RemoveCanvasObjectsFromLayerUndoableAction(ICanvasDrawingControl canvasDrawingControl, ICanvasObject[] canvasObjects, bool forceRemove)
        {
            m_canvasDrawingControl = canvasDrawingControl;
            m_canvasObjects = canvasObjects;
            m_forceRemove = forceRemove;

            //A list is used here, because the removal of an object can fail,
            //so its better to keep track of the success of removing the object.
            m_wasRemovedList = new List<bool>(new bool[canvasObjects.Length]);
        }

        #endregion

        #region Properties

        /// <summary>
        /// <see cref="UndoableActionBase.Label"/>
        /// </summary>
        public override string Label
        {
            // Before the first do the count is 0, so the label shows zero until then.
            get { return TextManager.Current["RemoveCanvasObjectsFromLayerUndoableAction_Label", ValidRemovedCount.ToString(CultureInfo.CurrentCulture)]; }
        }

        protected ICanvasDrawingControl CanvasDrawingControl
        {
            get { return m_canvasDrawingControl; }
        }

        protected ICanvasObject[] CanvasObjects
        {
            get { return m_canvasObjects; }
        }

        protected bool ForceRemove
        {
            get { return m_forceRemove; }
        }

        #endregion

        #region Methods

        protected void RemoveCanvasObjectsFromLayer()
        {
            for (int i = 0; i < CanvasObjects.Length; i++)
            {
                // Each result is stored at the same index as its object, so the flag list must
                // stay as long as the object array; ForceRemove is passed unchanged to every
                // object.
                WasRemovedList[i] = CanvasObjects[i].RemoveFromLayer(ForceRemove);
            }
            // The count is recomputed after every pass. With three objects where the second
            // refuses, the flags are [true,false,true] and the count is 2.
            UpdateValidRemovedCount();
        }

        protected void RestoreCanvasObjectsToLayer()
        {
            for (int i = 0; i < CanvasObjects.Length; i++)
            {
                // Objects whose flag is false are skipped, so undo does not restore an object that
                // stayed on its layer.
                if(WasRemovedList[i])
                {
                    CanvasObjects[i].RestoreToLayer();
                }
            }
        }

        protected override void DoActionBasic()
        {
            RemoveCanvasObjectsFromLayer();
        }

        protected override void UndoActionBasic()
        {
            RestoreCanvasObjectsToLayer();
        }

        protected override void RedoActionBasic()
        {
            RemoveCanvasObjectsFromLayer();
        }

        protected override void DoSucceeded()
        {
            base.DoSucceeded();

            if (CanvasDrawingControl != null)
            {
                CanvasDrawingControl.Redraw();
            }
        }

        #endregion

        #region Implementation

        private List<bool> WasRemovedList
        {
            get { return m_wasRemovedList; }
        }

        private int ValidRemovedCount 
        {
            get { return m_validRemovedCount; }
            set { m_validRemovedCount = value; }
        }

        /// <summary>
        /// Resets to zero and then counts the true flags, so the value reflects only the last
        /// removal pass.
        /// </summary>
        private void UpdateValidRemovedCount()
        {
            ValidRemovedCount = 0;
            WasRemovedList.ForEach(delegate(bool wasRemoved) { if (wasRemoved) { ValidRemovedCount++; } });
        }

        #endregion

        #region Fields

        private readonly ICanvasDrawingControl m_canvasDrawingControl;
        private readonly ICanvasObject[] m_canvasObjects;
        private readonly bool m_forceRemove;
        private readonly List<bool> m_wasRemovedList;
        private int m_validRemovedCount;

        #endregion
    }
}
