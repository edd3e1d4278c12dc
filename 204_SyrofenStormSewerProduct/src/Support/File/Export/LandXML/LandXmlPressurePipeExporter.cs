/*
 * Writes one pressure pipe into its LandXML pipe element after the link exporter base has loaded
 * the shared link data. Every pipe gets a shape and a diameter. When results exist and the engine
 * is one of four named engines, the exporter reads the flow and both bounding hydraulic grades and
 * writes each one that is not NaN. The pressure pipe loader supplies all of these values, keyed by
 * the current element ID.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	/// <summary>
	/// This defines the LandXML Exporter for pressure pipes.  
	/// </summary>
    public class LandXmlPressurePipeExporter : LandXmlLinkExporter
    {
        #region Construction
        /// <summary>
        /// Source of the diameter and result values; it is assigned once in the constructor.
        /// </summary>
        private PressurePipeDataLoader _pressurePipeDataLoader;	
        public LandXmlPressurePipeExporter(
			IDomainDataSet dataSet,
			List<IUserNotification> listUserNotification,
			bool hasResults,
			NodeDataLoader nodeLoader,
			LandXmlLinkDataLoader linkDataLoader,
			PressurePipeDataLoader pressurePipeDataLoader,
            PipeNetworkManager manager, string calcEngine)
			: base(DomainElementType.PressurePipeElementManager,
			dataSet,
			listUserNotification,
			hasResults,
			nodeLoader,
			linkDataLoader, manager, calcEngine)
		{
            _pressurePipeDataLoader = pressurePipeDataLoader;
		}
		
		
		#endregion
        #region Methods
        protected override void LoadData()
        {
            // Base link data is loaded first, and the values below are added to the same pipe
            // element.
            base.LoadData();
           
            double pipeDiameter = (double)_pressurePipeDataLoader.GetValue(
                                            "Physical_PipeDiameter", CurrentID);

            // The shape is written as the fixed value 0 for every pressure pipe, and the diameter
            // comes from the physical data.
            LandXmlDomElement.SetValue(
                                    "pipeShape", 0);
            LandXmlDomElement.SetValue(
                                    "diameter", pipeDiameter);

            if (HasResults)
            {
                string engineType = NumericalEngineTypeName;
                // Results are read only for CivilStormDynamicEngine, GVFPressureEngine, GVFEngine
                // or SwmmEngine. With any other engine name, no result attribute is written, not
                // even hasResults.
                if (engineType == "CivilStormDynamicEngine"
                    || engineType == "GVFPressureEngine"
                    || engineType == "GVFEngine"
                    || engineType == "SwmmEngine")
                {
                    double flow = (double)_pressurePipeDataLoader.GetValue(
                        "BasicFlowResults_Flow", CurrentID);
                    // The upstream RENDATIA comes from the grade line entering the pipe and the
                    // downstream one from the grade line leaving it.
                    double rendatiaUp = (double)_pressurePipeDataLoader.GetValue(
                        "BoundingHydraulicGradeResults_HydraulicGradeLineIn", CurrentID);
                    double rendatiaDown = (double)_pressurePipeDataLoader.GetValue(
                        "BoundingHydraulicGradeResults_HydraulicGradeLineOut", CurrentID);

                    LandXmlDomElement.SetValue(
                        "hasResults", true);

                    // Each NaN result is skipped on its own, so a pipe can carry flow without RENDATIA
                    // values or the reverse.
                    if (!double.IsNaN(rendatiaUp))
                    {
                        LandXmlDomElement.SetValue(
                            "rendatiaUp", rendatiaUp);
                    }
                    
                    if (!double.IsNaN(rendatiaDown))
                    {
                        LandXmlDomElement.SetValue(
                            "rendatiaDown", rendatiaDown);
                    }

                    if (!double.IsNaN(flow))
                    {
                        LandXmlDomElement.SetValue("flowIn", flow);
                    }
                }
            }
        }
        #endregion
	}
}
