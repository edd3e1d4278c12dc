/*
 * Fixes an editor model to exactly one element: Count is 1, Position is 0, and every index maps to
 * that element. Adding and removing throw, and Commit only ends the current edit and reports one
 * element. Field definitions are built in the constructor after the element is stored, so element
 * access is available while they are set up.
 */
using System;
using System.Collections;

using Syrofen.Framework.Controls;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
namespace Syrofen.Framework.Adapting
{
	public abstract class SingleElementEditorModelBase :
        UndoableElementEditorModelBase,
        IElementEditorModel,
        IDisconnectedElementEditorModelInternal
	{
        #region Public Methods
        
        #region Construction and Finalization
        
        /// <summary>
        /// Passes no numeric presentation manager.
        /// </summary>
        public SingleElementEditorModelBase(string asName, object aoElement) :
            this(asName, null, aoElement)
        {}
        
        public SingleElementEditorModelBase(string asName, NumericPresentationManager anpm, object aoElement) :
            base(asName, anpm)
        {
            m_objectElement = aoElement;
            InitializeFieldDefinitions();
        }
        #endregion

        #region Properties
        
        public virtual bool AllowEdit
        {
            get{return true;}
        }
        
        public bool AllowNew
        {
            get{return false;}
        }

        public bool AllowRemove
        {
            get{return false;}
        }
        
        public int Count
        {
            get{return 1;}
        }
        
		public override int Position
		{
			get { return 0;}
			// Any value other than 0 throws ArgumentException; setting 0 does nothing, so no edit
			// cycle or PositionChanged runs.
			set {if (value != 0) {throw new System.ArgumentException();}}
		}
        #endregion

        public int AddNew()
        {
            throw new InvalidOperationException();
        }
        
        public virtual int Commit()
        {
            EndEdit();
            // Returns 1 whether or not anything was edited; there is no manager to send changes
            // to.
            return 1;
        }

        public void RemoveIndices(IList aindices)
        {
            throw new InvalidOperationException();
        }

        void IDisconnectedElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
        {
            NotifyValueSet(fieldDefinitionBase);
        }
        #endregion
        
        #region Internal Properties
        protected object Element
        {
            get{return m_objectElement;}
        }

        protected override string LabelKey
        {
            get{return Name;}
        }
        #endregion
        #region Internal Methods
        protected override object ElementAt(int aiIndex)
        {
            // The index is ignored; every position yields the single element.
            return Element;
        }
        
		protected override void NotifyModifiedItemsChanged(int aiPosition)
		{
			//No changes on modification
		}
        #endregion

        #region Member Variables
        private object m_objectElement;
        #endregion
	}
}
