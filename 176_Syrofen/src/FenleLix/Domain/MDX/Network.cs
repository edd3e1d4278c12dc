/*
 * Represents one network inside Networks. It is identified by Index and Name, carries text
 * prefixes for pipe and manhole names, and has an enum NetworkType. It always creates a Pipes
 * child followed by a DesignCriteria child. MDXFile finds the pipes by looking up the child named
 * "Pipes" on the first network, and Label shows the Name attribute.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Network : Element
    {
        public const string PIPES = "Pipes";
        public const string DESIGNCRITERIA = "DesignCriteria";
        public const string AVAILABLECONDUITS = "AVAILABLECONDUITS";
        public const string CASDEFAUDITTRAIL = "CASDEFAUDITTRAIL";
        public const string DESIGNAUDITSETTINGS = "DESIGNAUDITSETTINGS";
        public const string ICPSUDSDATA = "ICPSUDSDATA";
        public const string CLASSIFICATION = "CLASSIFICATION";
        public const string DPANDFORMA = "DPANDFORMA";
        public const string CONVERSIONNOTE = "CONVERSIONNOTE";
        public const string SAULGUPTAINPUTDATA = "SAULGUPTAINPUTDATA";
        public const string EMSINPUTDATA = "EMSINPUTDATA";
        public const string POLLUTIONSCREENS = "POLLUTIONSCREENS";
        public const string UPMAVERAGES = "UPMAVERAGES";
        public const string DISCHARGERATES = "DISCHARGERATES";
        public const string DISCHARGEVOLUMES = "DISCHARGEVOLUMES";

        public const string INDEX = "Index";
        public const string NAME = "Name";
        public const string PIPEPREFIX = "PipePrefix";
        public const string MHPREFIX = "MHPrefix";
        public const string SELECT = "Select";
        public const string MOVE = "Move";

        public const string VISIBLE = "Visible";
        public const string SHOWCONFLICTS = "ShowConflicts";
        public const string NETWORKTYPE = "NetworkType";
        public const string INCLUDENETWORKINANALYSIS = "IncludeNetworkInAnalysis";
        public const string ISDCSET = "IsDCSet";
        public const string RESULTSLENGTH = "ResultsLength";
        public const string OVERLOADEDMODE = "OverloadedMode";
        public const string COMPATH = "ComPath";

        public Network()
            : base("Network")
        {}

        protected override void InitializeAttributeDefinitions()
        {
            // Index is registered with true as its third argument, unlike the other attributes
            // here.
            AddIntAttribute(INDEX, 0, true);
            AddStringAttribute(NAME, "");
            AddStringAttribute(PIPEPREFIX, "");
            AddStringAttribute(MHPREFIX, "");
            AddEnumAttribute(NETWORKTYPE, typeof(NetworkTypeEnum));
        }

        public override string Label
        {
            get 
            {
                // The cast expects a string, matching the AddStringAttribute registration of Name
                // above.
                return (string)GetValue(NAME);
            }
        }

        protected override void InitializeChildElements()
        {
            // This Pipes child is the one MDXFile.SourcePipes reaches through GetChild("Pipes")
            // and caches, so pipe additions made through MDXFile land here.
            AddChildElement(new Pipes());
            AddChildElement(new DesignCriteria());
        }
    }
}
