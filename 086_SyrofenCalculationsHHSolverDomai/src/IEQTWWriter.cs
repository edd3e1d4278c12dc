/*
 * Writes one table per owner and ID: open it, add flow curves, headwater elevations and flow
 * values, then save it.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEQTWWriter
	{
		void OpenEqtwTable(int ownerID, int id);

		void AddFlowValueCurve(double tw);

		void AddHeadwaterElevation(double hw);

		void SetFlowValue(int R, int Group, double flow);

		void SaveEqtwTable();
	}
}
