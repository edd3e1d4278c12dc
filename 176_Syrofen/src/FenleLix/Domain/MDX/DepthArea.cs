/*
 * Describes a leaf element named "DepthArea" with no child elements. It holds three double
 * attributes, Depth, Area and InfArea, each defaulting to 0, and an integer Index, the only one
 * registered with true as its flag.
 */
using System;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class DepthArea : Element
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public DepthArea()
            : base("DepthArea")
        {
        }

        #region Initialize

        public const string DEPTH = "Depth";
        public const string AREA = "Area";
        public const string INFAREA = "InfArea";
        public const string INDEX = "Index";

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(DEPTH, 0, false);
            AddDoubleAttribute(AREA, 0, false);
            AddDoubleAttribute(INFAREA, 0, false);
            AddIntAttribute(INDEX, 0, true);
        }

        protected override void InitializeChildElements()
        {
            //Depth area has no children
        }

        #endregion
    }
}
