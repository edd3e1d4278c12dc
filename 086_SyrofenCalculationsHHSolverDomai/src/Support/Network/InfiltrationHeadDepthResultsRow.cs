/*
 * Holds one infiltration result row. It adds low elevation, head, edge area and total flow to the
 * base row's elevation, total area and infiltration. The constructor fixes all seven values, and
 * callers can only read them afterwards.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Network
{
   public class InfiltrationHeadDepthResultsRow : InfiltrationResultsRow, IInfiltrationHeadDepthResultsRow, IInfiltrationResultsRow
   {
       /// <summary>
       /// The first three arguments go to the base row; the remaining four are stored here.
       /// </summary>
       public InfiltrationHeadDepthResultsRow(double elevation, double totalArea, double infiltration, double lowElevation, double head, double edgeArea, double totalFlow) : base(elevation, totalArea, infiltration)
       {
           LowElevation = lowElevation;
           Head = head;
           EdgeArea = edgeArea;
           TotalFlow = totalFlow;
       }

       public double LowElevation { get; private set; }
       public double Head { get; private set; }
       public double EdgeArea { get; private set; }
       public double TotalFlow { get; private set; }

   }
}
