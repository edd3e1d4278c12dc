/*
 * Models one pipe record as a fixed array of typed field objects, with one slot per
 * FenleLixPipeFieldType value. The constructor fills the slots with text, unitized, enumerated or
 * null fields, and each kind is matched to the data it holds. All writes turn the value into text
 * and pass it to the slot's SetText. All reads return whatever the slot's GetValue yields. Branch
 * id and index are parsed from the pipe number on first read and then cached. Section type and
 * section id both come from the sign and range of the Diameter value.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Domain.SWS
{
    /// <summary>
    /// This class identifies a fenlelix pipe object that holds
    /// the data relating to the pipes stenciled in the fenlelix
    /// file.
    /// </summary>
    public class FenleLixPipe : IComparable<FenleLixPipe>, IPipe
    {
        /// <summary>
        /// Value used for the branch id and the index on the branch when the pipe number
        /// does not hold a branch and a number.
        /// </summary>
        public const int CRUMMY = -2;
        /// <summary>
        /// Name of the regex group that captures the digits before the dot in a pipe number.
        /// </summary>
        private const string BRANCH = "BRANCH";
        /// <summary>
        /// Name of the regex group that captures the digits after the dot in a pipe number.
        /// </summary>
        private const string NUMBER = "NUMBER";
        /// <summary>
        /// Marks the branch cache as not yet computed. It differs from CRUMMY (-2), so a pipe
        /// number that did not parse stays cached as -2 and is not parsed again on every read.
        /// </summary>
        private const int NOT_SET = -1;

        /// <summary>
        /// Filled on the first BranchID or PipeIndexOnBranch read. Later changes to PipeNumber do
        /// not reset it, so set the pipe number before either property is read.
        /// </summary>
        private int _BranchID = NOT_SET;

        /// <summary>
        /// Index of the pipe on its branch, either parsed from the pipe number or assigned through
        /// the PipeIndexOnBranch setter.
        /// </summary>
        private int _BranchNumber = NOT_SET;

        /// <summary>
        /// The pattern is not anchored, so the first digits-dot-digits run anywhere in the text is
        /// used. For example, "P12.3a" yields branch "12" and number "3".
        /// </summary>
        private static Regex _NumberMatch = new Regex(@"(?'BRANCH'\d+)[.](?'NUMBER'\d+)");

        /// <summary>
        /// Each slot is indexed by the integer value of a FenleLixPipeFieldType. Every enum
        /// value used must therefore be below 102. A slot that InitializeFields does not fill stays
        /// null.
        /// </summary>
        private IFenleLixField[] _PipeFields = new IFenleLixField[102];

        #region Construction
        /// <summary>
        /// Constructs a new FenleLixPipe
        /// </summary>
        public FenleLixPipe()
        {
            // Every slot that SetValue, GetField or GetValueForField reaches must already hold a
            // field, so the fields are created here before any value can be set.
            InitializeFields();
        }
        #endregion

        /// <summary>
        /// Binds each listed field type to a field object suited to its data: unitized fields carry
        /// a DimensionType, and null fields are given a fixed text argument. If the same type were
        /// listed twice, the later call would replace the earlier field.
        /// </summary>
        private void InitializeFields()
        {
            InitializeField(FenleLixPipeFieldType.PipeLabel, new FenleLixTextField());
            InitializeField(FenleLixPipeFieldType.kRoughnes, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.Pipe_Number, new FenleLixTextField());
            InitializeField(FenleLixPipeFieldType.Length, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.Slope, new FenleLixUnitizedField(DimensionType.Slope));
            InitializeField(FenleLixPipeFieldType.Area, new FenleLixUnitizedField(DimensionType.Area));
            InitializeField(FenleLixPipeFieldType.Diameter, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.Fall, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.Total_Area, new FenleLixUnitizedField(DimensionType.Area));
            InitializeField(FenleLixPipeFieldType.Rainfall, new FenleLixUnitizedField(DimensionType.Flow));
            InitializeField(FenleLixPipeFieldType.TimeOfConcentration, new FenleLixUnitizedField(DimensionType.Time));
            InitializeField(FenleLixPipeFieldType.Velocity, new FenleLixUnitizedField(DimensionType.Velocity));
            InitializeField(FenleLixPipeFieldType.Capacity, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Flow, new FenleLixUnitizedField(DimensionType.Flow));
            InitializeField(FenleLixPipeFieldType.TimeOfEntry, new FenleLixUnitizedField(DimensionType.Time));
            InitializeField(FenleLixPipeFieldType.FlagDiameter, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.BaseFlow, new FenleLixUnitizedField(DimensionType.Flow));
            InitializeField(FenleLixPipeFieldType.TotalBaseFlow, new FenleLixUnitizedField(DimensionType.Flow));
            InitializeField(FenleLixPipeFieldType.UpstreamInvertLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.FlagUSIL, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagTE, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.InverttoSoffitDistance, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.UpstreamCoverLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.HighestUpstreamInvertLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.LowestUpstreamInvertLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.DownstreamInvertLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.DownstreamCoverLevel, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.UpstreamManholeNumber, new FenleLixTextField());
            InitializeField(FenleLixPipeFieldType.DownstreamManholeNumber, new FenleLixTextField());
            InitializeField(FenleLixPipeFieldType.UpstreamDepth, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.DownstreamDepth, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.UpstreamManholeDiameter, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.DownstreamManholeDiameter, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.UpstreamManholeWidth, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.DownstreamManholeWidth, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.HousesDischargeUnit, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.TotalHousesUnit, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ProportionalVelocity, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ProportionalDepth, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.GroundLevel_1_3L, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.GroundLevel_2_3L, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Constant, new FenleLixNullField("3000"));
            InitializeField(FenleLixPipeFieldType.UpstreamEasting, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.UpstreamNorthing, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.DownstreamEasting, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.DownstreamNorthing, new FenleLixUnitizedField(DimensionType.Length));
            InitializeField(FenleLixPipeFieldType.PavedAreaFactor, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagUSMH, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagNormalFlow, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagLocalCV, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.TotalImpermeableArea, new FenleLixUnitizedField(DimensionType.Area));
            InitializeField(FenleLixPipeFieldType.CatchmentType, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.ManholeCoverType, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.ManholeBenchSump, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.ManholeSumpDepth, new FenleLixUnitizedField(DimensionType.DiameterLength));
            InitializeField(FenleLixPipeFieldType.FrequencyFactor, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.strDummy56, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.strDummy57, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.UpstreamStructureType, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.strDummy59, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.strDummy60, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagFrequencyFactor, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PipeConstruction, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PipeShape, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.JointType, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.BeddingType, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Surroundtype, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PipeClas, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagPipeClas, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ManholeClas, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagManholeClas, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel70, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel71, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel72, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel73, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel74, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel75, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel76, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel77, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel78, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel79, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PreBuildGroundLevel80, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.PipeInclusion, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Unit, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.TotalUnit, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.MinimumUpstreamDepth, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagMinUSDepth, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ManningsN, new FenleLixUnitizedField(DimensionType.Dimensionless));
            InitializeField(FenleLixPipeFieldType.MinimumUpstreamInvertLevel, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FloodedVolume, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagUSCL, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.FlagDSCL, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Flag1_3CL, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.Flag2_3CL, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.AreaFlag, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.DesignFlow, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ConnectionHeightFlag, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.SectionType, new FenleLixEnumeratedField());
            InitializeField(FenleLixPipeFieldType.ConnectionType, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.EastingPipeCurve, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.NorthingPipeCurve, new FenleLixNullField("0"));
            InitializeField(FenleLixPipeFieldType.ProportionalVelocity_1_3, new FenleLixNullField("0"));
        }

        /// <summary>
        /// Read-only text of the PipeLabel field. If the field's value were null, ToString would
        /// throw.
        /// </summary>
        public string Label
        {
            get { return GetValueForField(FenleLixPipeFieldType.PipeLabel).ToString(); }
        }

        /// <summary>
        /// The setter passes a string, so the string overload of SetValue is chosen and the text
        /// goes straight to the field's SetText.
        /// </summary>
        public string PipeNumber
        {
            get { return GetValueForField(FenleLixPipeFieldType.Pipe_Number).ToString(); }
            set { SetValue(FenleLixPipeFieldType.Pipe_Number, value); }
        }

        /// <summary>
        /// Upstream manhole number as text, so this pipe runs from that node.
        /// </summary>
        public string StartNode
        {
            get { return GetValueForField(FenleLixPipeFieldType.UpstreamManholeNumber).ToString(); }
        }

        /// <summary>
        /// Downstream manhole number as text, so this pipe runs to that node.
        /// </summary>
        public string StopNode
        {
            get { return GetValueForField(FenleLixPipeFieldType.DownstreamManholeNumber).ToString(); }
        }

        /// <summary>
        /// Parses lazily, and only while the cache still holds NOT_SET. After a failed parse it
        /// returns CRUMMY (-2).
        /// </summary>
        public int BranchID
        {
            get
            {
                if (_BranchID == NOT_SET)
                {
                    InitializeBranchData();
                }
                return _BranchID;
            }
        }

        /// <summary>
        /// Reads through the same lazy parse as BranchID. Reading BranchID while _BranchID is still
        /// NOT_SET runs InitializeBranchData, which overwrites _BranchNumber as well, including a
        /// value assigned here.
        /// </summary>
        public int PipeIndexOnBranch
        {
            get
            {
                if (_BranchNumber == NOT_SET)
                {
                    InitializeBranchData();
                }

                return _BranchNumber;
            }
            // Assigns the index directly without parsing. Assigning NOT_SET (-1) makes the next
            // read parse the pipe number again.
            set
            {
                _BranchNumber = value;
            }
        }

        /// <summary>
        /// For "12.3" this sets branch 12 and index 3. For "07.010", int.Parse gives 7 and 10. For
        /// "MH1", where no match is found, both become CRUMMY.
        /// </summary>
        private void InitializeBranchData()
        {
            Match pipeNumberMatch = _NumberMatch.Match(PipeNumber);
            if (pipeNumberMatch.Success)
            {
                // The group holds only digits, so int.Parse cannot fail on format. A digit run too
                // long for an int would throw OverflowException.
                _BranchID = int.Parse(pipeNumberMatch.Groups[BRANCH].Value);
                _BranchNumber = int.Parse(pipeNumberMatch.Groups[NUMBER].Value);
            }
            else
            {
                _BranchID = FenleLixPipe.CRUMMY;
                _BranchNumber = FenleLixPipe.CRUMMY;
            }
        }

        /// <summary>
        /// Returns whether or not this pipe is connected to a catchment.
        /// </summary>
        public bool HasCatchment()
        {
            // The field value is unboxed as a double, so the Area field must return a boxed
            // double. A value of zero or less counts as no catchment.
            return ((double)GetValueForField(FenleLixPipeFieldType.Area)) > 0;
        }
        #region IPipe Members

        /// <summary>
        /// The checks run in order. Diameter 30 gives DefaultSection. Diameter 0 or 300 falls
        /// through to CircularSection. Diameter -4 fails both checks and gives UserDefinedSection.
        /// The first test must come before the "&gt;= 0" test, or values from 1 to 65 would be
        /// reported as circular.
        /// </summary>
        public FenleLixConduitSectionType GetSectionType()
        {
            double diameterProperty = (double)GetValueForField(FenleLixPipeFieldType.Diameter);
            if (diameterProperty > 0 && diameterProperty <= 65)
            {
                return FenleLixConduitSectionType.DefaultSection;
            }
            if (diameterProperty >= 0)
            {
                return FenleLixConduitSectionType.CircularSection;
            }
            return FenleLixConduitSectionType.UserDefinedSection;
        }

        /// <summary>
        /// Follows the same ranges as GetSectionType. A negative diameter gives its magnitude
        /// truncated, so -4 gives 4 and -4.5 also gives 4. A value above 0 and up to 65 gives its
        /// truncated value, so 30.7 gives 30. A diameter of 0 or above 65, which is the circular
        /// case, gives null.
        /// </summary>
        public int? GetSectionID()
        {
            double diameterProperty = (double)GetValueForField(FenleLixPipeFieldType.Diameter);
            if (diameterProperty < 0)
            {
                return (int)Math.Abs(diameterProperty);
            }
            if (diameterProperty > 0 && diameterProperty <= 65)
            {
                return (int)diameterProperty;
            }
            return null;
        }

        #endregion
        #region Get/Set
        /// <summary>
        /// Returns the field as defined by the passed in field type
        /// </summary>
        /// <param name="pipeFieldType">Fenlelix pipe field type</param>
        public IFenleLixField GetField(FenleLixPipeFieldType pipeFieldType)
        {
            // Returns the slot itself, which is null for any field type the constructor did not
            // fill. An enum value of 102 or more throws IndexOutOfRangeException.
            return _PipeFields[(int)pipeFieldType];
        }

        /// <summary>
        /// fieldKey must box a FenleLixPipeFieldType or its underlying integer, otherwise the
        /// cast throws.
        /// </summary>
        public void SetValue(object fieldKey, object value)
        {
            // After the cast, value is still typed as object, so the call goes to the object
            // overload, which converts it with ToString.
            SetValue((FenleLixPipeFieldType)fieldKey, value);
        }

        /// <summary>
        /// This method will set the value of pipe according to the pipe field type given. The value is
        /// then created and stored in the fenlelix field that is at the index of the pipetype.
        /// </summary>
        /// <param name="pipefieldType"></param>
        /// <param name="value"></param>
        public void SetValue(FenleLixPipeFieldType pipefieldType, object value)
        {
            // A null value throws NullReferenceException here. A double passed as object is
            // converted with the current culture, unlike the double overload below, so 1.5 may
            // become "1,5" under some cultures.
            SetValue(pipefieldType, value.ToString());
        }

        public void SetValue(FenleLixPipeFieldType pipeFieldType, string value)
        {
            // Writing to a slot the constructor left empty throws NullReferenceException. The
            // field decides how to interpret the text.
            _PipeFields[(int)pipeFieldType].SetText(value);
        }

        public void SetValue(FenleLixPipeFieldType pipeFieldType, double value)
        {
            // The invariant culture keeps the decimal separator a dot, so 1.5 is always stored as
            // "1.5" whatever the machine's culture.
            SetValue(pipeFieldType, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// This method will return the value of this pipe at the corresponding field key. Remember this
        /// value could be null. Just handle that case in the method call.
        /// </summary>
        /// <param name="fieldType"></param>
        /// <returns></returns>
        public Object GetValueForField(Object fieldType)
        {
            // fieldType must unbox to an int, so a boxed FenleLixPipeFieldType or int works.
            // The result may be null, depending on the field.
            return _PipeFields[(int)fieldType].GetValue();
        }
        #endregion //get/set

        #region Construction Helpers
        /// <summary>
        /// Stores the field at the integer value of its type. This is the same indexing that
        /// GetField, SetValue and GetValueForField use.
        /// </summary>
        private void InitializeField(FenleLixPipeFieldType pipeFieldType, IFenleLixField field)
        {
            _PipeFields[(int)pipeFieldType] = field;
        }
        #endregion //Construction Helpers

        #region IComparable Members
        /// <summary>
        /// The compare to is now implmented using the string values for the pipe names.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(FenleLixPipe other)
        {
            // Pipe numbers are compared as strings, not parsed numerically. For example, "10.1"
            // sorts before "9.1" because '1' comes before '9'. A null other throws
            // NullReferenceException when its PipeNumber is read.
            return this.PipeNumber.CompareTo(other.PipeNumber);
        }
        #endregion
    }
}
