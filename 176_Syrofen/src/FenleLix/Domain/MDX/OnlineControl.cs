/*
 * Turns the control type named under a node's OnlineControl into a concrete element. Six names
 * have their own case, and each passes the choice string on as the element name. Any other name,
 * whether or not it is listed among these constants, becomes an UnsupportedControlStructure that
 * keeps its name.
 */
using Syrofen.FenleLix.Domain.MDX.Controls;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class OnlineControl : ElementChoice
    {
        public const string WEIR = "Weir";
        public const string ORIFICE = "Orifice";
        public const string GATE = "Gate";
        public const string DEPTHFLOW = "DepthFlow";
        public const string NONRETURNVALVE = "NonReturnValve";
        public const string VNOTCHWEIR = "V-NotchWeir";
        public const string HYDROBRAKE = "HydroBrake";
        public const string PUMP = "Pump";
        public const string CROWN = "Crown";
        public const string FILTRATION = "Filtration";
        public const string GARASTOR = "Garastor";
        public const string SIPHON = "Siphon";
        public const string LEVELPUMP = "LevelPump";
        public const string QBRAKE = "QBrake";
        public const string COMPLEX = "Complex";
       
        public OnlineControl(string name) : base(name){}

        /// <summary>
        /// Called with the choice name; the returned element becomes the content of this choice.
        /// </summary>
        protected override Element InitializeChoiceElement(string choice)
        {
            switch (choice)
            {
                case WEIR:
                    return new ControlWeir(choice);
                case ORIFICE:
                    return new ControlOrifice(choice);
                case DEPTHFLOW:
                    return new ControlDepthFlow(choice);
                case VNOTCHWEIR:
                    return new ControlVNotchWeir(choice);
                case GATE:
                    return new ControlGate(choice);
                case PUMP:
                    return new ControlDepthFlow(choice);
                // Example: "HydroBrake" matches no case and yields new
                // UnsupportedControlStructure("HydroBrake"), so the tag name survives. Matching is
                // ordinal and case-sensitive, so "weir" also lands here.
                default:
                    return new UnsupportedControlStructure(choice);
            }
        }
    }
}
