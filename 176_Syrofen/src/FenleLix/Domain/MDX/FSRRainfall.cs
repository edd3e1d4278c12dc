/*
 * Stores the rainfall parameters Region, M5-60, RatioR and ReturnPeriod under DesignCriteria:
 * Region is text and the other three are doubles starting at 0.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class FSRRainfall : Element
    {
        public const string REGION = "Region";
        public const string M560 = "M5-60";
        public const string RATIOR = "RatioR";
        public const string RETURNPERIOD = "ReturnPeriod";

	    public const string ENGLAND_WALES = "England and Wales";
        public const string SCOTLAND_IRELAND = "Scotland and Ireland";
	
        public FSRRainfall() : base("FSRRainfall") 
		{
			// Label is filled from Name after the base constructor has run, so the element is
			// labelled with its own element name.
			Label = Name;
		}

        protected override void InitializeAttributeDefinitions()
        {
            AddStringAttribute(REGION, "");
            AddDoubleAttribute(M560, 0, false);
            AddDoubleAttribute(RATIOR, 0, false);
            AddDoubleAttribute(RETURNPERIOD, 0, false);
        }

        protected override void InitializeChildElements(){}
    }
}
