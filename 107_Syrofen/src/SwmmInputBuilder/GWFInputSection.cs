using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units ;

namespace Syrofen.SwmmInputBuilder
{
	/// <summary>
	/// Table section "GWF": one groundwater flow equation per subcatchment and flow type.
	/// </summary>
	public class GWFInputSection : SwmmInputTableSectionRegular
	{
		public const string SUBCATCHMENT = "Subcatchment";//subcatchment name
		/// <summary>
		/// Type of flow to which the equation applies. Possible keywords are LATERAL, for lateral GW flow, DEEP for deep GW flow. LATERAL refers to lateral groundwater seepage from the water table aquifer.
		/// </summary>
		public const string FLOW_TYPE = "Flow";//keyword
		public const string FLOW_TYPE_LATERAL = "LATERAL";//keyword
		public const string FLOW_TYPE_DEEP = "DEEP";//keyword
		/// <summary>
		/// The equation is written as text, so the field has no unit conversion.
		/// </summary>
		public const string EQUATION = "Equation";//GWF eqation written to .net, using SWMM terminology, in terms of "F1" (wt depth above aquifer) and "Df".

		public GWFInputSection() : base("GWF")
		{
			
		}

		protected override void InitializeFields()
		{
			// Empty defaults; these text fields carry no units.
			AddField(SUBCATCHMENT, "");
			AddField(FLOW_TYPE, "");
			AddField(EQUATION, "");

		}

        protected override void InitializeHeader()
        {
            //Nothing to do since the MiscSwmmInputSection's header generated via loop in base class
        }

	}
}
