namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// The slots of a GVF boundary's System flow array (read by the sub-network coordinator, its only
   /// caller): the order is the one the GVF solver's flow routing fills (084, GVFFlowRouting): dry weather 0, wet
   /// weather 1, known (base) flow 2, pumped 3, their total 4, system infiltration 5, additional infiltration 6, total
   /// infiltration 7; MAX is the array's length (GVFBoundary makes it 8). The coordinator reads the boundary's Lost
   /// array by the same indices for the flow diverted into a wet well: slot 3 from the boundary's own network (pumped)
   /// and slot 4 from other networks (wet-pumped), which it sums as the wet well's total inflow.
   /// </summary>
   public enum GVFFlowIndices
   {
      ST_DW = 0,
      ST_WW = 1,
      ST_BASEFLOW = 2,
      ST_PUMPED = 3,
      ST_WETPUMPED = 4,
      ST_SYS_INFIL = 5,
      ST_ADDINFIL = 6,
      MAX = 8
   }
}
