/*
 * Presents, for each element row of an element editor model, the label of a linked control
 * structure as an editable text value. The field's attribute holds a control structure id per
 * element. Reads and writes go through that id to the "Label" field of the control structure
 * manager passed in, so editing a cell renames the linked structure rather than relinking it.
 * Whether a row can be edited follows a boolean start or stop flag field of the same editor model.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.StormSewer.Adapting
{
    public class ConduitControlStructureFieldDefinition : DomainFieldDefinition
    {
        //-----------------------------------------------------------------------------
        // D E C L A R A T I O N S 
        //-----------------------------------------------------------------------------
        #region Private Variables
        private ISupportElementManager m_managerControlStructure;
        /// <summary>
        /// Chooses which flag field GetReadOnlyAt consults: true selects the start field, false the
        /// stop field. The constructor always replaces this default with its argument.
        /// </summary>
        private bool m_boolIsStartEnd = true;
        #endregion

        //-----------------------------------------------------------------------------
        // I N I T I A L I Z A T I O N S   &   D I S P O S A L S 
        //-----------------------------------------------------------------------------
        #region Constructors and Finalizer
        /// <summary>
        /// IMPORTANT: Field has to be added BEFORE IInitialize is called by editormodel
        /// </summary>
        public ConduitControlStructureFieldDefinition(IElementEditorModel aeditormodel, IField afieldAttribute, string astringName, object aobjectDefaultValue, ISupportElementManager acontrolstructuremanager, Boolean aboolIsStartEnd)
            : base(aeditormodel, afieldAttribute, astringName, aobjectDefaultValue)
        {
            m_boolIsStartEnd = aboolIsStartEnd;
            m_managerControlStructure = acontrolstructuremanager;

        }//constructor
        #endregion

        #region Override Functions
        public override void SetValue(int aid, object value)
        {
            SetAttributeValue(aid, value);
        }

        /// <summary>
        /// Positions are row indexes in the domain editor model, and ElementIdAt turns them into
        /// element ids, so the value lands on that row's linked control structure label.
        /// </summary>
        public override void SetValueAt(int aposition, object avalue)
        {
            SetValue(((IDomainElementEditorModel)EditorModel).ElementIdAt(aposition), avalue);
        }


        public override object GetValue(int aid)
        {
            return GetAttributeValue(aid);
        }

        public override object GetValueAt(int aposition)
        {
            return GetValue(((IDomainElementEditorModel)EditorModel).ElementIdAt(aposition));
        }

        /// <summary>
        /// The field as a whole reports itself editable and ignores assignments; editability is
        /// decided per row by GetReadOnlyAt instead.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return false;
            }
            set { }
        }

        /// <summary>
        /// A row is editable only when its flag reads true at the same position. For example, row 4
        /// with a false start flag returns true here and cannot be edited. Negative positions
        /// return false without reading any flag.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            if (aposition < 0)
            {
                return false;
            }

            IBindingFieldDefinition iBindingFD = null;
            if (m_boolIsStartEnd)
            {
                iBindingFD = ((DomainElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed("Physical_HasStartControlStructure");
            }
            else
            {
                iBindingFD = ((DomainElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed("Physical_HasStopControlStructure");
            }

            if ((bool)((IPositioningFieldDefinition)iBindingFD).GetValueAt(aposition))
            {
                return false;
            }

            return true;
        }

        protected override void SetLocalEditValue(int aid, object avalue)
        {
            base.SetLocalEditValue(aid, avalue);
        }

        protected override object GetLocalEditValue(int aid)
        {
            return base.GetLocalEditValue(aid);
        }

        /// <summary>
        /// Values are labels, so typed text is passed through unchanged.
        /// </summary>
        protected override object ObjectFromString(int aintIdOrPosition, string astring)
        {
            return astring;
        }
        #endregion

        /// <summary>
        /// Returns the linked structure's label when the attribute holds an id the manager knows,
        /// else an empty string. An empty label is filled before returning: for id 42 the
        /// "ControlStructureNumber" text is fetched with "42" formatted in invariant culture and
        /// written back as the label, so this read can change the model.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            if (Attribute.GetValue(aid) != null && ControlStructureManager.Exists((int)Attribute.GetValue(aid)))
            {
                int iAttributeLinkedControlStructureID = (int)Attribute.GetValue(aid);
                if(((String)LabelField.GetValue(iAttributeLinkedControlStructureID))==String.Empty)
                {
                    this.SetAttributeValue(aid, TextManager.Current["ControlStructureNumber", iAttributeLinkedControlStructureID.ToString(System.Globalization.CultureInfo.InvariantCulture)]);
                }

                return LabelField.GetValue(iAttributeLinkedControlStructureID);
            }
            else
            {
                return string.Empty;
            }

        }//GetAttributeValues()

        /// <summary>
        /// Writes the value as the label of the structure the attribute points to; the attribute
        /// itself, and so the link, is left unchanged. The attribute must hold an int id for the
        /// cast to succeed.
        /// </summary>
        protected override void SetAttributeValue(int aid, object avalue)
        {
            int iAttributeLinkedControlStructureID = (int)Attribute.GetValue(aid);
            LabelField.SetValue(iAttributeLinkedControlStructureID, avalue);

        }//SetAttributeValue()

        #region Private Read-Only Properties
        /// <summary>
        /// Looked up from the manager on every access rather than stored.
        /// </summary>
        private IEditField LabelField
        {
            get
            {
                return (IEditField)ControlStructureManager.ModelingElementField("Label");

            }
        }

        private ISupportElementManager ControlStructureManager
        {
            get
            {
                return m_managerControlStructure;
            }
        }


        #endregion
    }
}
