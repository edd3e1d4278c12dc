/*
 * Supplies the SWMM 5.0 variant of the dynamic results. It fills the subcatchment and link
 * attribute maps from the Header50 result-type lists and creates the 5.0 result facades on first
 * request. SWMMResultReader selects this class with the same below-51000 test it used to pick
 * Header50, and HeaderV50 casts Header to that type.
 */
using System.Collections;

using Syrofen.Calculations.SWMMResultReader;


namespace Syrofen.Calculations.SWMMResultReader.Swmm50
{
    public class DynamicResults50 : DynamicResults
    {
        public DynamicResults50(HeaderSection headerSection, int byteBeginOffset)
            : base(headerSection, byteBeginOffset)
        {

        }

        /// <summary>
        /// Passes 6 where the 5.1 class passes 8, and receives the water-quality attribute indices
        /// through the out field.
        /// </summary>
        protected override void InitializeSubcatchmentAttributeMap()
        {
            subcatchmentAttributeMap = new System.Collections.Hashtable();
            InitializeElementAttributeMap(subcatchmentAttributeMap,
                                          new System.Collections.ArrayList(HeaderV50.SubcatchmentResultsType),
                                          6, out subcatchmentWQAttributeIndices);
        }

        protected override void InitializeLinkAttributeMap()
        {
            linkAttributeMap = new System.Collections.Hashtable();
            InitializeElementAttributeMap(linkAttributeMap,
                                          new System.Collections.ArrayList(HeaderV50.LinkResultsType),
                                          5, out linkWQAttributeIndices);
        }

        /// <summary>
        /// Built on first access and reused afterwards, so every caller shares one facade instance.
        /// </summary>
        public override LinkResultFacade LinkResult
        {
            get
            {
                if (linkResult == null)
                {
                    linkResult = new LinkResultFacade50(this);
                }
                return linkResult;
            }
        }

        public override SubcatchmentResultFacade SubcatchmentResult
        {
            get
            {
                if (subcatchmentResult == null)
                {
                    subcatchmentResult = new SubcatchmentResultFacade50(this);
                }
                return subcatchmentResult;
            }
        }

        private Header50 HeaderV50
        {
            get { return (Header50)Header; }
        }


        private LinkResultFacade50 linkResult = null;
    }
}
