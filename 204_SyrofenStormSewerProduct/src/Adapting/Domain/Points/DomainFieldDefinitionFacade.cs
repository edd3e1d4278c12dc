/*
 * Serves per-element values for the rows of a domain element editor model through a delegate
 * supplied by the caller, not through a stored attribute. GetValueAt and GetValue both map a row
 * position to an element id. Rows with no element get the default null value. Other rows are read
 * through the base machinery, and any exception is logged at Caution level and answered with the
 * default null value.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Adapting.Domain.Points
{
	/// <summary>
	/// Field definition whose values are supplied per element by a label value delegate.
	/// </summary>
	/// <remarks>Tagging interface resource.</remarks>
	public class DomainFieldDefinitionFacade : DomainFieldDefinition
	{
		public DomainFieldDefinitionFacade(IElementEditorModel aeditormodel, FieldDelegate afieldDelegate,
			string aname) : base(aeditormodel, afieldDelegate, aname)
		{ _name = aname; }

        public DomainFieldDefinitionFacade(IElementEditorModel aeditormodel, IField anattribute, string aname,
			object adefaultValue) : base(aeditormodel, anattribute, aname, adefaultValue)
		{ _name = aname; }

        public override object GetValueAt(int aposition)
        {
            return GetValue(aposition);
        }

        public override object GetValue(int aposition)
        {
            int idElement = ((IDomainElementEditorModel)this.EditorModel).ElementIdAt(aposition);
            if (idElement == ElementEditorModelBase.NO_ID)
            {
                return DefaultNullValue();
            }
            try
            {
                return GetValueBasic(aposition);
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Caution, this, "GetValue (" + Name + ")", ex.Message);
                return DefaultNullValue();
            }
        }

        /// <summary>
        /// Must be assigned before GetAttributeValue runs. It receives this definition, the row
        /// position and that row's element id.
        /// </summary>
        public GetLabelValueDelegate GetLabelValueDelegate { get; set; }

        public override string Name
		{ get{ return _name; }}

		
		/// <summary>
		/// The parameter is treated as a row position, not an element id. It is resolved to the
		/// element id again here so the delegate gets both values.
		/// </summary>
		protected override object GetAttributeValue(int aposition)
		{
			int idElement = ((IDomainElementEditorModel)EditorModel).ElementIdAt(aposition);
			return GetLabelValueDelegate(this, aposition, idElement);
		}

		private string _name;
	}
}
