using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Adapting
{
    /// <summary>Specialization of AttributeFieldDefinition.</summary>
    /// <remarks>
    /// <para>This class does the following:</para>
    /// <list type="bullet">
    ///  <item><description>Applies the IElementEditorModel to an ICellEditorModel.</description></item>
    ///  <item><description>Specializes FieldDefinitionConsidatationTables.</description></item>
    ///  <item><description>Supports persistent attribute specific field.</description></item>
    /// </list>
    /// </remarks>
    public class GISIDDomainFieldDefinition : DomainFieldDefinition
    {
        /// <summary>
        /// Field definition that passes every set operation straight to DomainFieldDefinition. The
        /// overrides add no behaviour and only mark where changes would go.
        /// </summary>
        public GISIDDomainFieldDefinition(
          IElementEditorModel aeditormodel,
          IField anattribute,
          string aname,
          object adefaultValue)
          : base(aeditormodel, anattribute, aname, adefaultValue)
        {

        }

        #region INumericFieldDefinition Members
        /// <summary>Sets the value of a field for an existing element based on numeric id value.</summary>
        /// <remarks>
        /// <para>This should be followed by a call to IEditorModel.CommitChanges.</para>
        /// <para>The object controlling the field should fire an event causing the UI to update.</para>
        /// </remarks>
        public override void SetValue(int aid, object aoValue)
        {
            // Calls the base basic setter rather than base.SetValue, so anything extra done in
            // DomainFieldDefinition.SetValue is skipped here.
            base.SetValueBasic(aid, aoValue);
        }
        #endregion

        #region Set Value
        /// <summary>Sets the value of the field for the element with the associated ID.</summary>
        protected override void SetValueBasic(int aid, object avalue)
        {
            base.SetValueBasic(aid, avalue);
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            base.SetAttributeValue(aid, avalue);
        }

        protected override void SetAttributeValue(int aid, bool makeLocal, object avalue)
        {
            base.SetAttributeValue(aid, makeLocal, avalue);
        }

        protected override void SetLocalEditValue(int aid, object avalue)
        {
            base.SetLocalEditValue(aid, avalue);
        }
        #endregion
    }
}
