/*
 * Plain record for one display: its device name, whether it is primary, and two rectangles, raw
 * and adjusted, each given as width, height, top and left.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class ScreenInfo
    {
        public string DeviceName { get; set; }
        public double ResolutionWidth { get; set; }
        public double ResolutionHeight { get; set; }
        public double ResolutionTop { get; set; }
        public double ResolutionLeft { get; set; }
        public double AdjustedWidth { get; set; }
        public double AdjustedHeight { get; set; }
        public double AdjustedTop { get; set; }
        public double AdjustedLeft { get; set; }
        public bool IsPrimary { get; set; }
    }
}
