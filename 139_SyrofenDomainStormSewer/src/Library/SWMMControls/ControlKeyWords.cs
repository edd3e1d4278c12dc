/*
 * Gathers the upper-case keywords of control rule text as string constants so that one spelling is
 * shared.
 */
namespace Syrofen.Domain.StormSewer.Library.SWMMControls
{
    /// <summary>
    /// Being const, these values are copied into each assembly compiled against them, so changing
    /// one needs those assemblies rebuilt.
    /// </summary>
    public class ControlKeyWords
    {
        public const string AND = "AND";
        public const string OR = "OR";
        public const string RULE = "RULE";
        public const string IF = "IF";
        public const string THEN = "THEN";
        public const string ELSE = "ELSE";
        public const string PRIORITY = "PRIORITY";
        public const string SIMULATION = "SIMULATION";       
        public const string NODE = "NODE";
        public const string PUMP = "PUMP";
        public const string FLOW = "FLOW";
        public const string INFLOW = "INFLOW";
        public const string HEAD = "HEAD";
        public const string DEPTH = "DEPTH";
        public const string VOLUME = "VOLUME";
    }

}
