/*
 * Builds the multi-line summary text shown for subnetwork results, replacing the base field's
 * summary and engine name. GetSummary reads the per-subnetwork rows of the results collection for
 * one element, first counting gravity and pressure subnetworks and then writing one entry per
 * subnetwork with its root label and convergence state. A subnetwork counts as pressure when its
 * subsurface iteration count is non-zero. The engine type name is taken from whichever numerical
 * engine is active for the active scenario.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.Results;
using System.Globalization;

namespace Syrofen.StormSewerProduct.Support.Results.Scenarios
{
	/// <summary>
	/// Subnetwork results field with Civil Storm convex specific extensions.
	/// </summary>
	public class ConvexSubnetworkResultsTextField : SubnetworkResultsTextField
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="ConvexSubnetworkResultsTextField"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		public ConvexSubnetworkResultsTextField( IDomainDataSet domainDataSet) : base( domainDataSet) {}
		protected override string GetSummary( int id)
		{
			string retVal = string.Empty;

			// Without results for this id, the summary is the empty string.
			if( ((IResultField) this.SubnetworkResultsField).HasResults( id))
			{
				ICollectionFieldListManager subNetworkResultsField = (ICollectionFieldListManager) this.SubnetworkResultsField.GetValue( id);
				string summary = string.Empty;
				
				if( subNetworkResultsField != null)
				{
					IField subnetworkRootIDField = subNetworkResultsField.Field( "SubnetworkResults_SubnetworkRootID"); 
					IField subsurfaceIterationsField = subNetworkResultsField.Field( "SubnetworkResults_SubsurfaceIterations");
					IField convergedField = subNetworkResultsField.Field( "SubnetworkResults_Converged"); 

					// Rows with zero iterations count as gravity and all others as pressure; for
					// example, iterations 0, 3, 0 give gravity 2 and pressure 1.
					int gravity = 0;
					int pressure = 0;
					for( int i = 0; i < subNetworkResultsField.Count; i++)
					{
						int iterations = (int) subsurfaceIterationsField.GetValue( i);
						if( iterations == 0)
						{
							gravity ++;
						}
						else
						{
							pressure ++;
						}
					}

					summary += TextManager.Current[ "Summary_NumberOfGravitySubnetworks", gravity.ToString( CultureInfo.InvariantCulture)];
					summary += "\n";
					summary += TextManager.Current[ "Summary_NumberOfPressureSubnetworks", pressure.ToString( CultureInfo.InvariantCulture)];
					summary += "\n";
					summary += "\n";
					
					// Rows are indexed by position in the collection, so the same index reads
					// matching root, iteration and convergence values.
					for( int i = 0; i < subNetworkResultsField.Count; i++)
					{
						int rootID = (int) subnetworkRootIDField.GetValue( i);
						int iterations = (int) subsurfaceIterationsField.GetValue( i);
						bool converged = (bool) convergedField.GetValue( i);
						
						string iterationSummary;
						if( iterations == 0)
						{
							iterationSummary = TextManager.Current[ "Summary_GravityNetworkRoot", base.GetLabel( rootID)];
						}
						else
						{
							iterationSummary = TextManager.Current[ "Summary_PressureNetworkRoot", base.GetLabel( rootID)];
						}
						
						string barIterationSummary = TextManager.Current[ "Summary_PressureIterations", iterations.ToString( CultureInfo.InvariantCulture)];
						string convergenceSummary;
						if( converged)
						{
							convergenceSummary = TextManager.Current[ "Summary_Converged"];
						}
						else
						{
							convergenceSummary = TextManager.Current[ "Summary_NotConverged"];
						}

						// Gravity entries leave out the iteration count text, since their count is
						// zero.
						if( iterations == 0)
						{
							summary += iterationSummary + convergenceSummary;
						}
						else
						{
							summary += iterationSummary + barIterationSummary + convergenceSummary;
						}
						// The blank-line separator goes only between entries, so nothing follows
						// the last entry.
						if( i < subNetworkResultsField.Count -1)
						{
							summary += "\n" + "\n";
						}
					}
				}
				
				retVal = summary;
			}

			return retVal;
		}

		protected override string NumericalEngineTypeName
		{
			get 
			{
				// This uses the active scenario rather than anything tied to the id, so the name
				// changes whenever another scenario becomes active.
				int scenarioid =  DomainDataSet.ScenarioManager.ActiveScenarioID;            

				return ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine( "IxsalioProductEngine")).GetActiveNumericalEngine( scenarioid).NumericalEngineTypeName;
			}

		}

	}
}
