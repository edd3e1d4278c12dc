using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    #region UserDefinedLengthWrapperUnitizedFieldDefinition Class
    /// <summary>
    /// Length field that shows the user-defined length when Physical_IsUserDefinedLength is true,
    /// and the drawn geometry's scaled length otherwise. It is only editable in the user-defined
    /// case.
    /// </summary>
    public class UserdefinedLengthWrapperUnitizedFieldDefinition : UnitizedDomainFieldDefinition
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aeditormodelParent">Editor model that has parent field with changing property-grid edit values.</param>
        /// <param name="afieldParent">Field that is parent of the one we are creating.
        /// The field that we are creating will unitize the value of the parent field. i.e. witch inches to feet</param>
        /// <param name="astringParentFieldName">Name of parent field that exists on a class that derives from
        /// <see cref="DomainElementEditorModelBase"/></param>
        /// <param name="aformatter">Numeric formatter that controls numeric formatting.</param>
        /// <param name="amanager">Manager that manages the elements of the parent field's editor model.</param>
        public UserdefinedLengthWrapperUnitizedFieldDefinition(IElementEditorModel aeditormodelParent, IField afieldParent, string astringParentFieldName, object avalueDefault,
                                                                NumericFormatter aformatter, IDomainElementManager amanager) :
                                                                    base(aeditormodelParent, afieldParent, astringParentFieldName, avalueDefault, aformatter)
        {
            // Only one manager is set per constructor. ScaledLengthField tries the domain manager
            // first, then the prototype manager.
            m_manager = amanager;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aeditormodelParent">Editor model that has parent field with changing property-grid edit values.</param>
        /// <param name="afieldParent">Field that is parent of the one we are creating.
        /// The field that we are creating will unitize the value of the parent field. i.e. witch inches to feet</param>
        /// <param name="astringParentFieldName">Name of parent field that exists on a class that derives from
        /// <see cref="DomainElementEditorModelBase"/></param>
        /// <param name="aformatter">Numeric formatter that controls numeric formatting.</param>
        /// <param name="amanager">Manager that manages the elements of the parent field's editor model.</param>
        public UserdefinedLengthWrapperUnitizedFieldDefinition(IElementEditorModel aeditormodelParent, IField afieldParent, string astringParentFieldName, object avalueDefault,
                                                                NumericFormatter aformatter, IPrototypeDomainElementManager amanager) :
            base(aeditormodelParent, afieldParent, astringParentFieldName, avalueDefault, aformatter)
        {
            m_managerPrototype = amanager;
        }
        #endregion

        #region Overrides

        /// <exclude/>
        public override bool GetReadOnlyAt(int aposition)
        {
            bool retVal = base.GetReadOnlyAt(aposition);

            if (!retVal)
            {
                // When the base allows editing, the field is still read-only unless the element
                // has user-defined length turned on.
                return !(bool)((IPositioningFieldDefinition)HasUserDefinedLengthFieldDefinition).GetValueAt(aposition);
            }

            return retVal;
        }

        /// <exclude />
        /// <summary>
        /// Get the notes property for this field.
        /// </summary>
        public override string Notes
        {
            get
            {
                // Uses the flag's current Value, not a per-position value.
                if ((bool)HasUserDefinedLengthFieldDefinition.Value)
                {
                    return Attribute.Notes;
                }

                return ScaledLengthField.Notes;
            }
        }

        /// <summary>
        /// Overridable method that allows derived classes decide on the actual attribute value to return.
        /// If this field is has user defined length, it uses that attribute.  Otherwise it does the geometric 
        /// scaled length.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            if (!(bool)((IDomainFieldDefinition)HasUserDefinedLengthFieldDefinition).GetValue(aid))
            {
                // Label is switched on each read, so the shown label follows whichever source
                // supplied the value.
                Label = ScaledLengthField.Label;
                return ScaledLengthField.GetValue(aid);
            }
            else
            {
                Label = Attribute.Label;
                return Attribute.GetValue(aid);
            }
        }

        /// <summary>
        /// Overridable method that allows derived classes to set the actual attribute value.
        /// In this case we are wrapping HasUserDegignedLength and a geometric scaled length.
        /// If HasUserDefinedLength == true then we will change the Conduit Length when we set
        /// this field.  We don't have to worry about undo/redo because each field is
        /// editing only one editor model at a time, and this editor model's changes
        /// are already subject to undo/redo.  We just do the same a normal field.
        /// </summary>
        protected override void SetAttributeValue(int aid, object avalue)
        {
            if ((bool)((IDomainFieldDefinition)HasUserDefinedLengthFieldDefinition).GetValue(aid) == true)
            {
                Label = Attribute.Label;
                ((IEditField)Attribute).SetValue(aid, avalue);
            }
            else
            {
                // A drawn length comes from geometry, so the value is not stored. Only the label
                // is updated.
                Label = ScaledLengthField.Label;
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Manager of the elements of the parent field's editor model.
        /// </summary>
        private IDomainElementManager DomainElementManager
        {
            get { return m_manager; }
        }

        /// <summary>
        /// Prototype manager of the elements of the parent field's editor model.
        /// </summary>
        private IPrototypeDomainElementManager PrototypeDomainElementManager
        {
            get { return m_managerPrototype; }
        }

        /// <summary>
        /// A Field representing HasUserDefinedLength.
        /// </summary>
        private IBindingFieldDefinition HasUserDefinedLengthFieldDefinition
        {
            get
            {
                if (m_bindingfielddefinitionHasUserDefinedLength == null)
                {
                    // The cast requires the parent editor model to derive from
                    // DomainElementEditorModelBase. The lookup is cached after the first call.
                    m_bindingfielddefinitionHasUserDefinedLength = ((DomainElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed(@"Physical_IsUserDefinedLength");
                }

                return m_bindingfielddefinitionHasUserDefinedLength;
            }
        }

        private IField ScaledLengthField
        {
            get
            {
                const string STRING_HMIGEOMETRYSCALEDLENGTH = @"HMIGeometryScaledLength";
                const string STRING_HMIDATASETGEOMETRY = @"HmiDataSetGeometry";

                if (m_fieldScaledLength == null)
                {
                    // If neither manager is set, this stays null and is looked up again on every
                    // access.
                    if (DomainElementManager != null)
                        m_fieldScaledLength = DomainElementManager.DomainElementField(STRING_HMIGEOMETRYSCALEDLENGTH, STRING_HMIDATASETGEOMETRY);
                    else if (PrototypeDomainElementManager != null)
                        m_fieldScaledLength = PrototypeDomainElementManager.PrototypeDomainElementField(STRING_HMIGEOMETRYSCALEDLENGTH, STRING_HMIDATASETGEOMETRY);
                }

                return m_fieldScaledLength;
            }
        }


        #endregion

        #region Variables

        private IDomainElementManager m_manager;
        private IPrototypeDomainElementManager m_managerPrototype;

        private IBindingFieldDefinition m_bindingfielddefinitionHasUserDefinedLength;

        private IField m_fieldScaledLength = null;

        #endregion
    }

    #endregion
}
