/*
 * One row of a depth-flow table: Depth and Outflow doubles plus an Index int, all defaulting to
 * zero, with no child elements.
 */
using System;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class DepthFlow : Element
    {
        #region Constants


        public const string DEPTH = "Depth";
        public const string OUTFLOW = "Outflow";
        public const string INDEX = "Index";



        #endregion

        #region Constructors

        public DepthFlow(string name)
            : base(name)
        {
        }

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(DEPTH, 0.0);
            AddDoubleAttribute(OUTFLOW, 0.0);
            // Only Index is given the extra true argument, as Pipe's Index attribute also is.
            AddIntAttribute(INDEX, 0, true);
        }



        protected override void InitializeChildElements()
        {
           // No Child Elements...
        }
        #endregion

     }

}
