/*
 * One TR-55 area row with a description, area, curve number CN, Tc and Tt.
 */
namespace Syrofen.Calculations.HHSolver.Support.Worksheets
{
    public struct TR55datType
    {
        public string Descr;
        public double Area;
        public double CN;
        public double Tc;
        public double Tt;
    }
}
