
namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IModifiedRationalSummary
	{

		///<summary>
		///Gets the return event.
		///</summary>
		/// <name>Frequency</name>
		/// <nunits label="Rainfall_Return_Period" electric="Rainfall Return Period" heat="Rainfall Return Period" ></nunits>
		double Frequency{ get;} 


		///<summary>
		///Gets the total area of the modified rational method subareas.
		///</summary>
		/// <name>Area</name>
		/// <nunits label="Area" electric="Area" heat="Area" ></nunits>
		double Area { get; }

		///<summary>
		///Gets the time of concentration of the modified rational method.
		///</summary>
		/// <name>Tc</name>
		/// <nunits label="Time" electric="Time" heat="Time" ></nunits>
		double Tc { get; }

		///<summary>
		///Gets the adjusted C values of the modified rational method.
		///</summary>
		/// <name>AdjustedC</name>
		/// <nunits label="Distribution_Ratio" electric="Distribution_Ratio" heat="Distribution_Ratio" ></nunits>
		double AdjustedC { get; }

		///<summary>
		///Gets the duration associated with the results.
		///</summary>
		/// <name>Duration</name>
		/// <nunits label="Time" electric="Time" heat="Time" ></nunits>
		double Duration{ get; }

		///<summary>
		///Gets the intesity associated with the results.
		///</summary>
		/// <name>Intensity</name>
		/// <nunits label="Rainfall_Intensity" electric="Rainfall Intensity" heat="Rainfall Intensity" ></nunits>
		double Intensity { get; }

		///<summary>
		///Gets the peak flow of the modified rational method.
		///</summary>
		/// <name>PeakFlow</name>
		/// <nunits label="FlowRate" electric="FlowRate" heat="FlowRate" ></nunits>
		double PeakFlow { get; }

		///<summary>
		///Gets the allowable peak flow of the modified rational method.
		///</summary>
		/// <name>Allowable</name>
		/// <nunits label="FlowRate" electric="FlowRate" heat="FlowRate" ></nunits>
		double Allowable { get; }

		///<summary>
		///Gets the inflow volume of the modified rational method.
		///</summary>
		/// <name>InflowVolume</name>
		/// <nunits label="Volume" electric="Volume" heat="Volume" ></nunits>
		double InflowVolume { get; }

		///<summary>
		///Gets the storage volume of the modified rational method.
		///</summary>
		/// <name>StorageVolume</name>
		/// <nunits label="Volume" electric="Volume" heat="Volume" ></nunits>
		double StorageVolume { get; }
	}
}
