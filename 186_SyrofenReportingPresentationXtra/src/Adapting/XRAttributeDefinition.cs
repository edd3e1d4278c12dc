/*
 * Adapts a named, labelled attribute to the attribute-definition contract as a plain string
 * attribute with no storage unit, no type category and a validater fixed at construction. The base
 * constructor receives only the label, with empty strings for its other three arguments.
 */
using System;

using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.XtraReports.Adapting
{
    public class XRAttributeDefinition : AttributeDefinitionBase
    {
        private IChoiceValidater m_ichoicevalidater;
        private string           m_stringName;

        /// <summary>
        /// The name is held in this class rather than passed to the base, and Label is assigned
        /// again after the base constructor has run.
        /// </summary>
        public XRAttributeDefinition(string name, string label) :
            base(label, string.Empty, string.Empty, string.Empty)
        {
            Label = label;
            m_stringName = name;
            // The validater comes from the current factory's None() and is never replaced
            // afterwards.
            m_ichoicevalidater = ChoiceValidaterFactory.Current.None();
        }

        public override string      Name             {get {return m_stringName;}}
        public override Unit        StorageUnit      {get {return Unit.None;}}
        public override Type        Type             {get {return typeof(string);}}
        public override string      TypeCategory     {get {return string.Empty;}}
        public override IChoiceValidater Validater   {get {return m_ichoicevalidater;}}
    }
}
