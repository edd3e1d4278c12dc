/*
 * Computes system head curves for a pump combination through the numerical engine and turns the
 * results into one flow field and one head field per time step. Compute returns false on failure.
 * An engine fatal error replaces the project's user notifications with the engine's, and any other
 * exception passes its message out. In both cases FlowFields and HeadFields are left as they were.
 * The engine is the base NumericalEngine cast to ISystemHeadCurveGenerator, so it must implement
 * that interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class CombinationPumpSystemHeadCurveGraphModel : SystemHeadCurveGraphModel
	{
		//
		// Fields
		//
		private IProject m_project;

		//
		// Constructor
		//
		public CombinationPumpSystemHeadCurveGraphModel( IDomainProject domainProject, GeneralCurveElementBase curveElement, INumericalEngine numericalEngine, ILicenseProvider licenseProvider ) : base( domainProject.DomainDataSet, domainProject.NumericPresentationManager, curveElement, numericalEngine, licenseProvider )
		{
			m_project = domainProject;
		}

		//
		// Methods
		//
		public bool Compute( int id, double flow, int numberOfIntervals, int [] timeSteps, int [] pumpStationPumpIds, out string errorMessage )
		{
			// Stays null on success and on an engine fatal error; only other exceptions set it.
			errorMessage = null;

			try
			{
				// License information is passed on only when the engine is also an
				// IWaterNumericalEngine.
				if (SystemHeadCurveGenerator is IWaterNumericalEngine)
				{
					((IWaterNumericalEngine) SystemHeadCurveGenerator).SetLicensingInfo(this.XMLicense);
				}

				SystemHeadCurveGenerator.CalculateSystemHeadCurve( id, flow, numberOfIntervals, timeSteps, pumpStationPumpIds );
			}
			catch ( EngineFatalErrorException ex )
			{
				// Clearing before adding leaves only the engine's notifications in the manager
				// when it is refreshed.
				m_project.UserNotificationManager.Clear();
				m_project.UserNotificationManager.AddRange( new ArrayList( ex.UserNotifications ) );
				m_project.UserNotificationManager.Refresh();

				return false;
			}
			catch ( Exception ex )
			{
				errorMessage = ex.Message;
				return false;
			}


			// Arrays are sized from timeSteps. For timeSteps {0, 3600}, fields "0" and "1" get the
			// engine's values for times 0 and 3600, so field names are positions, not times.
			FlowFields = new GeneralCurveFlowUnitizedField[ timeSteps.Length ];
			HeadFields = new GeneralCurveHeadUnitizedField[ timeSteps.Length ];
			for ( int i = 0; i < timeSteps.Length; i++ )
			{
				double[] flowValues = SystemHeadCurveGenerator.GetXValuesForTime( timeSteps[ i ] );
				double[] headValues = SystemHeadCurveGenerator.GetYValuesForTime( timeSteps[ i ] );

				FlowFields[i] = new GeneralCurveFlowUnitizedField(i.ToString());
				FlowFields[i].SetValues(flowValues);
				
				HeadFields[i] = new GeneralCurveHeadUnitizedField(i.ToString());
				HeadFields[i].SetValues(headValues);
			}

			return true;
		}

		//
		// Properties
		//
		private ISystemHeadCurveGenerator SystemHeadCurveGenerator
		{
			get
			{
				return ( ISystemHeadCurveGenerator )NumericalEngine;
			}
		}
	}
}
