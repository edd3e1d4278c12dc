/*
 * Exports a catch basin as a LandXML inlet structure on top of the gravity structure export,
 * reading each value from the node data loader for the current element. Some attributes are
 * written only in certain cases: the surface slope depends on the inlet location, the gutter
 * dimensions on a depressed gutter, and box or circular dimensions on the structure type. When
 * results exist and GVFEngine is active, the bypassed total flow is written as carryover flow.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
	public class LandXmlCatchBasinExporter : LandXmlGravityStructureExporter
	{
		#region constructor
		public LandXmlCatchBasinExporter( IDomainDataSet dataSet, List< IUserNotification > listUserNotification,
				bool hasResults, NodeDataLoader nodeDataLoader, GravityStructureDataLoader structureDataLoader, PipeNetworkManager manager, string calcEngine )
			: base( DomainElementType.CatchBasinElementManager, dataSet, listUserNotification, hasResults,
							 nodeDataLoader, structureDataLoader, manager, calcEngine )
		{
		}
		#endregion

		#region LandXmlNodeExporter override methods

		protected override void InitializeFieldsAndReaders()
		{
			base.InitializeFieldsAndReaders();
		}

		protected override void LoadData()
		{
			base.LoadData();

			LandXmlDomElement.SetValue( "StructType", StructLandXmlElement.StructType.Inlet );

			// These values are unboxed as double, so each of these node fields must hold a double
			// for the current id.
			LandXmlDomElement.SetValue( "additionalflow", (double)NodeDataLoader.GetValue("SystemFlows_AdditionalFlow", CurrentID) );
			LandXmlDomElement.SetValue( "externalcarea", (double)NodeDataLoader.GetValue("SystemFlows_ExternalCArea", CurrentID) );
			LandXmlDomElement.SetValue( "externaltc", (double)NodeDataLoader.GetValue("SystemFlows_ExternalTc", CurrentID) );

			int inletLocation = (int)NodeDataLoader.GetValue( "InletLocation", CurrentID );
			// Only an inlet location of 0 writes the longitudinal slope; any other value leaves
			// slopesurf unset.
			if( 0 == inletLocation )
			{
				LandXmlDomElement.SetValue( "slopesurf", (double)NodeDataLoader.GetValue("OnGradeType_LongitudinalSlope", CurrentID) );
			}

			bool depressed = (bool)NodeDataLoader.GetValue("Physical_DepressedGutter", CurrentID);
			if( depressed )
			{
				LandXmlDomElement.SetValue( "gutterslope", (double)NodeDataLoader.GetValue("Physical_GutterCrossSlope", CurrentID) );
				LandXmlDomElement.SetValue( "gutterwidth", (double)NodeDataLoader.GetValue("Physical_GutterWidth", CurrentID) );
			}

			GravityStructureType sType = (GravityStructureType)NodeDataLoader.GetValue("GravityStructureType", CurrentID);

			// Any type other than Box, not only circular, is written as CIRCULAR with the circular
			// diameter.
			if( sType == GravityStructureType.Box )
			{
				LandXmlDomElement.SetValue( "inletshape", "BOX" );
				LandXmlDomElement.SetValue( "boxinletlength", (double)NodeDataLoader.GetValue("BoxStructureType_Length", CurrentID) );
				LandXmlDomElement.SetValue( "boxinletwidth", (double)NodeDataLoader.GetValue("BoxStructureType_Width", CurrentID) );
			}
			else
			{
				LandXmlDomElement.SetValue( "inletshape", "CIRCULAR" );
				LandXmlDomElement.SetValue( "circularinletdiameter", (double)NodeDataLoader.GetValue("CircularStructureType_Diameter", CurrentID) );
			}
			
			// Carryover flow is written only when results exist and the active engine is
			// GVFEngine; under any other engine the attribute is left unset.
			if ( HasResults )
			{
				string nameCalcEngine = NumericalEngineTypeName;
				if ( nameCalcEngine.Equals( "GVFEngine" ) )
				{
					double byPassedFlow = (double)NodeDataLoader.GetValue("GVFBypassedFlowResults_BypassedTotalFlow", CurrentID);
					LandXmlDomElement.SetValue( "carryoverflow", byPassedFlow );
				}
			}
		}

		#endregion
	}
}
