/*
 * Converts storm sewer solver warnings into user notifications tagged with the engine input's
 * active scenario. AddWarningMessage handles two warning keys itself: it reads an IDataHeader from
 * the first argument, builds a CalculationUserNotification, adds it to the inherited
 * WarningMessages list and returns. Every other key falls through to the base manager.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading
{
	public class StormSewerHHSolverMessageManager : HHSolverMessageManager
	{
		public StormSewerHHSolverMessageManager( INumericalEngineInput engineInput )
			: base( engineInput )
		{
		}

		public override void AddWarningMessage( WarningMessageKeys message, params object[] args )
		{
			CalculationUserNotification notification = null;
			// The scenario is read once per call, so each notification built below carries the
			// same scenario.
			int activeScenario = EngineInput.ActiveScenario;


			
			switch ( message )
			{
				case WarningMessageKeys.OutletReverseFlowConditionsForHeadwater:
					// Callers must pass the reported element's header as the first argument for
					// this key.
					var headwaterHeaderData = args[ 0 ] as IDataHeader;

					// The header ID is signed: its absolute value is the element ID, and the sign
					// chooses the culvert or overtopping-weir message for a pipe (a conduit domain element).
					if ( EngineInput.DomainDataSet.ModelingElementType( Math.Abs( headwaterHeaderData.ID ) ) == ModelingElementType.DomainElement
					  && EngineInput.DomainDataSet.DomainElementTypeID( Math.Abs( headwaterHeaderData.ID ) ) == (int) DomainElementType.ConduitElementManager )
					{
                        // Any ID that is not positive, including zero, takes the overtopping-weir
                        // branch; for example, ID -12 reports element 12 as a weir.
                        if(headwaterHeaderData.ID > 0)
                            notification = new CalculationUserNotification(
                                3 , NotificationLevel.Information
                                , "OutletReverseFlowConditionsForHeadwater_Culvert_STSW" , "HHInformation"
                                , Math.Abs( headwaterHeaderData.ID ) , string.Empty , activeScenario
                                , new object[ 0 ] , new Unit[ 0 ] , new string[ 0 ] , -1 );
                        else
                            notification = new CalculationUserNotification(
                                3 , NotificationLevel.Information
                                , "OutletReverseFlowConditionsForHeadwater_OvertoppingWeir_STSW" , "HHInformation"
                                , Math.Abs( headwaterHeaderData.ID ) , string.Empty , activeScenario
                                , new object[ 0 ] , new Unit[ 0 ] , new string[ 0 ] , -1 );

						// Only the pipe notifications set this flag; the other branch leaves it
						// unset.
						notification.ExcludeFromDuplicateProcessing = true;

						WarningMessages.Add( notification );
					}
					else
					{
			        	// Elements that are not conduit domain elements get this message, still
			        	// keyed by the absolute header ID.
			        	notification =
                            new CalculationUserNotification(
				    			2 , NotificationLevel.Information
                                , "OutletReverseFlowConditionsForHeadwater_COS_STSW" , "HHInformation"
					            , Math.Abs(headwaterHeaderData.ID), string.Empty , activeScenario
                                , new object[ 0 ] , new Unit[ 0 ] , new string[ 0 ] , -1 );

				    	WarningMessages.Add( notification );
					}
					// Returning here keeps the base handler from also processing this key.
					return;

				case WarningMessageKeys.NetworkCycleExists:
                	var cycleErrorHeaderData = args[0] as IDataHeader;
            	    // Unlike the branches above, the header ID is used as it stands, and the
            	    // message key is the enum name. One unitless argument is passed with a single
            	    // string slot.
            	    notification = new CalculationUserNotification( 6 , NotificationLevel.Warning ,
                                                                message.ToString() , "HHWarning" ,
                                                                cycleErrorHeaderData.ID , string.Empty , activeScenario ,
                                                                new object[] { 40000 } , new Unit[] { Unit.None } , new string[ 1 ] , -1 );

					WarningMessages.Add(notification);

            	    return;

				default:
					break;
			}



			// Keys without a case above are handled by the base manager unchanged.
			base.AddWarningMessage( message , args );
		}
	}
}
