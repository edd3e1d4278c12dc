// The EC model the property panes show, one instance per coordinate system,
// datum or ellipsoid with its definition's values (an edited value is written back to the object), and the organisation classes (groups of key names) that the selection
// panel's favourites files are written in.
using System;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.GeoCoordinates
    {
    /// <summary>
    /// Builds the EC classes the property panes display. Each Get...Properties call copies one
    /// coordinate system, ellipsoid or datum into a single EC instance through reflection, and
    /// hooks that instance so a pane edit is written back to the source object. The static
    /// Organization classes describe the XML layout of favourites files.
    /// </summary>
    public class GCSECObjectModel
        {
        private readonly bool m_showNonCSMapData;
        private readonly bool m_editNonCSMapData;

        /// <summary>
        /// Fill reads each of these names as a public property of the source object by reflection,
        /// so every entry must exist on the source type; a missing one makes GetProperty return
        /// null and Fill throws.
        /// </summary>
        private static readonly string[] s_coordinateSystemStrings = { "Name", "Description", "Group", "Source", "Location", "Projection", "Units", "DatumName", "EllipsoidName" };
        /// <summary>
        /// Fill unboxes these values with a (double) cast, so each named property must be of type
        /// double; an int or float property would throw InvalidCastException.
        /// </summary>
        private static readonly string[] s_coordinateSystemNumbers = { "OriginLatitude", "OriginLongitude", "FalseEasting", "FalseNorthing", "ScaleReduction",
            "StandardParallel1", "StandardParallel2", "CentralMeridian", "MinimumLongitude", "MaximumLongitude", "MinimumLatitude", "MaximumLatitude" };
        private static readonly string[] s_datumStrings = { "Name", "Description", "Source", "EllipsoidName", "ConvertToWGS84Method" };

        /// <summary>
        /// Static field initialisers run in the order they appear in the file, so each class must
        /// be declared below its name arrays; moved above them, MakeClass would receive null arrays
        /// and its foreach would throw.
        /// </summary>
        private static readonly ECClass s_coordinateSystemClass = MakeClass ("CoordinateSystem", false, s_coordinateSystemStrings, s_coordinateSystemNumbers);
        private static readonly string[] s_ellipsoidStrings = { "Name", "Description", "Source" };
        private static readonly string[] s_ellipsoidNumbers = { "EquatorialRadius", "PolarRadius", "Eccentricity" };
        private static readonly ECClass s_ellipsoidClass = MakeClass ("Ellipsoid", false, s_ellipsoidStrings, s_ellipsoidNumbers);
        /// <summary>
        /// This list is repeated literally in GetDatumProperties, and the two must stay identical
        /// because Fill uses the second one to read the values into this class.
        /// </summary>
        private static readonly ECClass s_datumClass = MakeClass ("Datum", false, s_datumStrings, new string[] { "EllipsoidEquatorialRadius", "EllipsoidPolarRadius" });

        /// <summary>The organisation of a favourites file: groups with a name, description, members (key names) and subgroups.</summary>
        internal static readonly ECSchema OrganizationSchema = new ECSchema ("GCSOrganization", 1, 0, "gcsorg");
        internal static readonly ECClass GroupClass;
        internal static readonly ECClass OrganizationClass;

        /// <summary>
        /// Group refers to itself through its Groups array, so GroupClass is assigned before that
        /// property is added, allowing nesting to any depth. The schema exists at this point
        /// because field initialisers run before the static constructor.
        /// </summary>
        static GCSECObjectModel ()
            {
            ECClass keyName = new ECClass ("Member", true);
            keyName.Add (new ECProperty ("KeyName", ECObjects.ECObjects.StringType));
            GroupClass = new ECClass ("Group", true);
            GroupClass.Add (new ECProperty ("Name", ECObjects.ECObjects.StringType));
            GroupClass.Add (new ECProperty ("Description", ECObjects.ECObjects.StringType));
            // Zero to uint.MaxValue puts no practical limit on the count, so an empty group and an
            // organisation with no groups are both valid.
            GroupClass.Add (new ECProperty ("Members", new ECArrayType (keyName, 0, uint.MaxValue)));
            GroupClass.Add (new ECProperty ("Groups", new ECArrayType (GroupClass, 0, uint.MaxValue)));
            OrganizationClass = new ECClass ("Organization", true);
            OrganizationClass.Add (new ECProperty ("Groups", new ECArrayType (GroupClass, 0, uint.MaxValue)));
            // The classes are registered in the schema so that the organisation locater in the
            // selection panel can resolve them when a favourites file is read.
            OrganizationSchema.AddClass (keyName);
            OrganizationSchema.AddClass (GroupClass);
            OrganizationSchema.AddClass (OrganizationClass);
            }

        public GCSECObjectModel (bool showNonCSMapData, bool editNonCSMapData)
            {
            m_showNonCSMapData = showNonCSMapData;
            m_editNonCSMapData = editNonCSMapData;
            }

        /// <summary>
        /// Adds the string-typed properties first and then the double-typed ones, in array order.
        /// This is the order the EC properties have in the class.
        /// </summary>
        private static ECClass MakeClass (string name, bool isStruct, string[] strings, string[] numbers)
            {
            ECClass ecClass = new ECClass (name, isStruct);
            foreach (string property in strings)
                ecClass.Add (new ECProperty (property, ECObjects.ECObjects.StringType));
            foreach (string property in numbers)
                ecClass.Add (new ECProperty (property, ECObjects.ECObjects.DoubleType));
            return ecClass;
            }

        /// <summary>
        /// Every listed string is formatted with the invariant culture, so numbers use '.' and a
        /// null value becomes an empty string. The handler added below captures source, so the
        /// instance keeps the object alive and writes edits directly into it.
        /// </summary>
        private static ECInstanceList Fill (ECClass ecClass, object source, string[] strings, string[] numbers)
            {
            IECInstance instance = ecClass.CreateInstance ();
            foreach (string property in strings)
                instance[property].StringValue = Convert.ToString (source.GetType ().GetProperty (property).GetValue (source, null), CultureInfo.InvariantCulture);
            foreach (string property in numbers)
                instance[property].DoubleValue = (double)source.GetType ().GetProperty (property).GetValue (source, null);
            // Only an object opened for editing (CanEdit, as the edit forms set it) can be changed in a pane.
            System.Reflection.PropertyInfo canEdit = source.GetType ().GetProperty ("CanEdit");
            // The instance is read-only when the source has no CanEdit property or when CanEdit is
            // false.
            instance.IsReadOnly = null == canEdit || !(bool)canEdit.GetValue (source, null);
            // A value edited in a pane is written back to the object it was read from, where that property can be set.
            instance.ECPropertyValueChanged += delegate (object sender, ECPropertyValueChangedEventArgs args)
                {
                // The EC access string is the same as the .NET property name, because MakeClass
                // used the names unchanged. A property that is missing or read-only is skipped
                // without any error.
                System.Reflection.PropertyInfo property = source.GetType ().GetProperty (args.PropertyValue.AccessString);
                if (null == property || !property.CanWrite)
                    return;
                object value = args.PropertyValue.NativeValue;
                // Enum properties are parsed case-insensitively from the edited text. Any other
                // property is converted with ChangeType: a pane double goes into a double property
                // unchanged, while a string "2" goes into an int property as 2.
                property.SetValue (source, property.PropertyType.IsEnum ? Enum.Parse (property.PropertyType, Convert.ToString (value, CultureInfo.InvariantCulture), true)
                                                                       : Convert.ChangeType (value, property.PropertyType, CultureInfo.InvariantCulture), null);
                };
            ECInstanceList list = new ECInstanceList ();
            list.Add (instance);
            return list;
            }

        /// <summary>One instance holding the coordinate system's definition values.</summary>
        public ECInstanceList GetCoordinateSystemProperties (BaseGeoCoordinateSystem coordSys)
            {
            // A null object produces an empty list rather than an instance, so the pane shows no
            // properties.
            return null == coordSys ? new ECInstanceList () : Fill (s_coordinateSystemClass, coordSys, s_coordinateSystemStrings, s_coordinateSystemNumbers);
            }

        /// <summary>One instance holding the ellipsoid's definition values.</summary>
        public ECInstanceList GetEllipsoidProperties (GeoEllipsoid ellipsoid)
            {
            return null == ellipsoid ? new ECInstanceList () : Fill (s_ellipsoidClass, ellipsoid, s_ellipsoidStrings, s_ellipsoidNumbers);
            }

        /// <summary>One instance holding the datum's definition values.</summary>
        public ECInstanceList GetDatumProperties (GeoDatum datum)
            {
            return null == datum ? new ECInstanceList () : Fill (s_datumClass, datum, s_datumStrings, new string[] { "EllipsoidEquatorialRadius", "EllipsoidPolarRadius" });
            }
        }
    }
