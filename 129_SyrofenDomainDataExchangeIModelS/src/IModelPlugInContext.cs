/*
 * Keeps a set of data source and layout settings and converts them to and from one UTF-8 text of
 * '|'-separated name/value pairs. The settings are credentials, per-type size multipliers,
 * reference files, per-element-type field descriptors and element id lists, per-element color and
 * multiplier maps, and numeric formatters. Serialize writes each name and then its value. The
 * Stream constructor walks the same pairs and hands each compound value to a matching private
 * reader. Compound values use inner delimiters ('~', '!', '"', '*', ';'), so every private
 * Serialize overload must stay in step with its reader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.IO;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    /// <summary>
    /// Clone below implements ICloneable&lt;IModelPlugInContext&gt;; the element type descriptors
    /// are held in memory and copied by Clone but never written by Serialize.
    /// </summary>
    public class IModelPlugInContext : ICloneable<IModelPlugInContext>
    {
        #region Properties

        /// <summary>
        /// Creates the three maps that have private setters; the other collections stay null until
        /// their property getters create them on first read.
        /// </summary>
        public IModelPlugInContext()
        {
            ElementTypeDescriptors = new Dictionary<int, ElementTypeDescriptor>();
            ElementIdColorMap = new Dictionary<int, int>();
            ElementIdMultipliersMap = new Dictionary<int, double>();
        }

        /// <summary>
        /// Rebuilds a context from text written by Serialize; any setting not named in the stream
        /// keeps the default from this() and the field initializers, for example a time step of -1.
        /// </summary>
        public IModelPlugInContext( Stream stream )
            : this()
        {
            // Reads the whole stream as UTF-8 at once; the reader is not disposed, so the caller's
            // stream stays open and remains the caller's to close.
            var rawString = new StreamReader( stream, Encoding.UTF8 ).ReadToEnd();
            // Names and values alternate, e.g. Version|1.0|DataSetTypeName|X| splits into Version,
            // 1.0, DataSetTypeName, X and a final empty string left by the trailing '|'.
            var tags = rawString.Split( '|' );

            // Even indices hold names and the next odd index holds the value, so the index
            // advances by two each pass.
            for ( int i = 0; i < tags.Length; i += 2 )
            {
                string name = tags[i];
                // The trailing '|' written by Serialize leaves an empty name that ends the loop;
                // an empty stream splits into a single empty tag and leaves every default in
                // place.
                if ( string.IsNullOrEmpty( name ) )
                {
                    break;
                }
                // Every name needs a value after it; a name in the last slot makes tags[i + 1]
                // throw IndexOutOfRangeException.
                string valueString = tags[i + 1];

                switch ( name )
                {
                    // Version and the two data source class names are accepted and skipped, so the
                    // version that Serialize writes has no effect on reading.
                    case "Version":
                        break;
                    case "DataSourceAssemblyName":
                        break;
                    case "DataSourceClass":
                        break;
                    case "DataSetTypeName":
                        // A value written from a null string arrives here as an empty string, not
                        // null.
                        DataSetTypeName = valueString;
                        break;
                    case "DataSourceFileName":
                        DataSourceFileName = valueString;
                        break;
                    case "DataSourceConnectionType":
                        // Enum.Parse expects the member name that Serialize writes with ToString;
                        // an unknown name throws ArgumentException.
                        DataSourceConnectionType = (ConnectionType)Enum.Parse(typeof(ConnectionType), valueString);
                        break;
                    case "DataSourceScenarioIDToPublish":
                        // The backing field is passed because out needs a variable; text that is
                        // not an integer makes TryParse store 0 instead of throwing.
                        int.TryParse( valueString, out dataSourceScenarioIDToPublish );
                        break;
                    case "DataSourceTimeStepToPublish":
                        // As above, an unparsable time step becomes 0 rather than keeping the -1
                        // default.
                        int.TryParse( valueString, out dataSourceTimeStepToPublish );
                        break;
                    case "AssemblyResolutionPath":
                        AssemblyResolutionPath = valueString;
                        break;
                    case "Dgn2DCellLibFileName":
                        Dgn2DCellLibFileName = valueString;
                        break;
                    case "Dgn3DCellLibFileName":
                        Dgn3DCellLibFileName = valueString;
                        break;
                    case "Credential":
                        // Serialize writes one Credential pair per entry, so this name can occur
                        // many times and each occurrence adds one key-value pair.
                        DeserializeCredential( valueString );
                        break;
                    case "TypeSizeMultiplier":
                        // Also written once per entry; a later pair for the same type name
                        // overwrites the earlier value.
                        DeserializeTypeSizeMultiplier( valueString );
                        break;
                    case "References":
                        // References are appended to the existing list, so a second References
                        // pair adds to the first instead of replacing it.
                        DeserializeReferences( valueString );
                        break;
                    case "ElementIdsMap":
                        // The map readers replace their whole target map, so for these names the
                        // last pair in the stream wins.
                        DeserializeElementIdMap( valueString );
                        break;
                    case "ElementIdColorMap":
                        DeserializeElementIdColorMap( valueString );
                        break;
                    case "ElementIdMultiplierMap":
                        DeserializeElementIdMultiplierMap( valueString );
                        break;
                    case "FieldDescriptorMap":
                        DeserializeFieldDescriptorMap( valueString );
                        break;
                    case "NumericPresentationManager":
                        DeserializeNumericPresentationManager( valueString );
                        break;
                    case "ExcludeInactiveElements":
                        // bool.Parse accepts the True or False text that bool.ToString writes and
                        // throws FormatException on anything else.
                        this.excludeInactiveElements = bool.Parse( valueString );
                        break;
                    default:
                        // An unknown name stops reading with an exception, so every name that
                        // Serialize writes needs a case in this switch.
                        throw new IndexOutOfRangeException();
                }
            }
        }


        /// <summary>
        /// Builds an independent context: scalar settings are assigned, while credentials, size
        /// multipliers, references and the three int-keyed maps are copied entry by entry into the
        /// new instance's own collections. Adding or removing entries in one context therefore
        /// leaves the other unchanged. The numeric presentation manager and the
        /// ElementTypeDescriptor values are shared by reference.
        /// </summary>
        public IModelPlugInContext Clone()
        {
            var returnContext = new IModelPlugInContext();

            // no need to clone these guys just yet since we aren't changing them
            returnContext.NumericPresentationManager = NumericPresentationManager;
            returnContext.Dgn2DCellLibFileName = Dgn2DCellLibFileName;
            returnContext.Dgn3DCellLibFileName = Dgn3DCellLibFileName;

            // these we need to duplicate properly
            returnContext.AssemblyResolutionPath = AssemblyResolutionPath;
            returnContext.DataSetTypeName = DataSetTypeName;
            returnContext.DataSourceFileName = DataSourceFileName;
            returnContext.DataSourceConnectionType = DataSourceConnectionType;
            returnContext.ExcludeInactiveElements = ExcludeInactiveElements;
            returnContext.DataSourceScenarioIDToPublish = DataSourceScenarioIDToPublish;
            returnContext.DataSourceTimeStepToPublish = DataSourceTimeStepToPublish;

            returnContext.References.AddRange( returnContext.References );

            // copy credentials
            foreach ( string credentialKey in GetCredentialKeys() )
            {
                // GetCredentialKeys returns a snapshot list, and each pair goes into the clone's
                // own map, which starts empty, so AddCredential meets no duplicate key here.
                returnContext.AddCredential( credentialKey, GetCredential( credentialKey ) );
            }

            // copy CellSizeMultipliers
            foreach ( KeyValuePair<string, double> kvp in TypeSizeMultiplierMap )
            {
                // SetCellSizeMultiplier writes through the indexer, so each type name appears once
                // in the clone's map.
                returnContext.SetCellSizeMultiplier( kvp.Key, kvp.Value );
            }

            // copy refs
            foreach ( Reference reference in References )
            {
                // Each Reference is rebuilt with the five-argument constructor, so changing
                // FileName or Scale on the clone's entries leaves the original's entries as they
                // were.
                returnContext.References.Add( new Reference( reference.FileName,
                                                             reference.LengthUnit,
                                                             reference.Origin,
                                                             reference.IsRasterFile,
                                                             reference.Scale ) );
            }

            // copy ElementTypeDescriptors
            foreach ( KeyValuePair<int, ElementTypeDescriptor> elementTypeDescriptor in ElementTypeDescriptors )
            {
                // Only the dictionary is new; each ElementTypeDescriptor object is the same
                // instance in both contexts.
                returnContext.ElementTypeDescriptors.Add( elementTypeDescriptor.Key,
                                                         elementTypeDescriptor.Value );
            }

            // copy ElementIdColorMap
            foreach ( KeyValuePair<int, int> elementIdColor in ElementIdColorMap )
            {
                // Add cannot collide here because the parameterless constructor created the
                // clone's map empty.
                returnContext.ElementIdColorMap.Add( elementIdColor.Key,
                                                     elementIdColor.Value );
            }

            // copy _elementIdMultipliersMap
            foreach ( KeyValuePair<int, double> multiplierMap in ElementIdMultipliersMap )
            {
                returnContext.ElementIdMultipliersMap.Add( multiplierMap.Key,
                                                           multiplierMap.Value );
            }

            return returnContext;
        }


        /// <summary>
        /// Serialize writes this without SerializeString, but writing a null string emits nothing,
        /// so null reads back as an empty string.
        /// </summary>
        public string DataSourceFileName
        {
            get { return dataSourceFileName; }
            set { dataSourceFileName = value; }
        }

        /// <summary>
        /// Defaults to 0 and is written and read as a plain integer.
        /// </summary>
        public int DataSourceScenarioIDToPublish
        {
            get { return dataSourceScenarioIDToPublish; }
            set { dataSourceScenarioIDToPublish = value; }
        }

        /// <summary>
        /// Defaults to -1 through its field initializer, and a stream without this pair keeps -1.
        /// </summary>
        public int DataSourceTimeStepToPublish
        {
            get { return dataSourceTimeStepToPublish; }
            set { dataSourceTimeStepToPublish = value; }
        }

        /// <summary>
        /// Starts at the default that ConnectionPropertyHelper gives for the connection type
        /// property and round-trips as its enum member name.
        /// </summary>
        public ConnectionType DataSourceConnectionType
        {
            get { return dataSourceConnectionType; }
            set { dataSourceConnectionType = value; }
        }

        public string DataSetTypeName
        {
            get { return dataSetTypeName; }
            set { dataSetTypeName = value; }
        }

        /// <summary>
        /// Written through SerializeString, so a null path is stored as empty text and reads back
        /// as an empty string.
        /// </summary>
        public string AssemblyResolutionPath
        {
            get { return assemblyResolutionPath; }
            set { assemblyResolutionPath = value; }
        }

        /// <summary>
        /// Clone shares this object rather than copying it; when it is null, Serialize writes
        /// {npm}~0~, and reading that back creates an empty manager rather than null.
        /// </summary>
        public NumericPresentationManager NumericPresentationManager
        {
            get { return numericPresentationManager; }
            set { numericPresentationManager = value; }
        }

        /// <summary>
        /// Both cell library names pass through SerializeString, so a null value reads back as an
        /// empty string.
        /// </summary>
        public string Dgn2DCellLibFileName
        {
            get { return dgn2DCellLibFileName; }
            set { dgn2DCellLibFileName = value; }
        }

        public string Dgn3DCellLibFileName
        {
            get { return dgn3DCellLibFileName; }
            set { dgn3DCellLibFileName = value; }
        }

        /// <summary>
        /// Created on first read, so it never returns null; callers and DeserializeReferences add
        /// to this same list instance.
        /// </summary>
        public List<Reference> References
        {
            get
            {
                if ( references == null )
                {
                    references = new List<Reference>( 0 );
                }
                return references;
            }
        }

        /// <summary>
        /// Starts as an empty Dictionary; DeserializeElementIdColorMap swaps in a new one, and
        /// callers otherwise fill it through the dictionary interface.
        /// </summary>
        public IDictionary<int, int> ElementIdColorMap
        {
            get;
            private set;
        }

        /// <summary>
        /// Follows the ElementIdColorMap pattern; multipliers are written and read with the
        /// invariant culture, so the decimal point survives a comma-decimal locale.
        /// </summary>
        public IDictionary<int, double> ElementIdMultipliersMap
        {
            get;
            private set;
        }

        /// <summary>
        /// Round-trips as the True/False text of bool.ToString and bool.Parse.
        /// </summary>
        public bool ExcludeInactiveElements
        {
            get { return excludeInactiveElements; }
            set { excludeInactiveElements = value; }
        }

        /// <summary>
        /// Copied by Clone but left out by Serialize, so a context rebuilt from a stream starts
        /// with this map empty.
        /// </summary>
        public IDictionary<int, ElementTypeDescriptor> ElementTypeDescriptors
        {
            get;
            private set;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key and ArgumentNullException on
        /// a null key; in the stream the key and value are joined by '~', and the reader keeps only
        /// the first two '~'-separated pieces.
        /// </summary>
        public void AddCredential( string key, string value )
        {
            CredentialMap.Add( key, value );
        }

        /// <summary>
        /// Returns false when the key is absent instead of throwing.
        /// </summary>
        public bool RemoveCredential( string key )
        {
            return CredentialMap.Remove( key );
        }

        /// <summary>
        /// Builds a new list sized to the map, so the caller may remove credentials while looping
        /// over the result.
        /// </summary>
        public IList<string> GetCredentialKeys()
        {
            var list = new List<string>( CredentialMap.Count );

            foreach ( KeyValuePair<string, string> kvp in CredentialMap )
            {
                list.Add( kvp.Key );
            }

            return list;
        }

        /// <summary>
        /// Registers one type name under an element type in two parallel two-level maps: one for
        /// its field descriptors and one for its element ids. Each inner dictionary is created the
        /// first time its element type is used. A duplicate type name under the same element type
        /// throws ArgumentException from the first Add, before the id map is touched. The list and
        /// collection objects are stored as given.
        /// </summary>
        public void AddModelingElementType( ModelingElementType modelingElementType,
                                           string typeName,
                                           IList<FieldDescriptor> fieldDescriptors,
                                           HmIDCollection elementIds )
        {
            Dictionary<string, IList<FieldDescriptor>> typeNameMap;
            if ( !FieldDescriptorMap.TryGetValue( modelingElementType, out typeNameMap ) )
            {
                typeNameMap = new Dictionary<string, IList<FieldDescriptor>>();
                FieldDescriptorMap.Add( modelingElementType, typeNameMap );
            }

            typeNameMap.Add( typeName, fieldDescriptors );

            // map _elementIds Field values to the element type
            Dictionary<string, HmIDCollection> elementIdTypeMap;
            // Mirrors the step above, so GetFieldDescriptors and GetElementIds answer for the same
            // element type and name pairs.
            if ( !ElementIdsMap.TryGetValue( modelingElementType, out elementIdTypeMap ) )
            {
                elementIdTypeMap = new Dictionary<string, HmIDCollection>();
                ElementIdsMap.Add( modelingElementType, elementIdTypeMap );
            }

            elementIdTypeMap.Add( typeName, elementIds );
        }

        /// <summary>
        /// Reads type names only from the field descriptor map; an unknown element type yields a
        /// new empty list rather than null.
        /// </summary>
        public IList<string> GetTypeNames( ModelingElementType modelingElementType )
        {
            Dictionary<string, IList<FieldDescriptor>> typeNameMap;
            if ( !FieldDescriptorMap.TryGetValue( modelingElementType, out typeNameMap ) )
            {
                return new List<string>( 0 );
            }

            var list = new List<string>( typeNameMap.Count );
            Dictionary<string, IList<FieldDescriptor>>.Enumerator e = typeNameMap.GetEnumerator();
            while ( e.MoveNext() )
            {
                list.Add( e.Current.Key );
            }

            return list;
        }

        /// <summary>
        /// Returns null for an absent key instead of throwing KeyNotFoundException.
        /// </summary>
        public string GetCredential( string key )
        {
            string credential;
            if ( !CredentialMap.TryGetValue( key, out credential ) )
            {
                return null;
            }

            return credential;
        }

        /// <summary>
        /// Does a two-level lookup; a miss at either level yields a new empty list, and a hit
        /// returns the stored list itself, so changes to it change this context's data.
        /// </summary>
        public IList<FieldDescriptor> GetFieldDescriptors( ModelingElementType modelingElementType,
                                                          string typeName )
        {
            Dictionary<string, IList<FieldDescriptor>> typeNameMap;
            if ( !FieldDescriptorMap.TryGetValue( modelingElementType, out typeNameMap ) )
            {
                return new List<FieldDescriptor>( 0 );
            }

            IList<FieldDescriptor> fieldDescriptors;
            if ( !typeNameMap.TryGetValue( typeName, out fieldDescriptors ) )
            {
                return new List<FieldDescriptor>( 0 );
            }

            return fieldDescriptors;
        }

        /// <summary>
        /// Does the same two-level lookup over the element id map; a miss returns a new
        /// HmIDCollection built with argument 0, and a hit returns the stored collection.
        /// </summary>
        public HmIDCollection GetElementIds( ModelingElementType modelingElementType,
                                            string typeName )
        {
            Dictionary<string, HmIDCollection> typeNameMap;
            if ( !ElementIdsMap.TryGetValue( modelingElementType, out typeNameMap ) )
            {
                return new HmIDCollection( 0 );
            }

            HmIDCollection elementIds;
            if ( !typeNameMap.TryGetValue( typeName, out elementIds ) )
            {
                return new HmIDCollection( 0 );
            }

            return elementIds;
        }

        /// <summary>
        /// A type name with no entry gets 1.0; e.g. after SetCellSizeMultiplier("Pipe", 2.5) this
        /// returns 2.5 for "Pipe" and 1.0 for any other name.
        /// </summary>
        public double GetCellSizeMultiplier( string typeName )
        {
            double cellsSizeMultiplier;
            if ( !TypeSizeMultiplierMap.TryGetValue( typeName, out cellsSizeMultiplier ) )
            {
                return 1.0;
            }

            return cellsSizeMultiplier;
        }

        /// <summary>
        /// Writes through the indexer, so setting an existing type name overwrites its value
        /// instead of throwing.
        /// </summary>
        public void SetCellSizeMultiplier( string typeName, double sizeMultiplier )
        {
            TypeSizeMultiplierMap[typeName] = sizeMultiplier;
        }

        /// <summary>
        /// Writes every setting as name|value pairs, starting with Version and ending with a lone
        /// '|', in the layout the Stream constructor reads. The reader matches by name, so the
        /// order here matters only for names that repeat. Each compound value goes to a private
        /// Serialize overload that has a paired reader.
        /// </summary>
        public void Serialize( Stream stream )
        {
            // The writer is flushed at the end but never disposed, because disposing a
            // StreamWriter would close the caller's stream.
            var sw = new StreamWriter( stream, Encoding.UTF8 );

            sw.Write( "Version|" );
            // The executing assembly's version is written, but the reader skips it.
            sw.Write( Assembly.GetExecutingAssembly().GetName().Version.ToString() );

            sw.Write( "|DataSetTypeName|" );
            sw.Write( DataSetTypeName );

            sw.Write( "|DataSourceFileName|" );
            sw.Write( DataSourceFileName );

            sw.Write( "|DataSourceConnectionType|" );
            sw.Write( DataSourceConnectionType.ToString() );

            sw.Write( "|DataSourceScenarioIDToPublish|" );
            // TextWriter.Write(int) formats the number with the writer's format provider, and the
            // reader parses it back with int.TryParse.
            sw.Write( DataSourceScenarioIDToPublish );

            sw.Write( "|DataSourceTimeStepToPublish|" );
            sw.Write( DataSourceTimeStepToPublish );

            sw.Write( "|AssemblyResolutionPath|" );
            sw.Write( SerializeString( AssemblyResolutionPath ) );

            sw.Write( "|Dgn2DCellLibFileName|" );
            sw.Write( SerializeString( Dgn2DCellLibFileName ) );

            sw.Write( "|Dgn3DCellLibFileName|" );
            sw.Write( SerializeString( Dgn3DCellLibFileName ) );

            sw.Write( "|ExcludeInactiveElements|" );
            sw.Write( ExcludeInactiveElements.ToString() );

            // do not serialize _elementTypeDescriptors - these are serialized in the branches of the tree
            foreach ( KeyValuePair<string, string> kvp in CredentialMap )
            {
                // Writes one Credential pair per entry; e.g. key k with value v gives
                // |Credential|k~v.
                sw.Write( string.Format( System.Globalization.CultureInfo.InvariantCulture, 
                                         "|Credential|{0}~{1}",
                                         kvp.Key, 
                                         kvp.Value ) );
            }

            foreach ( KeyValuePair<string, double> kvp in TypeSizeMultiplierMap )
            {
                // Values use the invariant culture; e.g. type Pipe with 2.5 gives
                // |TypeSizeMultiplier|Pipe~2.5, which matches the invariant parse in
                // DeserializeTypeSizeMultiplier.
                sw.Write( string.Format( System.Globalization.CultureInfo.InvariantCulture, 
                                         "|TypeSizeMultiplier|{0}~{1}",
                                         kvp.Key, 
                                         kvp.Value ) );
            }

            sw.Write( "|References|" );
            // The static type of References selects the IList<Reference> overload.
            Serialize( References, sw );

            sw.Write( "|ElementIdsMap|" );
            // ElementIdsMap fits only the non-generic IDictionary overload, which walks the nested
            // maps; the two int-keyed maps below fit their own typed overloads.
            Serialize( ElementIdsMap, sw );

            sw.Write( "|ElementIdColorMap|" );
            Serialize( ElementIdColorMap, sw );

            sw.Write( "|ElementIdMultiplierMap|" );
            Serialize( ElementIdMultipliersMap, sw );

            sw.Write( "|FieldDescriptorMap|" );
            // Also goes through the IDictionary overload, but here the inner values are
            // IList<FieldDescriptor> rather than HmIDCollection.
            Serialize( FieldDescriptorMap, sw );

            sw.Write( "|NumericPresentationManager|" );
            Serialize( NumericPresentationManager, sw );

            // The closing '|' produces the empty final tag that stops the reader's loop.
            sw.Write( "|" );

            // Flush pushes the buffered text into the stream; because the writer is never
            // disposed, nothing else does.
            sw.Flush();
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Created on first access; AddModelingElementType fills it, and
        /// DeserializeFieldDescriptorMap replaces the backing field outright.
        /// </summary>
        private Dictionary<ModelingElementType, Dictionary<string, IList<FieldDescriptor>>>
            FieldDescriptorMap
        {
            get
            {
                if ( fieldDescriptorMap == null )
                {
                    fieldDescriptorMap =
                        new Dictionary<ModelingElementType, Dictionary<string, IList<FieldDescriptor>>>();
                }
                return fieldDescriptorMap;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern; DeserializeElementIdMap assigns the backing field directly,
        /// so any existing map is replaced.
        /// </summary>
        private Dictionary<ModelingElementType, Dictionary<string, HmIDCollection>> ElementIdsMap
        {
            get
            {
                if ( elementIdsMap == null )
                {
                    elementIdsMap = new Dictionary<ModelingElementType, Dictionary<string, HmIDCollection>>();
                }
                return elementIdsMap;
            }
        }

        /// <summary>
        /// Created lazily; it backs AddCredential, GetCredential, RemoveCredential and the
        /// Credential pairs in the stream.
        /// </summary>
        private Dictionary<string, string> CredentialMap
        {
            get
            {
                if ( credentialMap == null )
                {
                    credentialMap = new Dictionary<string, string>();
                }
                return credentialMap;
            }
        }

        /// <summary>
        /// Created lazily; it backs GetCellSizeMultiplier, SetCellSizeMultiplier and the
        /// TypeSizeMultiplier pairs.
        /// </summary>
        private Dictionary<string, double> TypeSizeMultiplierMap
        {
            get
            {
                if ( typeSizeMultiplierMap == null )
                {
                    typeSizeMultiplierMap = new Dictionary<string, double>();
                }
                return typeSizeMultiplierMap;
            }
        }

        /// <summary>
        ///     Deserialize references 
        /// </summary>
        /// <param name="unparsed"></param>
        /// <remarks>
        ///     This method expects header string of the format "{refs}"n" where n is the number of reference
        ///     data items that follow.
        /// </remarks>
        private void DeserializeReferences( string unparsed )
        {
            // Splits on double quotes; e.g. {refs}"1"a.dgn*3*1.5*2*False*1*" gives {refs}, 1, the
            // reference tag and a trailing empty string.
            string[] tags = unparsed.Split( '"' );
            // The first token must be the {refs} header, otherwise ApplicationException is thrown.
            if ( tags[0] != "{refs}" )
            {
                throw new ApplicationException();
            }
            // The count must parse as an integer, but the loop below stops at the first empty
            // token, which the writer's closing quote supplies.
            int refCount = int.Parse( tags[1] );
            for ( int i = 2; i < tags.Length; i++ )
            {
                if ( string.IsNullOrEmpty( tags[i] ) )
                {
                    break;
                }

                // Each tag is file*unit*x*y*raster*scale* and splits into seven pieces, the last
                // one empty, e.g. a.dgn, 3, 1.5, 2, False, 1 and an empty string.
                string[] refInfo = tags[i].Split( '*' );
                if ( refInfo.Length < 4 )
                {
                    throw new ApplicationException();
                }

                // The length unit travels as its integer value and is cast back here.
                LengthUnit lengthUnit = (LengthUnit)int.Parse( refInfo[1] );
                // Coordinates and scale are parsed with the invariant culture to match the writer.
                var point = new GeometryPoint( double.Parse( refInfo[2],
                                                             System.Globalization.CultureInfo.InvariantCulture ),
                                             double.Parse( refInfo[3],
                                                           System.Globalization.CultureInfo.InvariantCulture ) );

                bool isRasterFile = bool.Parse( refInfo[4] );
                double refFileScale = double.Parse( refInfo[5], System.Globalization.CultureInfo.InvariantCulture );

                // Appends through the lazy References getter, so new entries join whatever the
                // list already holds.
                References.Add( new Reference( refInfo[0], lengthUnit, point, isRasterFile, refFileScale ) );
            }
        }

        /// <summary>
        ///     Serializes an element id-color mapping
        /// </summary>
        /// <param name="elementIdColorMap">Element id-color mapping</param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes like "{map}~n~elementId1!color1!elementId2!color2!...~" to the output file
        ///     where n is the number of _elementIds color pairs.
        /// </remarks>
        private void Serialize( IDictionary<int, int> elementIdColorMap, StreamWriter sw )
        {
            // Puts the header, the count and all pairs into '~'-separated groups; e.g. ids 5 and 6
            // with colors 7 and 9 give {map}~2~5!7!6!9!~.
            sw.Write( "{map}~" );
            sw.Write( elementIdColorMap.Count.ToString() );
            sw.Write( "~" );

            foreach ( KeyValuePair<int, int> elementIdColor in elementIdColorMap )
            {
                sw.Write( elementIdColor.Key.ToString() );
                sw.Write( "!" );
                sw.Write( elementIdColor.Value.ToString() );
                sw.Write( "!" );
            }

            sw.Write( "~" );
        }

        /// <summary>
        ///     Serializes an element id-multiplier mapping
        /// </summary>
        /// <param name="elementIdMultiplierMap">Element id-multiplier mapping</param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes like "{map}~n~elementId1!multiplier1!elementId2!multiplier2!...~" to the output file
        ///     where n is the number of _elementIds multiplier pairs.
        /// </remarks>
        private void Serialize( IDictionary<int, double> elementIdMultiplierMap, StreamWriter sw )
        {
            // Uses the color map layout, with the multiplier in the value slot.
            sw.Write( "{map}~" );
            sw.Write( elementIdMultiplierMap.Count.ToString() );
            sw.Write( "~" );

            foreach ( KeyValuePair<int, double> elementIdMultiplier in elementIdMultiplierMap )
            {
                sw.Write( elementIdMultiplier.Key.ToString() );
                sw.Write( "!" );
                // The invariant culture keeps the decimal point, so 0.5 is written as 0.5 and not
                // 0,5 under a comma-decimal locale.
                sw.Write( elementIdMultiplier.Value.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                sw.Write( "!" );
            }

            sw.Write( "~" );
        }

        /// <summary>
        ///     Deserialize _elementIds multiplier map cache
        /// </summary>
        /// <param name="unparsed"></param>
        /// <remarks>
        ///     This method expects header string of the format "{map}"n" where n is the number of elementId
        ///     description pairs that follow.
        /// </remarks>
        private void DeserializeElementIdMultiplierMap( string unparsed )
        {
            // Traces the raw text before parsing.
            TraceLibrary.WriteLine( HmTraceLevel.Informational,
                                    this,
                                    "DeserializeElementIdMultiplierMap",
                                    unparsed );

            try
            {
                // Splitting {map}~2~5!0.5!6!2!~~ on '~' gives {map}, 2, the pair list and two
                // empty strings, so all pairs sit in tags[2].
                string[] tags = unparsed.Split( '~' );
                if ( tags[0] != "{map}" )
                {
                    throw new InvalidOperationException( "Invalid string: " + unparsed );
                }
                // The count only sizes the new dictionary; the pairs themselves decide how many
                // entries are added.
                int count = int.Parse( tags[1] );

                // Splitting 5!0.5!6!2! on '!' gives five tokens, the last one empty.
                tags = tags[2].Split( '!' );
                // A new dictionary replaces the one made by the constructor, so any entries
                // already held are dropped.
                ElementIdMultipliersMap = new Dictionary<int, double>( count );
                // The bound of length minus one runs i = 0 and 2 for the five tokens above, and
                // runs no pass for an empty map, whose tags[2] splits into one empty token.
                for ( int i = 0; i < tags.Length - 1; i += 2 )
                {
                    // An empty id or value ends parsing early.
                    if ( string.IsNullOrEmpty( tags[i] ) || string.IsNullOrEmpty( tags[i + 1] ) )
                    {
                        break;
                    }

                    int id = int.Parse( tags[i] );
                    double multiplier =
                        double.Parse( tags[i + 1],
                                      System.Globalization.CultureInfo.InvariantCulture );
                    // A repeated id throws ArgumentException, which the catch below wraps.
                    ElementIdMultipliersMap.Add( id, multiplier );
                }
            }
            catch ( Exception e )
            {
                TraceLibrary.WriteLine( HmTraceLevel.Informational,
                                        this,
                                        "DeserializeElementIdColorMap",
                                        e );
                // Rethrows as a general Exception whose message holds the original exception text
                // plus the raw input, with the original kept as InnerException.
                throw new Exception( e + "\n\n" + unparsed, e );
            }
        }

        /// <summary>
        ///     Deserialize _elementIds color map cache
        /// </summary>
        /// <param name="unparsed"></param>
        /// <remarks>
        ///     This method expects header string of the format "{map}"n" where n is the number of elementId
        ///     description pairs that follow.
        /// </remarks>
        private void DeserializeElementIdColorMap( string unparsed )
        {
            TraceLibrary.WriteLine( HmTraceLevel.Informational,
                                    this,
                                    "DeserializeElementIdColorMap",
                                    unparsed );

            try
            {
                // Uses the multiplier map layout; colors are integers that int.Parse reads in the
                // current culture, just as int.ToString wrote them.
                string[] tags = unparsed.Split( '~' );
                if ( tags[0] != "{map}" )
                {
                    throw new InvalidOperationException( "Invalid string: " + unparsed );
                }
                int count = int.Parse( tags[1] );

                tags = tags[2].Split( '!' );
                // Replaces the map wholesale, as the multiplier reader does.
                ElementIdColorMap = new Dictionary<int, int>( count );
                for ( int i = 0; i < tags.Length - 1; i += 2 )
                {
                    if ( string.IsNullOrEmpty( tags[i] ) || string.IsNullOrEmpty( tags[i + 1] ) )
                    {
                        break;
                    }

                    int id = int.Parse( tags[i] );
                    int color = int.Parse( tags[i + 1] );
                    ElementIdColorMap.Add( id, color );
                }
            }
            catch ( Exception e )
            {
                // Traces the failure before the wrapped rethrow below.
                TraceLibrary.WriteLine( HmTraceLevel.Informational,
                                        this,
                                        "DeserializeElementIdColorMap",
                                        e );
                throw new Exception( e + "\n\n" + unparsed, e );
            }
        }

        /// <summary>
        ///     Deserialize _elementIds map cache
        /// </summary>
        /// <param name="unparsed">String generated by the Serialize(Dictionary<ModelingElementType, Dictionary<string, HmIDCollection>> elementIdsMap, StreamWriter sw) method</param>
        /// <remarks>
        ///     This method expects header string of the format "{map}"n" where n is the number of ModelingElementType
        ///     mapped values that follow.  Each ModelingElementType mapped value is expected to be a Dictionary
        ///     mapping from a string (the type name) to a HmIDCollection of _elementIds for that type.
        /// </remarks>
        private void DeserializeElementIdMap( string unparsed )
        {
            // Writer layout: {map}~n~Type~{map}~m~name~{list}!k!id!...~~...; each type takes 2*m+4
            // '~' tokens, counting the type, its header pair and the closing empty token.
            string[] tags = unparsed.Split( '~' );
            if ( tags[0] != "{map}" )
            {
                throw new ApplicationException();
            }

            // The element type count only sizes the new map; the loop stops on an empty token, not
            // on this count.
            int elementTypeCount = int.Parse( tags[1] );
            // Assigned to the field directly, which replaces any map built by
            // AddModelingElementType.
            this.elementIdsMap =
                new Dictionary<ModelingElementType, Dictionary<string, HmIDCollection>>( elementTypeCount );

            for ( int i = 2; i < tags.Length; )
            {
                // The empty token left after the last type, or the one in an empty map written as
                // {map}~0~, ends the loop.
                if ( string.IsNullOrEmpty( tags[i] ) )
                {
                    break;
                }

                // Assumes map format of parsed string:  {map}!n!ModelingElementTypeKey[!{map}!typeCount![(typeName[!{list}!numIds![elementId]n]]]~

                var elementType = (ModelingElementType)Enum.Parse( typeof( ModelingElementType ), tags[i] );

                // Each element type's value must begin with its own {map} header.
                if ( tags[i + 1] != "{map}" )
                {
                    throw new ApplicationException();
                }

                // m, the number of type names under this element type, sets how many name/list
                // token pairs follow.
                var typeCount = int.Parse( tags[i + 2] );
                var typeElementIdsMap = new Dictionary<string, HmIDCollection>( typeCount );
                elementIdsMap.Add( elementType, typeElementIdsMap );

                // For example, i=2 and m=1 give end=2+2+2+1=7: tags 5 and 6 are the name and its
                // list, tag 7 is the closing empty token, and tag 8 is the next type.
                int endOfTypeElements = i + 2 /* skip past header */ + 2 * typeCount + 1;
                // Walks the name/list pairs two tokens at a time, from the token after the inner
                // count up to the closing empty token.
                for ( int j = i + 3; j < endOfTypeElements; j += 2 )
                {
                    string typeName = tags[j];

                    // Assumes list format:  {list}!n!elementId1!elementId2![...!elementIdn]~
                    var listTags = tags[j + 1].Split( '!' );
                    // A list token looks like {list}!2!10!11! and splits into {list}, the count,
                    // the ids and a trailing empty string.
                    if ( listTags[0] != "{list}" )
                    {
                        throw new ApplicationException();
                    }
                    var elementIdCount = int.Parse( listTags[1] );

                    var elementIds = new HmIDCollection( elementIdCount );
                    typeElementIdsMap.Add( typeName, elementIds );

                    // Reads exactly the counted ids from index 2, so the trailing empty piece is
                    // never parsed.
                    for ( int k = 2; k < elementIdCount + 2; k++ )
                    {
                        elementIds.Add( int.Parse( listTags[k] ) );
                    }
                }

                // Steps past the closing empty token to the next element type name.
                i = endOfTypeElements + 1;
            }
        }

        /// <summary>
        ///     Deserialize _typeSizeMultiplierMap
        /// </summary>
        /// <param name="unparsed">String generated by the SerializeString method</param>
        /// <remarks>
        ///     This method expects the string to be a typeName-typeSizeMultiplierValue pair
        /// </remarks>
        private void DeserializeTypeSizeMultiplier( string unparsed )
        {
            // E.g. Pipe~2.5 becomes SetCellSizeMultiplier("Pipe", 2.5); fewer than two pieces
            // throws ApplicationException, and any pieces after the second are ignored.
            string[] kvpTags = unparsed.Split( '~' );
            if ( kvpTags.Length < 2 )
            {
                throw new ApplicationException();
            }

            SetCellSizeMultiplier( kvpTags[0], double.Parse( kvpTags[1], System.Globalization.CultureInfo.InvariantCulture ) );
        }

        /// <summary>
        ///     Deserialize credential key-value pair
        /// </summary>
        /// <param name="unparsed">String generated by the SerializeString method</param>
        /// <remarks>
        ///     This method expects the string to be a credential key-value pair
        /// </remarks>
        private void DeserializeCredential( string unparsed )
        {
            // Splits key~value and passes the first two pieces to AddCredential, so a key that is
            // already present throws ArgumentException there.
            string[] kvpTags = unparsed.Split( '~' );
            if ( kvpTags.Length < 2 )
            {
                throw new ApplicationException();
            }

            AddCredential( kvpTags[0], kvpTags[1] );
        }

        /// <summary>
        ///     Deserialize _numericPresentationManager
        /// </summary>
        /// <param name="unparsed">String generated by the Serialize(NumericPresentationManager npm, StreamWriter sw) method</param>
        /// <remarks>
        ///     This method expects header string of the format "{npm}"n" where n is the number of npm
        ///     elements that follow.
        /// </remarks>
        private void DeserializeNumericPresentationManager( string unparsed )
        {
            // Splitting e.g. {npm}~1~4!Name!12!F!2!~ on '~' gives the header, the count, one tag
            // per formatter and a trailing empty string.
            string[] tags = unparsed.Split( '~' );
            if ( tags[0] != "{npm}" )
            {
                throw new ApplicationException();
            }
            // The count must parse as an integer, but the loop stops at the first empty token
            // instead of counting.
            int.Parse( tags[1] );
            // A new manager is created here in every successful parse, so text written for a null
            // manager ({npm}~0~) comes back as an empty manager, not null.
            numericPresentationManager = new NumericPresentationManager();

            for ( int i = 2; i < tags.Length; i++ )
            {
                if ( string.IsNullOrEmpty( tags[i] ) )
                {
                    break;
                }

                // The pieces are id, name, unit index, format code and decimal digits, in the
                // order the writer emits them; the trailing empty piece is not read.
                string[] npmTags = tags[i].Split( '!' );
                int npmId = int.Parse( npmTags[0] );
                string npmName = npmTags[1];

                // The integer is cast to UnitConversionManager.UnitIndex and resolved to a Unit,
                // the reverse of UnitIndexFor in the writer.
                Unit unit =
                    UnitConversionManager.Current.UnitAt(
                        (UnitConversionManager.UnitIndex)int.Parse( npmTags[2] ) );
                string formatCode = npmTags[3];
                int decDigits = int.Parse( npmTags[4] );

                var formatter = new NumericFormatter( npmId, npmName, unit, formatCode, decDigits );
                // Adds through the property, which returns the manager just assigned to the field.
                NumericPresentationManager.AddFormatter( formatter );
            }
        }

        /// <summary>
        ///     Deserialize _fieldDescriptorMap        
        /// </summary>
        /// <param name="unparsed">String generated by the Serialize(Dictionary<ModelingElementType, IList<FieldDescriptor>> fieldDescriptorMap, StreamWriter sw) method</param>
        /// <remarks>
        ///     This method expects header string of the format "{map}"n" where n is the number of ModelingElementType
        ///     mapped values that follow.  Each ModelingElementType mapped value is expected to be a Dictionary
        ///     mapping from a string (the type name) to an IList of FieldDescriptor objects.
        /// </remarks>
        private void DeserializeFieldDescriptorMap( string unparsed )
        {
            // Uses the same '~' layout and 2*m+4 stride as DeserializeElementIdMap; only the
            // contents of each list differ.
            string[] tags = unparsed.Split( '~' );
            if ( tags[0] != "{map}" )
            {
                throw new ApplicationException();
            }

            int elementTypeCount = int.Parse( tags[1] );
            // Replaces any map built by AddModelingElementType.
            this.fieldDescriptorMap =
                new Dictionary<ModelingElementType, Dictionary<string, IList<FieldDescriptor>>>(
                    elementTypeCount );

            for ( int i = 2; i < tags.Length; )
            {
                if ( string.IsNullOrEmpty( tags[i] ) )
                {
                    break;
                }

                // Assumes map format of parsed string:  {map}!n!ModelingElementTypeKey[!{map}!typeCount![(typeName[!{list}!numFields![domFldTypGuid;fldName;descriptor1;descriptor2!]n]]]~

                var elementType = (ModelingElementType)Enum.Parse( typeof( ModelingElementType ), tags[i] );

                if ( tags[i + 1] != "{map}" )
                {
                    throw new ApplicationException();
                }

                var typeCount = int.Parse( tags[i + 2] );
                var typeFieldMap = new Dictionary<string, IList<FieldDescriptor>>( typeCount );
                fieldDescriptorMap.Add( elementType, typeFieldMap );

                // For i = 2 and m = 2, end is 2 + 2 + 4 + 1 = 9, so names sit at 5 and 7, lists at
                // 6 and 8, the empty token at 9, and the next type at 10.
                int endOfTypeElements = i + 2 /* skip past header */ + 2 * typeCount + 1;
                for ( int j = i + 3; j < endOfTypeElements; j += 2 )
                {
                    string typeName = tags[j];

                    // Assumes list format:  {list}!n!fieldName1!fieldName2![...!fieldNamen]~
                    var listTags = tags[j + 1].Split( '!' );
                    if ( listTags[0] != "{list}" )
                    {
                        throw new ApplicationException();
                    }
                    var fieldNameCount = int.Parse( listTags[1] );

                    var fieldDescriptors = new List<FieldDescriptor>( fieldNameCount );
                    typeFieldMap.Add( typeName, fieldDescriptors );

                    for ( int k = 2; k < fieldNameCount + 2; k++ )
                    {
                        // Each descriptor is type;name;d1;d2; and splits into five pieces, the
                        // last one empty; the type goes through Enum.Parse, and descriptors
                        // written from null arrive as empty strings.
                        string[] fieldDescriptorTags = listTags[k].Split( ';' );
                        fieldDescriptors.Add(
                            new FieldDescriptor( 
                                (DomainFieldType)Enum.Parse(typeof(DomainFieldType), fieldDescriptorTags[0]),
                                fieldDescriptorTags[1],
                                fieldDescriptorTags[2],
                                fieldDescriptorTags[3] ) );
                    }
                }

                i = endOfTypeElements + 1;
            }
        }

        /// <summary>
        /// Turns null into an empty string before writing, so the reader gets an empty string back
        /// where null was stored.
        /// </summary>
        private string SerializeString( string x )
        {
            return x != null ? x : string.Empty;
        }

        /// <summary>
        ///     Serializes a NumericPresentationManager
        /// </summary>
        /// <param name="npm">NumericPresentationManager</param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes "{npm}~n~NumericFormatter1~NumericFormatter2~NumericFormatter3~" to the output file where
        ///     n is the number of NumericFormatters.  If NPM is null this method writes "{npm}~0~"
        /// </remarks>
        private void Serialize( NumericPresentationManager npm, StreamWriter sw )
        {
            // The layout is {npm}~count~ followed by one id!name!unit!format!digits!~ group per
            // formatter.
            sw.Write( "{npm}~" );

            if ( npm == null )
            {
                // A null manager is written as a zero count with no formatters, and the method
                // returns early.
                sw.Write( "0~" );
                return;
            }

            sw.Write( npm.Count.ToString() );
            sw.Write( "~" );

            foreach ( NumericFormatter formatter in npm.Elements() )
            {
                sw.Write( formatter.NumericFormatterId.ToString() );
                sw.Write( "!" );

                sw.Write( formatter.Name );
                sw.Write( "!" );

                // The display unit is stored as its UnitConversionManager index cast to int, so
                // the reader can map it back with UnitAt.
                sw.Write(
                    ( (int)UnitConversionManager.Current.UnitIndexFor( formatter.DisplayUnit ) ).
                        ToString() );
                sw.Write( "!" );

                sw.Write( formatter.FormatCode );
                sw.Write( "!" );

                sw.Write( formatter.DecimalDigits.ToString() );
                sw.Write( "!" );

                // Closes the formatter's group, so the text ends in ~ after the last formatter and
                // gives the reader its empty stop token.
                sw.Write( "~" );
            }
        }

        /// <summary>
        ///     Serializes an IDictionary
        /// </summary>
        /// <param name="dic">IDictionary</param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes "{map}~n~key1~value1~key2~value2~...~" to the output file where
        ///     n is the number of Dictionary mapped values.
        /// </remarks>
        private void Serialize( IDictionary dic, StreamWriter sw )
        {
            // Writes {map}~count~ and then key~value~ for each entry, recursing into nested maps;
            // e.g. one element type T with one name n holding id 10 gives
            // {map}~1~T~{map}~1~n~{list}!1!10!~~.
            sw.Write( "{map}~" );
            sw.Write( dic.Count.ToString() );
            sw.Write( "~" );

            var e = dic.GetEnumerator();

            // Assumes all the Values are of the same interface
            bool firstEntry = true;
            bool isNestedDic = false;
            bool isHmIDCollection = false;
            while ( e.MoveNext() )
            {
                // The first entry decides the value kind, and that kind is applied to every later
                // entry.
                if ( firstEntry )
                {
                    firstEntry = false;
                    isNestedDic = e.Value is IDictionary;
                    isHmIDCollection = e.Value is HmIDCollection;
                }

                // Keys are written with ToString, so enum keys become their member names, which
                // the readers turn back with Enum.Parse.
                sw.Write( e.Key.ToString() );
                sw.Write( "~" );

                if ( isNestedDic )
                {
                    Serialize( (IDictionary)e.Value, sw );
                }
                else if ( isHmIDCollection )
                {
                    Serialize( (HmIDCollection)e.Value, sw );
                }
                else
                {
                    // A value that is neither a map nor an HmIDCollection is cast to
                    // IList<FieldDescriptor>, and the cast throws InvalidCastException for any
                    // other type.
                    Serialize( (IList<FieldDescriptor>)e.Value, sw );
                }

                // After a nested dictionary this adds a second '~', giving the empty token that
                // readers count in the 2*m+4 stride.
                sw.Write( "~" );
            }
        }

        /// <summary>
        ///     Serializes an HmIDCollection
        /// </summary>
        /// <param name="list">HmIDCollection</param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes "{list}!n!item1!item2!...!" to the output file where
        ///     n is the number of items in the list.
        /// </remarks>
        private void Serialize( HmIDCollection list, StreamWriter sw )
        {
            // E.g. ids 10 and 11 give {list}!2!10!11!; each id is followed by '!', so the reader's
            // split ends with an empty piece.
            sw.Write( "{list}!" );
            sw.Write( list.Count.ToString() );
            sw.Write( "!" );

            for ( int j = 0; j < list.Count; j++ )
            {
                sw.Write( list[j].ToString() );
                sw.Write( "!" );
            }
        }

        /// <summary>
        ///     Serializes a Reference collection.
        /// </summary>
        /// <param name="refs">List<Reference></param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes "{refs}"n"TAGsTAGsTAGs" to the output file where
        ///     n is the number of items in the list.  The TAGs are the serialized Reference instances.
        /// </remarks>
        private void Serialize( IList<Reference> refs, StreamWriter sw )
        {
            // The header is {refs} and the count, each closed by a double quote, followed by one
            // quote-terminated tag per reference.
            sw.Write( "{refs}\"" );
            sw.Write( refs.Count.ToString() );
            sw.Write( "\"" );

            for ( int i = 0; i < refs.Count; i++ )
            {
                Reference reference = refs[i];
                sw.Write( reference.FileName );
                sw.Write( "*" );
                sw.Write( ( (int)reference.LengthUnit ).ToString() );
                sw.Write( "*" );
                sw.Write( reference.Origin.X.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                sw.Write( "*" );
                sw.Write( reference.Origin.Y.ToString( System.Globalization.CultureInfo.InvariantCulture ) );

                sw.Write( "*" );
                // bool.ToString gives True or False, which bool.Parse accepts when reading.
                sw.Write( reference.IsRasterFile.ToString() );

                sw.Write( "*" );
                sw.Write( reference.Scale.ToString( System.Globalization.CultureInfo.InvariantCulture ) );

                sw.Write( "*" );
                // Each tag ends in a star and a double quote, so the reader's '*' split leaves a
                // trailing empty piece and its quote split ends with the empty token that stops
                // its loop.
                sw.Write( "\"" );
            }
        }

        /// <summary>
        ///     Serializes a FieldDescriptor collection.
        /// </summary>
        /// <param name="list">IList<FieldDescriptor></param>
        /// <param name="sw">StreamWriter targeting the output file</param>
        /// <remarks>
        ///     This method writes "{list}!n!item1!item2!...!" to the output file where
        ///     n is the number of items in the list.
        /// </remarks>
        private void Serialize( IList<FieldDescriptor> list, StreamWriter sw )
        {
            // The layout is {list}!count! followed by one type;name;d1;d2;! group per descriptor;
            // the '!' after each group separates descriptors for the reader.
            sw.Write( "{list}!" );
            sw.Write( list.Count.ToString() );
            sw.Write( "!" );

            for ( int j = 0; j < list.Count; j++ )
            {
                FieldDescriptor fieldDescriptor = list[j];
                sw.Write( fieldDescriptor.DomainFieldType.ToString() );
                sw.Write( ";" );

                sw.Write( fieldDescriptor.FieldName );
                sw.Write( ";" );

                // Descriptors pass through SerializeString, so null descriptors are written as
                // empty text.
                sw.Write( SerializeString( fieldDescriptor.Descriptor1 ) );
                sw.Write( ";" );

                sw.Write( SerializeString( fieldDescriptor.Descriptor2 ) );
                sw.Write( ";" );

                sw.Write( "!" );
            }
        }

        #endregion Private Methods

        #region Fields

        private string dataSourceFileName;
        private int dataSourceScenarioIDToPublish;
        /// <summary>
        /// -1 survives only when the stream has no DataSourceTimeStepToPublish pair.
        /// </summary>
        private int dataSourceTimeStepToPublish = -1;
        /// <summary>
        /// Evaluated for each new instance from ConnectionPropertyHelper, so every context starts
        /// with that helper's default connection type.
        /// </summary>
        private ConnectionType dataSourceConnectionType =
            (ConnectionType)ConnectionPropertyHelper.DefaultValue( ConnectionProperty.ConnectionType );

        private string dataSetTypeName;

        /// <summary>
        /// These three maps stay null until their lazy properties or the readers create them.
        /// </summary>
        private Dictionary<ModelingElementType, Dictionary<string, IList<FieldDescriptor>>> fieldDescriptorMap;
        private Dictionary<ModelingElementType, Dictionary<string, HmIDCollection>> elementIdsMap;
        private Dictionary<string, string> credentialMap;

        /// <summary>
        /// Null unless it is set or read from a stream; Serialize writes a zero-count group for
        /// null.
        /// </summary>
        private NumericPresentationManager numericPresentationManager;
        private string dgn2DCellLibFileName;
        private string dgn3DCellLibFileName;

        /// <summary>
        /// Null until References is first read.
        /// </summary>
        private List<Reference> references;

        private Dictionary<string, double> typeSizeMultiplierMap;
        private string assemblyResolutionPath;
        private bool excludeInactiveElements;
        #endregion Fields
    }
}
