/*
 * Holds a fixed table of 57 culvert inlet entries. Each entry ties a library element name to a
 * culvert code, a category, a display name, a form number, the four coefficients K, M, C and Y, an
 * inlet chart and a nomograph type. The constructor fills the table once, in code order, so each
 * entry sits at index code minus one. Callers look entries up by label, by code (by index or by
 * search), or ask for a category map that groups the entries of one barrel shape by category in
 * first-seen order. The three ellipse variants all fold into the library's single Ellipse shape,
 * both in the entry's shape conversion and in the shape filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer.Library
{
    public class SwmmCulvertCodeMap
	{
        /// <summary>
        /// The members carry explicit values that do not follow declaration order: Circle is 0,
        /// PipeArch 1, Ellipse 2, Box 3, VerticalEllipse 4 and HorizontalEllipse 5. Any cast from
        /// an integer therefore depends on these numbers, not on the order in which the members are
        /// listed.
        /// </summary>
        public enum SwmmCulvertCodeBarrelShape
        {
            Circle = 0,
            Box = 3,
            Ellipse = 2,
            PipeArch = 1,
            VerticalEllipse = 4,
            HorizontalEllipse = 5,
        }

        /// <summary>
        /// One row of the culvert table. Every property has a private setter and is assigned only
        /// in the constructor, so an entry does not change after it is built.
        /// </summary>
        public class SwmmCulvertCodeEntry
        {
            /// <summary>
            /// Stores each argument exactly as given, with no range or null checks. The table in
            /// InitializeMap is the only shown caller, and it passes the culvert code and the
            /// coefficients as literals.
            /// </summary>
            public SwmmCulvertCodeEntry( string bentleyName, 
                SwmmCulvertCodeBarrelShape shape,
                string swmmCategory, 
                string swmmName, 
                int culvertCode, 
                int formNumber, 
                double k, 
                double m, 
                double c, 
                double y,
                CulvertInletChart chart,
                CulvertNomographType nomograph)
            {
                BentleyLibraryElementName = bentleyName;
                CulvertShape = shape;
                SwmmCategory = swmmCategory;
                SwmmName = swmmName;
                SwmmCulvertCode = culvertCode;
                FormNumber = formNumber;
                K = k;
                M = m;
                C = c;
                Y = y;
                Chart = chart;
                Nomograph = nomograph;
            }

            public override string ToString()
            {
                // Lists all twelve fields in constructor order. A null name or category becomes an
                // empty slot in the joined text, because String.Join treats null elements as
                // empty.
                string[] items = { BentleyLibraryElementName, CulvertShape.ToString(), 
                                   SwmmCategory, SwmmName, SwmmCulvertCode.ToString(),
                                   FormNumber.ToString(), K.ToString(), M.ToString(), C.ToString(), Y.ToString(),
                                   Chart.ToString(), Nomograph.ToString() };

                // With the "::" separator, code 1 renders as its library name, then Circle,
                // Concrete, its display name, 1, 1, the four coefficients, Chart1 and Nomograph0.
                return String.Join("::", items);
            }

            /// <summary>
            /// Converts the table's six-valued shape to the library's four-valued shape enum. It is
            /// the same grouping that CulvertHasShape uses to filter, so an entry shows up in the
            /// category map for exactly the shape this property returns.
            /// </summary>
            public CulvertInletCoefficientBarrelShapeEnum BentleyCulvertShape
            {
                get
                {
                    switch (CulvertShape)
                    {
                        case SwmmCulvertCodeBarrelShape.Box:
                            return CulvertInletCoefficientBarrelShapeEnum.Box;
                        case SwmmCulvertCodeBarrelShape.Circle:
                            return CulvertInletCoefficientBarrelShapeEnum.Circle;
                        case SwmmCulvertCodeBarrelShape.Ellipse:
                        // VerticalEllipse and HorizontalEllipse fall through with Ellipse, so
                        // entries 30 to 35 and 50 to 52 all report Ellipse.
                        case SwmmCulvertCodeBarrelShape.VerticalEllipse:
                        case SwmmCulvertCodeBarrelShape.HorizontalEllipse:
                            return CulvertInletCoefficientBarrelShapeEnum.Ellipse;
                        case SwmmCulvertCodeBarrelShape.PipeArch:
                            return CulvertInletCoefficientBarrelShapeEnum.PipeArch;
                        default:
                            // This is reached only if CulvertShape holds a number outside the six
                            // declared members, for example a value produced by a cast. It throws
                            // rather than guessing a shape.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// The label that GetCulvertCodeForLabel compares against with exact, case-sensitive
            /// equality.
            /// </summary>
            public string BentleyLibraryElementName { get; private set; }
            public SwmmCulvertCodeBarrelShape CulvertShape { get; private set; }
            public string SwmmCategory { get; private set; }
            public string SwmmName { get; private set; }
            /// <summary>
            /// In the shown table this runs 1 to 57 in the same order as the list, which is what
            /// lets GetCulvertEntryForCulvertCode use it as a one-based index.
            /// </summary>
            public int SwmmCulvertCode { get; private set; }
            public int FormNumber { get; private set; }
            public double K { get; private set; }
            public double M { get; private set; }
            public double C { get; private set; }
            public double Y { get; private set; }
            public CulvertInletChart Chart { get; private set; }
            public CulvertNomographType Nomograph { get; private set; }
        }

        /// <summary>
        /// Groups a set of entries by SwmmCategory. Categories keeps the order in which each
        /// category first appeared, and each category's list keeps its entries in input order.
        /// </summary>
        public class SwmmCulvertCodeCategoryMap
        {
            /// <summary>
            /// Records category names in first-seen order. The dictionary beside it does not
            /// guarantee an enumeration order, so this list is the one to read when showing
            /// categories in table order.
            /// </summary>
            private IList<string> _Categories = new List<string>();
            /// <summary>
            /// Uses the default string comparer, so category keys must match exactly, including
            /// case and spacing.
            /// </summary>
            private Dictionary<string, List<SwmmCulvertCodeEntry>> _CategoryMap = 
                new Dictionary<string, List<SwmmCulvertCodeEntry>>();

            /// <summary>
            /// The entry sequence is read once, here. A lazy LINQ query such as the one
            /// GetCategoryMapForShape passes in is therefore evaluated once and not kept.
            /// </summary>
            public SwmmCulvertCodeCategoryMap( IEnumerable<SwmmCulvertCodeEntry> shapeEntries )
            {
                InitializeMap( shapeEntries );
            }

            /// <summary>
            /// Returns the internal list itself, not a copy. Any change a caller makes to it also
            /// changes this map's category list.
            /// </summary>
            public IList<string> Categories
            {
                get { return _Categories; }
            }

            /// <summary>
            /// Uses the dictionary indexer, so a category that never appeared in the input throws
            /// KeyNotFoundException rather than returning an empty list. Callers should take names
            /// from Categories. The list returned is the stored one.
            /// </summary>
            public IList<SwmmCulvertCodeEntry> GetEntriesForCategory( string category )
            {
                return _CategoryMap[ category ];
            }

            private void InitializeMap( IEnumerable<SwmmCulvertCodeEntry> shapeEntries )
            {
                foreach( var entry in shapeEntries )
                {
                    AddToMap( entry );
                }
            }

            /// <summary>
            /// The first entry of a category both records the name in _Categories and creates its
            /// list, so a name appears in Categories exactly once however many entries share it. A
            /// null SwmmCategory would make ContainsKey throw ArgumentNullException.
            /// </summary>
            private void AddToMap( SwmmCulvertCodeEntry entry )
            {
                if( _CategoryMap.ContainsKey( entry.SwmmCategory ) )
                {
                    _CategoryMap[ entry.SwmmCategory ].Add( entry );
                }
                else
                {
                    _Categories.Add( entry.SwmmCategory );
                    var set = new List<SwmmCulvertCodeEntry>();
                    set.Add( entry );
                    _CategoryMap.Add( entry.SwmmCategory, set );
                }
            }
        }

        public const int NONE = -1;
	    /// <summary>
	    /// 60 is only the initial capacity. The table adds 57 entries, and IsValidCode uses the
	    /// actual Count, not this number.
	    /// </summary>
	    private List<SwmmCulvertCodeEntry> _Entries = new List<SwmmCulvertCodeEntry>( 60 );

        /// <summary>
        /// Builds the full table when the object is created, so every lookup method can be used
        /// right away. Each instance holds its own list of 57 entries.
        /// </summary>
        public SwmmCulvertCodeMap()
	    {
            InitializeMap();
	    }

        /// <summary>
        /// Returns null if not found
        /// </summary>
        public int? GetCulvertCodeForLabel(string label)
        {
            // This is a linear search that returns the first match, so when two entries share a
            // label, the lower code wins. For "90° headwall w/33.7° bevels" it returns 15, never
            // 16, and for the 18-inch pipe arch "Projecting" label it returns 38, never 39. A null
            // label matches nothing, so the method returns null.
            var row = _Entries.FirstOrDefault( entry => entry.BentleyLibraryElementName.Equals( label ) );

            if( row == null )
            {
                return null;
            }

            return row.SwmmCulvertCode;
        }

        /// <summary>
        /// Accepts 1 through Count, which is 1 to 57 for the shown table. For example, 57 is valid
        /// and maps to index 56, while 0, -1 and 58 are rejected.
        /// </summary>
        public bool IsValidCode( int codeID )
        {
            return (codeID > 0 && codeID <= _Entries.Count);
        }

        /// <summary>
        /// Searches by the stored SwmmCulvertCode rather than by position and returns null when no
        /// entry has that code. While codes run in sequence, this gives the same entry as
        /// GetCulvertEntryForCulvertCode, at linear cost.
        /// </summary>
        public SwmmCulvertCodeEntry GetCulvertMetadDataForCode( int culvertCode )
        {
            return _Entries.FirstOrDefault( entry => entry.SwmmCulvertCode == culvertCode );
        }

        /// <summary>
        /// Builds a new map on every call from the entries that CulvertHasShape accepts. For
        /// Ellipse it holds codes 30 to 35 and 50 to 52, under "Horizontal Ellipse Concrete",
        /// "Vertical Ellipse Concrete" and "Elliptical Inlet Face" in that order. For Circle the
        /// categories are Concrete, Corrugated Metal Pipe, Beveled Ring Entrance and Circular
        /// Culvert.
        /// </summary>
        public SwmmCulvertCodeCategoryMap GetCategoryMapForShape(CulvertInletCoefficientBarrelShapeEnum culvertShape)
        {
            var items = _Entries.Where( entry => CulvertHasShape( entry, culvertShape ) );
            var map = new SwmmCulvertCodeCategoryMap( items );

            return map;
        }

        /// <summary>
        /// Uses the same grouping as the entry's shape conversion, but returns false instead of
        /// throwing when the stored shape is undeclared. Library shape values that are not listed
        /// here match no entry, which yields an empty map.
        /// </summary>
        private bool CulvertHasShape( SwmmCulvertCodeEntry entry, CulvertInletCoefficientBarrelShapeEnum culvertShape )
        {
            switch( entry.CulvertShape )
            {
                case SwmmCulvertCodeBarrelShape.Box:
                    return culvertShape == CulvertInletCoefficientBarrelShapeEnum.Box;
                case SwmmCulvertCodeBarrelShape.Circle:
                    return culvertShape == CulvertInletCoefficientBarrelShapeEnum.Circle;
                case SwmmCulvertCodeBarrelShape.PipeArch:
                    return culvertShape == CulvertInletCoefficientBarrelShapeEnum.PipeArch;
                case SwmmCulvertCodeBarrelShape.Ellipse:
                case SwmmCulvertCodeBarrelShape.VerticalEllipse:
                case SwmmCulvertCodeBarrelShape.HorizontalEllipse:
                    return culvertShape == CulvertInletCoefficientBarrelShapeEnum.Ellipse;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Indexing gives constant-time lookup, but it relies on the entry at position i having
        /// code i + 1. That holds only while InitializeMap adds codes 1, 2, 3 and onward with no
        /// gaps or reordering.
        /// </summary>
        public SwmmCulvertCodeEntry GetCulvertEntryForCulvertCode( int culvertCode )
        {
            if( IsValidCode( culvertCode ) )
            {
                //Culvert code is index+1 based
                return _Entries[ culvertCode - 1 ];
            }

            // Out-of-range codes, including zero and negatives, give null rather than an
            // exception, so callers must check the result.
            return null;
        }

        /// <summary>
        /// The order of the AddEntry calls is the position order of _Entries. Inserting, removing
        /// or reordering a line without renumbering the codes breaks GetCulvertEntryForCulvertCode
        /// and IsValidCode, while the search-based lookups would still work.
        /// </summary>
        private void InitializeMap()
        {
            //Name in Library                     Barrel Shape    Category                       Name                                                              Code     Form# K       M  C       Y       Chart  Nomograph
            AddEntry( "Concrete - Square edge w/headwall",         SwmmCulvertCodeBarrelShape.Circle, "Concrete", "Square edge with headwall", 1, 1, 0.0098, 2.0, 0.0398,  0.67,    CulvertInletChart.Chart1,    CulvertNomographType.Nomograph0);
            // Rows 1 to 3 share the Concrete category and Chart1 and differ only in end treatment
            // and coefficients. Their nomographs step from 0 upward within the chart, a pattern
            // most charts below also follow.
            AddEntry( "Concrete - Groove end w/headwall",          SwmmCulvertCodeBarrelShape.Circle, "Concrete", "Groove end with headwall", 2, 1, 0.0018, 2.0, 0.0292,  0.74,    CulvertInletChart.Chart1,    CulvertNomographType.Nomograph1);
            AddEntry( "Concrete - Groove end projecting",          SwmmCulvertCodeBarrelShape.Circle, "Concrete", "Groove end projecting", 3, 1, 0.0045, 2.0, 0.0317,  0.69,    CulvertInletChart.Chart1,    CulvertNomographType.Nomograph2);
            AddEntry( "CMP - Headwall",                            SwmmCulvertCodeBarrelShape.Circle, "Corrugated Metal Pipe", "Headwall", 4, 1, 0.0078, 2.0, 0.0379, 0.69,    CulvertInletChart.Chart2,    CulvertNomographType.Nomograph0);
            AddEntry( "CMP - Mitered to slope",                    SwmmCulvertCodeBarrelShape.Circle, "Corrugated Metal Pipe", "Mitered to slope", 5, 1, 0.0210, 1.33, 0.0463, 0.75,    CulvertInletChart.Chart2,    CulvertNomographType.Nomograph1);
            AddEntry( "CMP - Projecting",                          SwmmCulvertCodeBarrelShape.Circle, "Corrugated Metal Pipe", "Projecting", 6, 1, 0.0340, 1.50, 0.0553, 0.54,    CulvertInletChart.Chart2,    CulvertNomographType.Nomograph2);
            AddEntry( "Beveled ring, 45° bevels",                  SwmmCulvertCodeBarrelShape.Circle, "Beveled Ring Entrance", "\u00A045 deg. bevels", 7, 1, 0.0018, 2.50, 0.0300,   0.74,    CulvertInletChart.Chart3,    CulvertNomographType.Nomograph3);
            AddEntry( "Beveled ring, 33.7° bevels*",               SwmmCulvertCodeBarrelShape.Circle, "Beveled Ring Entrance", "33.7 deg. bevels", 8, 1, 0.0018, 2.50, 0.02430,  0.83,    CulvertInletChart.Chart3,    CulvertNomographType.Nomograph4);
            // Code 9 is the first Box entry. Codes 9 to 29 all map to the library's Box shape.
            AddEntry( "30° to 75° wingwall flares",                SwmmCulvertCodeBarrelShape.Box, "Flared Wingwalls", "30-75 deg. wingwall flares", 9, 1, 0.0260, 1.00, 0.0347,  0.81,    CulvertInletChart.Chart4,    CulvertNomographType.Nomograph0);
            AddEntry( "90° and 15° wingwall flares",               SwmmCulvertCodeBarrelShape.Box, "Flared Wingwalls", "\u00A090° and 15° wingwall flares", 10, 1, 0.0610, 0.75, 0.0400,  0.80,    CulvertInletChart.Chart4,    CulvertNomographType.Nomograph1);
            AddEntry( "0° wingwall flares \u00A0",                 SwmmCulvertCodeBarrelShape.Box, "Flared Wingwalls", "0 deg. wingwall flares (straight sides)", 11, 1, 0.0610, 0.75, .04230, 0.82,    CulvertInletChart.Chart4,    CulvertNomographType.Nomograph2);
            AddEntry( "45° wingwall flare d = .043D",              SwmmCulvertCodeBarrelShape.Box, "Flared Wingwalls and Top Edge Bevel", "45 deg flare; 0.43D top edge bevel", 12, 2, 0.5100,.667, 0.0309,  0.80,    CulvertInletChart.Chart5,    CulvertNomographType.Nomograph0);
            AddEntry("18° to 33.7° wingwall flare d = .083D",      SwmmCulvertCodeBarrelShape.Box, "Flared Wingwalls and Top Edge Bevel", "18-33.7 deg. flare; 0.083D top edge bevel", 13, 2, 0.4860, .667, 0.0249, 0.83, CulvertInletChart.Chart5, CulvertNomographType.Nomograph1);
            AddEntry("90° headwall w/3/4\" chamfers",              SwmmCulvertCodeBarrelShape.Box, "90-deg Headwall, Chamfered / Beveled Inlet Edges", "chamfered 3/4-in.", 14, 2, 0.5150, .667, 0.0375, 0.79, CulvertInletChart.Chart6, CulvertNomographType.Nomograph0);
            AddEntry("90° headwall w/33.7° bevels",                SwmmCulvertCodeBarrelShape.Box, "90-deg Headwall, Chamfered / Beveled Inlet Edges", "beveled 1/2-in/ft at 45 deg (1:1)", 15, 2, 0.4950, .667, 0.0314, 0.82, CulvertInletChart.Chart6, CulvertNomographType.Nomograph1);
            // This label is the same as the one on code 15, so GetCulvertCodeForLabel returns 15
            // for it. Code 16 can only be reached by its code.
            AddEntry("90° headwall w/33.7° bevels",                SwmmCulvertCodeBarrelShape.Box, "90-deg Headwall, Chamfered / Beveled Inlet Edges", "beveled 1-in/ft at 33.7 deg (1:1.5)", 16, 2, 0.4860, .667, 0.0252, 0.865, CulvertInletChart.Chart6, CulvertNomographType.Nomograph2);
            AddEntry("3/4\" chamfers; 45° skewed headwall",        SwmmCulvertCodeBarrelShape.Box, "Skewed Headwall, Chamfered / Beveled Inlet Edges", "3/4\" chamfered edge, 45 deg skewed headwall", 17, 2, 0.5450, .667, 0.04505,0.7300, CulvertInletChart.Chart7, CulvertNomographType.Nomograph0);
            AddEntry("3/4\" chamfers; 30° skewed headwall",        SwmmCulvertCodeBarrelShape.Box, "Skewed Headwall, Chamfered / Beveled Inlet Edges", "3/4\" chamfered edge, 30 deg skewed headwall", 18, 2, 0.5330, .667, 0.0425,  0.7050, CulvertInletChart.Chart7, CulvertNomographType.Nomograph1);
            AddEntry("3/4\" chamfers; 15° skewed headwall",        SwmmCulvertCodeBarrelShape.Box, "Skewed Headwall, Chamfered / Beveled Inlet Edges", "3/4\" chamfered edge, 15 deg skewed headwall", 19, 2, 0.5220, .667, 0.0402,  0.6800, CulvertInletChart.Chart7, CulvertNomographType.Nomograph2);
            AddEntry("45° bevels; 10°-45° skewed headwall",        SwmmCulvertCodeBarrelShape.Box, "Skewed Headwall, Chamfered / Beveled Inlet Edges", "45 deg beveled edge, 10-45 deg skewed headwall", 20, 2, 0.4980, .667, 0.0327,  0.7500, CulvertInletChart.Chart7, CulvertNomographType.Nomograph5);
            AddEntry("3/4\" chamfers; 45° non-offset wingwall flares",SwmmCulvertCodeBarrelShape.Box, "Non-offset Flared Wingwalls, 3/4\" Chamfer at Top of Inlet", "45 deg (1:1) wingwall flare", 21, 2, 0.4970, .667, 0.0339,  0.8030, CulvertInletChart.Chart8, CulvertNomographType.Nomograph0);
            AddEntry("3/4\" chamfers; 18.4° non-offset wingwall flares",SwmmCulvertCodeBarrelShape.Box, "Non-offset Flared Wingwalls, 3/4\" Chamfer at Top of Inlet", "8.4 deg (3:1) wingwall flare", 22, 2, 0.4930, .667, 0.0361, 0.8060, CulvertInletChart.Chart8, CulvertNomographType.Nomograph1);
            AddEntry("3/4\" chamfers; 18.4° non-offset wingwall flares; 30° skewed barrel",SwmmCulvertCodeBarrelShape.Box, "Non-offset Flared Wingwalls, 3/4\" Chamfer at Top of Inlet", "18.4 deg (3:1) wingwall flare, 30 deg inlet skew", 23, 2, 0.4950, .667, 0.0386,  0.7100, CulvertInletChart.Chart8, CulvertNomographType.Nomograph2);
            AddEntry("Top Bevels; 45° wingwall flares - offset",   SwmmCulvertCodeBarrelShape.Box, "Beveled Edge at Inlet Top", "45 deg (1:1) flare, 0.042D top edge bevel", 24, 2, 0.4970, .667, 0.0302,  0.8350, CulvertInletChart.Chart9, CulvertNomographType.Nomograph0);
            AddEntry("Top Bevels; 33.7° wingwall flares - offset", SwmmCulvertCodeBarrelShape.Box, "Beveled Edge at Inlet Top", "33.7 deg (1.5:1) flare, 0.083D top edge bevel", 25, 2, 0.4950, .667, 0.0252, 0.8810, CulvertInletChart.Chart9, CulvertNomographType.Nomograph1);
            AddEntry("Top Bevels; 18.4° wingwall flares - offset", SwmmCulvertCodeBarrelShape.Box, "Beveled Edge at Inlet Top", "18.4 deg (3:1) flare, 0.083D top edge bevel", 26, 2, 0.4930, .667, 0.0227,  0.8870, CulvertInletChart.Chart9, CulvertNomographType.Nomograph2);
            AddEntry("CMP; 90° headwall",                          SwmmCulvertCodeBarrelShape.Box, "Corrugated Metal Box", "90 deg headwall", 27, 1, 0.0083, 2.00, 0.0379,  0.6900, CulvertInletChart.Chart10, CulvertNomographType.Nomograph0);
            AddEntry("CMP; Thick wall projecting ",                SwmmCulvertCodeBarrelShape.Box, "Corrugated Metal Box", "Thick wall projecting ", 28, 1, 0.0145, 1.75, 0.0419, 0.6400, CulvertInletChart.Chart10, CulvertNomographType.Nomograph1);
            AddEntry("CMP; Thin wall projecting ",                 SwmmCulvertCodeBarrelShape.Box, "Corrugated Metal Box", "Thin wall projecting ", 29, 1, 0.0340, 1.50, 0.0496, 0.5700, CulvertInletChart.Chart10, CulvertNomographType.Nomograph2);
            // Codes 30 to 35 are stored as HorizontalEllipse or VerticalEllipse, yet the library
            // sees all of them as Ellipse. The category string is the only thing that tells the
            // two orientations apart in a category map.
            AddEntry("Concrete Horizontal Ellipse; Square edge with headwall",SwmmCulvertCodeBarrelShape.HorizontalEllipse, "Horizontal Ellipse Concrete", "Square edge with headwall", 30, 1, 0.0100, 2.00, 0.0398,  0.6700, CulvertInletChart.Chart17, CulvertNomographType.Nomograph0);
            AddEntry("Concrete Horizontal Ellipse; Grooved end with headwall",SwmmCulvertCodeBarrelShape.HorizontalEllipse, "Horizontal Ellipse Concrete", "Grooved end with headwall", 31, 1, 0.0018, 2.50, 0.0292,  0.7400, CulvertInletChart.Chart17, CulvertNomographType.Nomograph1);
            AddEntry("Concrete Horizontal Ellipse; Grooved end projecting",SwmmCulvertCodeBarrelShape.HorizontalEllipse, "Horizontal Ellipse Concrete", "Grooved end projecting", 32, 1, 0.0045, 2.00, 0.0317,  0.6900, CulvertInletChart.Chart17, CulvertNomographType.Nomograph2);
            AddEntry("Concrete Vertical Ellipse; Square edge with headwall",SwmmCulvertCodeBarrelShape.VerticalEllipse, "Vertical Ellipse Concrete", "Square edge with headwall", 33, 1, 0.0100, 2.00, 0.0398,  0.6700, CulvertInletChart.Chart18, CulvertNomographType.Nomograph0);
            AddEntry("Concrete Vertical Ellipse; Grooved end with headwall",SwmmCulvertCodeBarrelShape.VerticalEllipse, "Vertical Ellipse Concrete", "Grooved end with headwall", 34, 1, 0.0018, 2.50, 0.0292,  0.7400, CulvertInletChart.Chart18, CulvertNomographType.Nomograph1);
            AddEntry("Concrete Vertical Ellipse; Grooved end projecting",SwmmCulvertCodeBarrelShape.VerticalEllipse, "Vertical Ellipse Concrete", "Grooved end projecting", 35, 1, 0.0095, 2.00, 0.0317,  0.6900, CulvertInletChart.Chart18, CulvertNomographType.Nomograph2);
            // Codes 36 to 47 are PipeArch. The category names for codes 36 to 41 differ only in
            // their trailing chart number, so they form two separate categories in a category map.
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; 90° headwall",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 34", "90 deg headwall", 36, 1, 0.0083, 2.00, 0.0379,  0.6900, CulvertInletChart.Chart19, CulvertNomographType.Nomograph0);
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; Mitered to slope",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 34", "Mitered to slope", 37, 1, 0.0300, 1.00, 0.0463,  0.7500, CulvertInletChart.Chart19, CulvertNomographType.Nomograph1);
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; Projecting",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 34", "Projecting", 38, 1, 0.0340, 1.50, 0.0496,  0.5700, CulvertInletChart.Chart19, CulvertNomographType.Nomograph2);
            // This row has the same label as code 38, so label lookup never returns 39.
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; Projecting",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 35", "Projecting", 39, 1, 0.0300, 1.50, 0.0496,  0.5700, CulvertInletChart.Chart20, CulvertNomographType.Nomograph0);
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; No bevels",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 35", "No bevels", 40, 1, 0.0088, 2.00, 0.0368,  0.6800, CulvertInletChart.Chart20, CulvertNomographType.Nomograph1);
            AddEntry("Pipe Arch, 18\" Corner Radius, Corrugated Metal; 33.7° Bevels",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 18\" Corner Radius, Corrugated Metal, Chart 35", "33.7 deg. Bevels", 41, 1, 0.0030, 2.00, 0.0269,  0.7700, CulvertInletChart.Chart20, CulvertNomographType.Nomograph2);
            AddEntry("Pipe Arch, 31\" Corner Radius, Corrugated Metal; Projecting",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 31\" Corner Radius, Corrugated Metal", "Projecting", 42, 1, 0.0300, 1.50, 0.0496,  0.5700, CulvertInletChart.Chart21, CulvertNomographType.Nomograph0);
            AddEntry("Pipe Arch, 31\" Corner Radius, Corrugated Metal; No bevels",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 31\" Corner Radius, Corrugated Metal", "No bevels", 43, 1, 0.0088, 2.00, 0.0368,  0.6800, CulvertInletChart.Chart21, CulvertNomographType.Nomograph1);
            AddEntry("Pipe Arch, 31\" Corner Radius, Corrugated Metal; 33.7° Bevels",SwmmCulvertCodeBarrelShape.PipeArch, "Pipe Arch, 31\" Corner Radius, Corrugated Metal", "33.7 deg. Bevels", 44, 1, 0.0030, 2.00, 0.0269,  0.7700, CulvertInletChart.Chart21, CulvertNomographType.Nomograph2);
            AddEntry("Arch, Corrugated Metal; 90° headwall",       SwmmCulvertCodeBarrelShape.PipeArch, "Arch, Corrugated Metal", "90 deg headwall", 45, 1, 0.0083, 2.00, 0.0379,  0.6900, CulvertInletChart.Chart22, CulvertNomographType.Nomograph0);
            AddEntry("Arch, Corrugated Metal; Mitered to slope",   SwmmCulvertCodeBarrelShape.PipeArch, "Arch, Corrugated Metal", "Mitered to slope", 46, 1, 0.0300, 1.00, 0.0463,  0.7500, CulvertInletChart.Chart22, CulvertNomographType.Nomograph1);
            AddEntry("Arch, Corrugated Metal; Thin wall projecting",SwmmCulvertCodeBarrelShape.PipeArch, "Arch, Corrugated Metal", "Thin wall projecting", 47, 1, 0.0340, 1.50, 0.0496,  0.5700, CulvertInletChart.Chart22, CulvertNomographType.Nomograph2);
            // Codes 48 and 49 return to the Circle shape after the pipe-arch rows. In the Circle
            // category map they come after the code 1 to 8 categories because categories are kept
            // in first-seen order.
            AddEntry("Circular Culvert; Smooth tapered inlet throat",SwmmCulvertCodeBarrelShape.Circle, "Circular Culvert", "Smooth tapered inlet throat", 48, 2, 0.5340, .5550, 0.0196, 0.9, CulvertInletChart.Chart13, CulvertNomographType.Nomograph0);
            AddEntry("Circular Culvert; Rough tapered inlet throat",SwmmCulvertCodeBarrelShape.Circle, "Circular Culvert", "Rough tapered inlet throat", 49, 2, 0.5190, .6400, 0.0210, 0.9, CulvertInletChart.Chart13, CulvertNomographType.Nomograph1);
            // Codes 50 to 52 are the only rows stored with the plain Ellipse shape.
            AddEntry("Elliptical Inlet Face; Tapered inlet, beveled edges",SwmmCulvertCodeBarrelShape.Ellipse, "Elliptical Inlet Face", "Tapered inlet, beveled edges", 50, 2, 0.5360, .6220, 0.0368, 0.8300, CulvertInletChart.Chart25, CulvertNomographType.Nomograph0);
            AddEntry("Elliptical Inlet Face; Tapered inlet, square edges",SwmmCulvertCodeBarrelShape.Ellipse, "Elliptical Inlet Face", "Tapered inlet, square edges", 51, 2, 0.5035, .7190, 0.0478, 0.8000, CulvertInletChart.Chart25, CulvertNomographType.Nomograph1);
            AddEntry("Elliptical Inlet Face; Tapered inlet, thin edge projecting",SwmmCulvertCodeBarrelShape.Ellipse, "Elliptical Inlet Face", "Tapered inlet, thin edge projecting", 52, 2, 0.5470, .8000, 0.0598, 0.7500, CulvertInletChart.Chart25, CulvertNomographType.Nomograph2);
            // Codes 53 to 57 are Box. Code 53 forms its own "Rectangular" category, separate from
            // "Rectangular Concrete", because keys must match exactly.
            AddEntry("Rectangular; Tapered inlet throat",          SwmmCulvertCodeBarrelShape.Box, "Rectangular", "Tapered inlet throat", 53, 2, 0.4750, .6670, 0.0179, 0.9700, CulvertInletChart.Chart14, CulvertNomographType.Nomograph0);
            AddEntry("Rectangular Concrete; Side tapered, less favorable edges",SwmmCulvertCodeBarrelShape.Box, "Rectangular Concrete", "Side tapered, less favorable edges", 54, 2, 0.5600, .6670, 0.0446, 0.8500, CulvertInletChart.Chart15, CulvertNomographType.Nomograph0);
            AddEntry("Rectangular Concrete; Side tapered, more favorable edges",SwmmCulvertCodeBarrelShape.Box, "Rectangular Concrete", "Side tapered, more favorable edges", 55, 2, 0.5600, .6670, 0.0378, 0.8700, CulvertInletChart.Chart15, CulvertNomographType.Nomograph1);
            AddEntry("Rectangular Concrete; Slope tapered, less favorable edges",SwmmCulvertCodeBarrelShape.Box, "Rectangular Concrete", "\u00A0Slope tapered, less favorable edges", 56, 2, 0.5000, .6670, 0.0446, 0.6500, CulvertInletChart.Chart16, CulvertNomographType.Nomograph0);
            AddEntry("Rectangular Concrete; Slope tapered, more favorable edges",SwmmCulvertCodeBarrelShape.Box, "Rectangular Concrete", "\u00A0Slope tapered, more favorable edges", 57, 2, 0.5000, .6670, 0.0378, 0.7100, CulvertInletChart.Chart16, CulvertNomographType.Nomograph1);
        }

        /// <summary>
        /// Appends one row with no check that the code is unique or equal to the current Count plus
        /// one. That sequence is kept only by the order of the calls in InitializeMap.
        /// </summary>
        private void AddEntry( string bentleyName,
                               SwmmCulvertCodeBarrelShape shape,
                               string swmmCategory,
                               string swmmName,
                               int culvertCode,
                               int formNumber,
                               double k,
                               double m,
                               double c,
                               double y,
                               CulvertInletChart chart,
                               CulvertNomographType nomoType
            )
        {
            var entry = new SwmmCulvertCodeEntry( bentleyName,
                shape,
                swmmCategory,
                swmmName,
                culvertCode,
                formNumber,
                k,
                m,
                c,
                y,
                chart,
                nomoType 
            );

            // The row's position in the list is fixed here by the moment it is appended, and that
            // position is what code-based indexing relies on.
            _Entries.Add( entry );
        }
    }
}
