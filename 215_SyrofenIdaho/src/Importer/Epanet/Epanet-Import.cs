/*
 * Declares plain record classes that have public fields and no behavior, one per section name,
 * such as junctions, pipes, controls, curves and coordinates. Scalar values are typed as double or
 * string, while rows with a varying count of values keep them in arrays. Code that reads fields by
 * position depends on declaration order: ControlsIDGenerator takes the second public field of each
 * control record as its link ID.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Idaho.Importer.Epanet
{
    public class EmittersItem
    {
        public string NodeID;
        public double FlowCoefficient;
    }
    public class JunctionsItem
    {
        public string NodeID;
        public double Elevation;
        public double BaseDemand;
        public string PatternID;
    }
    public class PipesItem
    {
        public string LinkID;
        public string StartNodeID;
        public string EndNodeID;
        public double Length;
        public double Diameter;
        public double RoughnessCoefficient;
        public double MinorlossCoefficient;
        public string Status;
    }
    public class PumpsItem
    {
        public string LinkID;
        public string StartNodeID;
        public string StopNodeID;
        /// <summary>
        /// Every pump value after the two node IDs is kept as text in one array, which leaves its
        /// parsing to whoever reads the item.
        /// </summary>
        public string[] Properties;
    }
    public class ReservoirsItem
    {
        public string NodeID;
        public double Head;
        public string HeadPatternID;
    }
    public class TanksItem
    {
        public string NodeID;
        public double BottomElevation;
        public double InitialWaterLevel;
        public double MinimumWaterLevel;
        public double MaximumWaterLevel;
        public double NominalDiameter;
        public double MinimumVolume;
        public string VolumeCurveID;
    }
    public class TitleItem
    {
        public string Text;
    }
    public class ValvesItem
    {
        public string LinkID;
        public string StartNodeID;
        public string StopNodeID;
        public double Diameter;
        public string ValveType;
        /// <summary>
        /// Setting stays a string while the other numeric values are doubles, so it can hold text
        /// that does not parse as a number.
        /// </summary>
        public string Setting;
        public double MinorlossCoefficient;
    }
    /// <summary>
    /// ControlsIDGenerator reads the field at index 1 of GetFields, which here is LinkID, and casts
    /// it to string. Inserting a field above LinkID or changing its type breaks ID generation.
    /// </summary>
    public class ControlsItem
    {
        public string Link;
        public string LinkID;
        public string Status;
        public string[] Parameters;
    }
    /// <summary>
    /// X and Y are single values, so one item holds one curve point and a curve of n points takes n
    /// items sharing a CurveID.
    /// </summary>
    public class CurvesItem
    {
        public string CurveID;
        public double X;
        public double Y;
        public string CurveType;
    }
    public class DemandsItem
    {
        public string NodeID;
        public double BaseDemand;
        public string PatternID;
        public string Category;
    }
    public class EnergyItem
    {
        public string Keyword;
        public string Parameters;
    }
    public class PatternsItem
    {
        public string PatternID;
        /// <summary>
        /// One pattern's multipliers sit in a single array, unlike curves, which spread their
        /// points over several items.
        /// </summary>
        public double[] Multipliers;
    }
    public class RulesItem
    {
        public string Keyword;
        public string[] Parameters;
    }
    public class StatusItem
    {
        public string LinkID;
        public string StatusSetting;
    }
    public class QualityItem
    {
        public string NodeID;
        public double InitialQuality;
    }
    public class ReactionsItem
    {
        public string Keyword;
        public string[] Parameters;
    }
    public class SourcesItem
    {
        public string NodeID;
        public string SourceType;
        public double BaselineSourceStrength;
        public string TimePatternID;
    }
    public class MixingItem
    {
        public string NodeID;
        public string MixingModel;
        public double CompartmentVolume;
    }
    public class OptionsItem
    {
        public string Keyword;
        public string Value;
        public string Parameter;
    }
    public class ReportItem
    {
        public string Keyword;
        public string[] Parameters;
    }
    public class TimesItem
    {
        public string Keyword;
        public string[] Parameters;
    }
    /// <summary>
    /// With no fields, an item of this type carries nothing but its type.
    /// </summary>
    public class EndItem
    {
    }
    public class BackdropItem
    {
        public string Keyword;
        public string[] Parameters;
    }
    public class CoordinatesItem
    {
        public string NodeID;
        /// <summary>
        /// Coordinates is an array rather than separate X and Y fields, so its length is not fixed
        /// by the type.
        /// </summary>
        public double[] Coordinates;
    }
    public class LabelsItem
    {
        public double X;
        public double Y;
        public string Text;
        public string Anchor;
    }
    public class TagsItem
    {
        public string Keyword;
        public string ID;
        public string Tag;
    }
    public class VerticesItem
    {
        public string LinkID;
        public double[] Coordinates;
    }
}
