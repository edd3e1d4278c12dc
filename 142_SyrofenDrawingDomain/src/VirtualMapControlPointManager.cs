/*
 * Keeps the control points of a virtual map background as a short list of elements with five
 * fields: X and Y in feet, latitude and longitude in decimal degrees, and a combined
 * latitude-longitude string. The constructor builds the field definitions and then adds three
 * default points. NumberOfControlPoints is kept apart from the list's Count: every loop here runs
 * up to it, and it is the value Write stores and Read restores. Add and Insert refuse when the
 * list already holds four elements, and Delete does nothing. CreateCopy and Read fill existing
 * elements in place rather than adding new ones.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Domain
{
    public class VirtualMapControlPointManager : ObjectListManagerBase, IStorageAtom, INamable
    {
        #region "Constructors"

        /// <summary>
        /// After construction the list holds three default elements. NumberOfControlPoints keeps
        /// its default of zero until CreateCopy, Read or a caller sets it.
        /// </summary>
        public VirtualMapControlPointManager()
        {
            InitializeFields();
            LoadDefaultControlPoints();
        }
        #endregion //Constructors

        #region "Public methods"

        /// <summary>
        /// Resets only the first NumberOfControlPoints elements.
        /// </summary>
        public void ResetControlPoints()
        {
            for (int i = 0; i < NumberOfControlPoints; ++i)
            {
                ((VirtualMapControlPointElement)Elements()[i]).ResetControlPoint();
            }
        }

        /// <summary>
        /// Stops at the first blank element; when NumberOfControlPoints is zero it returns false.
        /// </summary>
        public bool HasAnyBlankControlPoints()
        {
            for (int i = 0; i < NumberOfControlPoints; ++i)
            {
                if (((VirtualMapControlPointElement)Elements()[i]).IsBlank())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The new manager already holds three default elements from its constructor, so each
        /// source element is copied into the element at the same index. NumberOfControlPoints is
        /// set first so that the copy's loop bound and reported count match the source.
        /// </summary>
        public VirtualMapControlPointManager CreateCopy()
        {
            VirtualMapControlPointManager copy = new VirtualMapControlPointManager();
            copy.NumberOfControlPoints = NumberOfControlPoints;
            for (int i = 0; i < NumberOfControlPoints; ++i)
            {
                ((VirtualMapControlPointElement)copy.Elements()[i]).CopyFrom(Elements()[i] as VirtualMapControlPointElement);
            }
            return copy;
        }
        #endregion //Public Methods

        #region "ObjectListManagerBase Implementation"

        public override FieldCollection SupportedFields()
        {
            return this.Fields;
        }

        /// <summary>
        /// Looks up the field by the name given at creation (X, Y, Latitude, Longitude or
        /// LatitudeLongitude). FieldMap is a Dictionary, so an unknown name throws
        /// KeyNotFoundException.
        /// </summary>
        public IField Field(string name)
        {
            return this.FieldMap[name];
        }


        /// <summary>
        /// Writes the count and then each element in order; Read expects exactly this layout.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writeStream = astream as IStorageBinaryWriteStream;

            writeStream.Write(NumberOfControlPoints);
            for (int i = 0; i < NumberOfControlPoints; ++i)
            {
                ((VirtualMapControlPointElement)Elements()[i]).Write(astream);
            }
        }

        /// <summary>
        /// Reads the stored count, then reads one element per stored point into the element at the
        /// same index. Example: a stored count of 4 reads points 0, 1 and 2 into the list. Point 3
        /// is read into a throwaway element so the stream moves past it, and the count is then set
        /// to 3.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream readStream = astream as IStorageBinaryReadStream;

            NumberOfControlPoints = readStream.ReadInt();
            for (int i = 0; i < NumberOfControlPoints; ++i)
            {
                // Skip over the old control point at index 3 for compatibility.
                if (i == 3)
                {
                    new VirtualMapControlPointElement().Read(astream, aiVersion);
                }
                else
                {
                    ((VirtualMapControlPointElement)Elements()[i]).Read(astream, aiVersion);
                }
            }
            // Caps the count at three, so it never reports the skipped point at index 3.
            if (NumberOfControlPoints > 3)
            {
                NumberOfControlPoints = 3;
            }
        }

        /// <summary>
        /// Returns -1 instead of adding when the list already holds four elements; the object
        /// overloads below return null in the same case.
        /// </summary>
        public override int Add()
        {
            if (Count == 4)
            {
                return -1;
            }
            return base.Add();
        }
        public override object Add(object[] aarrayArgs)
        {
            if (Count == 4)
                return null;
            else
                return base.Add(aarrayArgs);
        }

        public override object Insert(int position, object[] aarrayArgs)
        {
            if (Count == 4)
                return null;
            else
                return base.Insert(position, aarrayArgs);
        }

        public override void Delete(int aiIndex)
        {
        }
        #endregion ////ObjectListManagerBase Implementation

        #region "Properties"


        /// <summary>
        /// Separate from Count: it bounds every loop in this class and is the value Write stores.
        /// </summary>
        public int NumberOfControlPoints
        {
            get;
            set;
        }

        public override System.Type ElementType
        {
        	get 
	        { 
                // the element type for this atom is the VirtualMapControlPointElement class.
                return typeof(VirtualMapControlPointElement);
	        }
        }

        public string Name
        {
            get { return "VirtualMapControlPointManager"; }
        }
        #endregion //Properties

        #region "Private Methods"

        /// <summary>
        /// With exactly four arguments, each is unboxed as double, so each must be a boxed double
        /// or the cast throws InvalidCastException. Any other length, such as the empty arrays used
        /// for the defaults, gives a default element.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length == 4)
            {
                return new VirtualMapControlPointElement((double)aarrayArgs[0], (double)aarrayArgs[1], (double)aarrayArgs[2], (double)aarrayArgs[3]);
            }
            else
            {
                return new VirtualMapControlPointElement();
            }
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        /// <summary>
        /// Builds the five field definitions, each registered under its model's Name. The null
        /// check on both Fields and FieldMap keeps a second call from adding duplicate keys, which
        /// Dictionary.Add would reject with ArgumentException.
        /// </summary>
        private void InitializeFields()
        {
            if (Fields == null && FieldMap == null)
            {
                Fields = new FieldCollection();
                FieldMap = new Dictionary<string, IField>();
                IAttributeDefinition attDefn = null;
                IField attModel = null;

                // X and Y are doubles in feet, shown with seven significant digits.
                attDefn = new DisconnectedAttributeDefinition("X",
                                                               typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless7Sig),
                                                               Unit.Feet, ChoiceValidaterFactory.Current.None(),
                                                               "BingMaps_X", TextManager.Current["category_general"],
                                                               string.Empty, 0.0);
                attModel = new UnitizedObjectListAttributeModel(attDefn, this, "X");
                Fields.Add(attModel);
                FieldMap.Add(attModel.Name, attModel);

                attDefn = new DisconnectedAttributeDefinition("Y",
                                                               typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Unitless7Sig),
                                                                Unit.Feet, ChoiceValidaterFactory.Current.None(),
                                                               "BingMaps_Y", TextManager.Current["category_general"],
                                                               string.Empty, 0.0);
                attModel = new UnitizedObjectListAttributeModel(attDefn, this, "Y");
                Fields.Add(attModel);
                FieldMap.Add(attModel.Name, attModel);

                // Latitude and longitude are unitless doubles shown as decimal degrees.
                attDefn = new DisconnectedAttributeDefinition("Latitude",
                                                               typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeographicDecimalDegrees),
                                                                Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(),
                                                               "BingMaps_Latitude", TextManager.Current["category_general"],
                                                               string.Empty, 0.0);
                attModel = new UnitizedObjectListAttributeModel(attDefn, this, "Latitude");
                Fields.Add(attModel);
                FieldMap.Add(attModel.Name, attModel);

                attDefn = new DisconnectedAttributeDefinition("Longitude",
                                                               typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeographicDecimalDegrees),
                                                               Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(),
                                                               "BingMaps_Longitude", TextManager.Current["category_general"],
                                                               string.Empty, 0.0);
                attModel = new UnitizedObjectListAttributeModel(attDefn, this, "Longitude");
                Fields.Add(attModel);
                FieldMap.Add(attModel.Name, attModel);

                // The combined value is a string with no formatter name and no unit.
                attDefn = new DisconnectedAttributeDefinition("LatitudeLongitude",
                                                              typeof(string), string.Empty,
                                                              Unit.None, ChoiceValidaterFactory.Current.None(),
                                                              "BingMaps_LatitudeLongitude", TextManager.Current["category_general"],
                                                              string.Empty, 0.0);
                attModel = new UnitizedObjectListAttributeModel(attDefn, this, "LatitudeLongitude");
                Fields.Add(attModel);
                FieldMap.Add(attModel.Name, attModel);
            }
        }

        /// <summary>
        /// Each default goes through the overridden Add, so the four-element limit applies to these
        /// as well.
        /// </summary>
        private void LoadDefaultControlPoints()
        {
            Add(new object[0]);
            Add(new object[0]);
            Add(new object[0]);
        }
        #endregion //Private Methods

        #region "Member variables"

        #region "Fields"

        private FieldCollection Fields
        {
            get;
            set;
        }

        private IDictionary<string, IField> FieldMap
        {
            get;
            set;
        }
        #endregion //Fields

        #endregion //Member variables
    }
}
