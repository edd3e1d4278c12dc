/*
 * Models one pipe record as an Element named Pipe and exposes it through IPipe. Attribute names
 * are string constants registered with typed defaults, and four child elements hold the upstream
 * and downstream manholes, user-specified flags and areas. Values are read by casting GetValue
 * results, so stored types must match exactly. The pipe number also acts as an address: its
 * integer part is read as a branch ID and its fractional digits as the pipe's index on that
 * branch. Both are parsed on first use and cached in two fields.
 */
using System;
using Syrofen.FenleLix.Domain.Xml;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class Pipe : Element, IPipe
    {
        #region Constants
        #region Child Nodes
        /// <summary>
        /// Child node names; USManhole, DSManhole and UserSpecified are passed to the child
        /// constructors in InitializeChildElements.
        /// </summary>
        public const string USMANHOLE = "USManhole";
        public const string DSMANHOLE = "DSManhole";
        public const string USERSPECIFIED = "UserSpecified";
        public const string TOTAL = "TOTAL";
        public const string RATIONALRESULT = "RATIONALRESULT";
        public const string AREAS = "Areas";
        public const string ANNOTATION = "Annotation";
        #endregion
        #region Child Elements
        public const string CASDEFCONTROLLER = "CASDEFCONTROLLER";
        public const string CASDEFALTERATIONS = "CASDEFALTERATIONS";
        #endregion
        #region Attributes
        /// <summary>
        /// String keys used both to register attributes and to read them back with GetValue.
        /// </summary>
        public const String INDEX = "Index";
        public const String LABEL = "Label";
        public const String DSPIPEINDEX = "DSPipeIndex";
        public const String PIPENUMBER = "PipeNumber";
        public const String LENGTH = "Length";
        public const String FALL = "Fall";
        public const String AREA = "Area";
        public const String PIMP = "PIMP";
        public const String PAVEDAREAFACTOR = "PavedAreaFactor";
        public const String TIMEOFENTRY = "TimeOfEntry";
        public const String HOUSES = "Houses";
        public const String FREQUENCYFACTOR = "FrequencyFactor";
        public const String UNITSBS8301 = "UnitsBS8301";
        public const String UNITSEN752 = "UnitsEN752";
        public const String BASEFLOW = "BaseFlow";
        public const String POP = "Pop";
        public const String INDFLOW = "IndFlow";
        public const String SOIL = "Soil";
        public const String ROUGHNESS = "Roughness";
        public const String ROUGHNESS23 = "Roughness23";
        public const String MANNINGSN = "ManningsN";
        public const String MANNINGSN23 = "ManningsN23";
        public const String USIL = "USIL";
        public const String MINUSIL = "MinUSIL";
        public const String MINDSIL = "MinDSIL";
        public const String MINUSDESIGNDEPTH = "MinUSDesignDepth";
        public const String MINDSDESIGNDEPTH = "MinDSDesignDepth";
        public const String DESIGNFLOW = "DesignFlow";
        public const String SECTIONTYPE = "SectionType";
        public const String CONNECTIONHEIGHT = "ConnectionHeight";
        public const String DIAMETER = "Diameter";
        public const String CONNECTIONTYPE = "ConnectionType";
        public const String CURVEEASTING = "CurveEasting";
        public const String CURVENORTHING = "CurveNorthing";
        public const String CL13 = "CL13";
        public const String CL23 = "CL23";
        public const String IF = "IF";
        public const String PROFILEINDEX = "ProfileIndex";
        public const String USEPROFILEINDEX = "UseProfileIndex";
        public const String COLOUR = "Colour";
        public const String INLETCOEFFICIENT = "InletCoefficient";
        public const String SEDIMENTDEPTH = "SedimentDepth";
        public const String CALIBRATIONNODEID = "CalibrationNodeID";
        public const String PREBUILDCOVERLEVEL0 = "PreBuildCoverLevel0";
        public const String PREBUILDCOVERLEVEL1 = "PreBuildCoverLevel1";
        public const String PREBUILDCOVERLEVEL2 = "PreBuildCoverLevel2";
        public const String PREBUILDCOVERLEVEL3 = "PreBuildCoverLevel3";
        public const String PREBUILDCOVERLEVEL4 = "PreBuildCoverLevel4";
        public const String PREBUILDCOVERLEVEL5 = "PreBuildCoverLevel5";
        public const String PREBUILDCOVERLEVEL6 = "PreBuildCoverLevel6";
        public const String PREBUILDCOVERLEVEL7 = "PreBuildCoverLevel7";
        public const String PREBUILDCOVERLEVEL8 = "PreBuildCoverLevel8";
        public const String PREBUILDCOVERLEVEL9 = "PreBuildCoverLevel9";
        public const String PREBUILDCOVERLEVEL10 = "PreBuildCoverLevel10";
        public const String INCLUDEINSELECTIONSET = "IncludeInSelectionSet";
        public const String CLASSIFICATION = "Classification";
        #endregion
        #endregion

        #region Fields
        /// <summary>
        /// Sentinel for the two cached fields, meaning the value has not yet been parsed from the
        /// pipe number.
        /// </summary>
        private const int NOT_SET = -1;
        /// <summary>
        /// Both caches start at NOT_SET and stay that way until BranchID or PipeIndexOnBranch is
        /// first read.
        /// </summary>
        private int _BranchID = NOT_SET;
        private int _BranchPipeNumber = NOT_SET;

        #endregion

        #region Constructors

        public Pipe()
            : base("Pipe")
        {
        }

        #endregion

        #region Methods

        protected override void InitializeAttributeDefinitions()
        {
            // Only Index gets an explicit 0 and the extra true argument, and Label gets an empty
            // string; the rest take the defaults of the Add overloads.
            AddIntAttribute(Pipe.INDEX, 0, true);
            AddStringAttribute(Pipe.LABEL, string.Empty);
            AddIntAttribute(Pipe.DSPIPEINDEX);
            AddDoubleAttribute(Pipe.PIPENUMBER);
            AddDoubleAttribute(Pipe.LENGTH);
            AddDoubleAttribute(Pipe.FALL);
            AddDoubleAttribute(Pipe.AREA);
            AddDoubleAttribute(Pipe.PIMP);
            AddDoubleAttribute(Pipe.PAVEDAREAFACTOR);
            AddDoubleAttribute(Pipe.TIMEOFENTRY);
            AddDoubleAttribute(Pipe.HOUSES);
            AddDoubleAttribute(Pipe.FREQUENCYFACTOR);
            AddDoubleAttribute(Pipe.UNITSBS8301);
            AddDoubleAttribute(Pipe.UNITSEN752);
            AddDoubleAttribute(Pipe.BASEFLOW);
            AddDoubleAttribute(Pipe.POP);
            AddDoubleAttribute(Pipe.INDFLOW);
            AddDoubleAttribute(Pipe.SOIL);
            AddDoubleAttribute(Pipe.ROUGHNESS);
            AddDoubleAttribute(Pipe.ROUGHNESS23);
            AddDoubleAttribute(Pipe.MANNINGSN);
            AddDoubleAttribute(Pipe.MANNINGSN23);
            AddDoubleAttribute(Pipe.USIL);
            AddDoubleAttribute(Pipe.MINUSIL);
            AddDoubleAttribute(Pipe.MINDSIL);
            AddDoubleAttribute(Pipe.MINUSDESIGNDEPTH);
            AddDoubleAttribute(Pipe.MINDSDESIGNDEPTH);
            AddDoubleAttribute(Pipe.DESIGNFLOW);
            // Enum attributes are tied by type to SectionTypesEnum and ConnectionTypesEnum.
            AddEnumAttribute(Pipe.SECTIONTYPE, typeof(SectionTypesEnum));
            AddIntAttribute(Pipe.CONNECTIONHEIGHT);
            AddIntAttribute(Pipe.DIAMETER);
            AddEnumAttribute(Pipe.CONNECTIONTYPE, typeof(ConnectionTypesEnum));
            AddDoubleAttribute(Pipe.CURVEEASTING);
            AddDoubleAttribute(Pipe.CURVENORTHING);
            AddDoubleAttribute(Pipe.CL13);
            AddDoubleAttribute(Pipe.CL23);
            AddDoubleAttribute(Pipe.IF);
            AddIntAttribute(Pipe.PROFILEINDEX);
            AddIntAttribute(Pipe.COLOUR);
            AddDoubleAttribute(Pipe.INLETCOEFFICIENT);
            AddIntAttribute(Pipe.SEDIMENTDEPTH);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL0);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL1);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL2);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL3);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL4);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL5);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL6);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL7);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL8);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL9);
            AddDoubleAttribute(Pipe.PREBUILDCOVERLEVEL10);
            AddIntAttribute(Pipe.CLASSIFICATION);
        }

        /// <summary>
        /// Each child is created once here and later reached by name through GetChild, as StartNode
        /// and StopNode do with the two MDXNode children.
        /// </summary>
        protected override void InitializeChildElements()
        {
            // Initialize child elements to access via indexer
            AddChildElement(new MDXNode(USMANHOLE));
            AddChildElement(new MDXNode(DSMANHOLE));
            AddChildElement(new PipeFlags(USERSPECIFIED));
            AddChildElement(new Areas());

        }

        public double UpstreamInvert
        {
            // The unboxing cast needs the stored USIL value to be a double; any other numeric type
            // throws InvalidCastException.
            get { return (double)GetValue(USIL); }
        }

        public double DownStreamInvert
        {
            get
            {
                // Derived rather than stored: USIL 10.50 with Fall 0.30 gives 10.20.
                return UpstreamInvert - (double)GetValue(FALL);
            }
        }

        /// <summary>
        /// IPipe lookup: the key's ToString() is used as the attribute name, so a string constant
        /// and an enum member with the same name both resolve.
        /// </summary>
        public object GetValueForField(object fieldKey)
        {
            return GetValue(fieldKey.ToString());

        }

        /// <summary>
        /// Writes through SetElementValue, using the same ToString() key rule as GetValueForField.
        /// </summary>
        public void SetValue(object fieldKey, object value)
        {
            SetElementValue(fieldKey.ToString(), value);
        }

        #endregion

        #region Properties
        public override string Label
        {
            // Formats with three decimals in the current culture, so pipe number 1.2 gives 1.200;
            // ToString returns this same text.
            get { return ((double)this.GetValue(PIPENUMBER)).ToString("F3"); }
        }

        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Parsed on first read; after that the cached value is returned without looking at
        /// PIPENUMBER again.
        /// </summary>
        public int BranchID
        {
            get
            {
                if (_BranchID == NOT_SET)
                {
                    InitializePipeAndBranchValues();
                }
                return _BranchID;
            }
        }

        /// <summary>
        /// PipeNumberValue and PipeNumber are two views of the same PIPENUMBER double.
        /// </summary>
        public double PipeNumberValue
        {
            get { return (double)GetValue(PIPENUMBER); }
            set { SetValue(PIPENUMBER, value); }
        }

        /// <summary>
        /// Uses current-culture ToString and double.Parse, so the text form follows the culture,
        /// unlike the invariant parse in InitializePipeAndBranchValues.
        /// </summary>
        public string PipeNumber
        {
            get { return PipeNumberValue.ToString(); }
            set { PipeNumberValue = double.Parse(value); }
        }

        /// <summary>
        /// Lazy like BranchID; both fields are filled by the same parse, so reading either one
        /// fills the other.
        /// </summary>
        public int PipeIndexOnBranch
        {
            get
            {
                if (_BranchPipeNumber == NOT_SET)
                {
                    InitializePipeAndBranchValues();
                }
                return _BranchPipeNumber;
            }
            // The setter overwrites only the cache; PIPENUMBER and BranchID are left as they are.
            set { _BranchPipeNumber = value; }
        }

        /// <summary>
        /// Splits the invariant-culture text of the pipe number on '.': 1.2 gives branch 1 and
        /// index 2, 1.25 gives branch 1 and index 25, and 3.0, printed as 3, gives branch 3 and
        /// index 0.
        /// </summary>
        private void InitializePipeAndBranchValues()
        {
            //Pipe Number is equal to BranchID.PipeIndex (ex. 1.2 )
            string[] elements = PipeNumberValue.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
            // A whole number has no fractional part in its text, so its index on the branch is
            // taken as 0.
            if (elements.Length == 1)
            {
                _BranchID = int.Parse(elements[0]);
                _BranchPipeNumber = 0;
            }
            else
            {
                _BranchID = int.Parse(elements[0]);
                _BranchPipeNumber = int.Parse(elements[1]);
            }
        }

        public string StartNode
        {
            // The upstream node name, taken as text from the Name value of the USManhole child.
            get { return GetChild(USMANHOLE).GetValue("Name").ToString(); }
        }

        public string StopNode
        {
            // The downstream counterpart, read from the DSManhole child.
            get { return GetChild(DSMANHOLE).GetValue("Name").ToString(); }
        }




        #endregion



    }
}
