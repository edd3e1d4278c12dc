/*
 * Collection field definition for customer demand that can be shown but never changed. It reports
 * a collection count of 0 and shows a fixed resource text in tabular reports. Every setter and the
 * old-value caching hook are overridden with empty bodies. EditStatus always reads ReadOnly and
 * ignores assignments.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerDemandCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        public CustomerDemandCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType,
                                                       IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue,
                                                       CollectionEventArgs arguments)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue, arguments)
        {}

        /// <summary>
        /// Reports 0 for every index, regardless of how many items the collection holds.
        /// </summary>
        public override int CollectionCountAt(int aintIndex)
        {
            return 0;
        }

        public override string GetTabularReportDisplayValue(int aintPosition)
        {
            return TextManager.Current["propertyGridCollection"];
        }

        /// <summary>
        /// These overrides have empty bodies, so single, bulk, positional, local and basic writes
        /// through this definition all leave the data unchanged.
        /// </summary>
        public override void SetValue(int aid, object aoValue)
        {}

        public override void SetValues(SetValuesOperation operation, object newValue)
        {}

        public override void SetValueAt(int aposition, object avalue)
        {}

        protected override void SetValueBasic(int aid, object avalue)
        {}

        protected override void SetAttributeValue(int aid, bool makeLocal, object avalue)
        {}

        protected override void SetAttributeValue(int aid, object avalue)
        {}

        protected override void SetLocalEditValue(int aid, object avalue)
        {}

        protected override void CacheEditValueOld(int aid)
        {}

        /// <summary>
        /// Gets or sets the status of the edit.
        /// </summary>
        protected override EditStatus EditStatus
        {
            // Always ReadOnly, and the empty setter discards any status the base tries to assign.
            get
            {
                return EditStatus.ReadOnly;
            }
            set
            {}
        }
    }
}
