/*
 * Supplies the SWMM 5.1 variant of the dynamic results. It fills the subcatchment and link
 * attribute maps from the Header51 result-type lists and lazily creates the 5.1 result facades.
 * SWMMResultReader selects this class with the same 51000-and-above threshold it used to pick
 * Header51, and HeaderV51 casts Header to that type.
 */
using System.Collections;

using Syrofen.Calculations.SWMMResultReader;


namespace Syrofen.Calculations.SWMMResultReader.Swmm51
{
    public class DynamicResults51 : DynamicResults
    {
        public DynamicResults51(HeaderSection headerSection, int byteBeginOffset)
            : base(headerSection, byteBeginOffset)
        {

        }

        /// <summary>
        /// Passes 8 where the 5.0 class passes 6; the link map passes 5 in both variants.
        /// </summary>
        protected override void InitializeSubcatchmentAttributeMap()
        {
            subcatchmentAttributeMap = new System.Collections.Hashtable();
            InitializeElementAttributeMap(subcatchmentAttributeMap,
                                          new System.Collections.ArrayList(HeaderV51.SubcatchmentResultsType),
                                          8, out subcatchmentWQAttributeIndices);
        }

        protected override void InitializeLinkAttributeMap()
        {
            linkAttributeMap = new System.Collections.Hashtable();
            InitializeElementAttributeMap(linkAttributeMap,
                                          new System.Collections.ArrayList(HeaderV51.LinkResultsType),
                                          5, out linkWQAttributeIndices);
        }

        public override LinkResultFacade LinkResult
        {
            get
            {
                if (linkResult == null)
                {
                    linkResult = new LinkResultFacade51(this);
                }
                return linkResult;
            }
        }

        /// <summary>
        /// Created on the first read, and the same instance is returned on every later read.
        /// </summary>
        public override SubcatchmentResultFacade SubcatchmentResult
        {
            get
            {
                if (subcatchmentResult == null)
                {
                    subcatchmentResult = new SubcatchmentResultFacade51(this);
                }
                return subcatchmentResult;
            }
        }

        private Header51 HeaderV51
        {
            get { return (Header51)Header; }
        }


        private LinkResultFacade51 linkResult = null;


    }
}
