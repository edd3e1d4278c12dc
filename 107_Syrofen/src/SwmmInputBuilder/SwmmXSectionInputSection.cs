/*
 * Defines the XSECTIONS table of the SWMM input file and turns the program's two conduit shape
 * enumerations into the shape keywords that table expects. The two static lookups switch on a
 * ConduitShapeEnum or CatalogConduitShapeEnum value and return the name of a SectionTypes member
 * as text, or an empty string when the shape has no case. The header and field overrides supply
 * the comment lines placed above the table and the columns each row carries, with defaults and,
 * for the two length columns, a metric and a US unit.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;


namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// This class represents the XSection Input File Section.
    /// </summary>
    public class SwmmXSectionInputSection : SwmmInputTableSectionRegular
    {
        /// <summary>
        /// This enum defines the recognized conduit types.
        /// </summary>
        public enum SectionTypes
        {
            /// <summary>
            /// Each member's name is the exact keyword written to the file, because both lookups
            /// return ToString() of the member; renaming a member changes the output text. The
            /// numeric values, starting from CIRCULAR = 0 and counting up, play no part in that
            /// text.
            /// </summary>
            CIRCULAR = 0,
            RECT_CLOSED,
            RECT_OPEN,
            TRAPEZOIDAL,
            TRIANGULAR,
            HORIZ_ELLIPSE,
            VERT_ELLIPSE,
            /// <summary>
            /// Arch
            /// </summary>
            ARCH,
            /// <summary>
            /// Parabolic.
            /// </summary>
            PARABOLIC,
            /// <summary>
            /// Power.
            /// </summary>
            POWER,
            /// <summary>
            /// RECT_TRIANGULAR.
            /// </summary>
            RECT_TRIANGULAR,
            /// <summary>
            /// RECT_ROUND.
            /// </summary>
            RECT_ROUND,
            /// <summary>
            /// MODBASKETHANDLE.
            /// </summary>
            MODBASKETHANDLE,
            /// <summary>
            /// EGG.
            /// </summary>
            EGG,
            /// <summary>
            /// HORSESHOE.
            /// </summary>
            HORSESHOE,
            /// <summary>
            /// GOTHIC.
            /// </summary>
            GOTHIC,
            /// <summary>
            /// CATENARY.
            /// </summary>
            CATENARY,
            /// <summary>
            /// SEMIELLIPTICAL.
            /// </summary>
            SEMIELLIPTICAL,
            /// <summary>
            /// BASKETHANDLE.
            /// </summary>
            BASKETHANDLE,
            /// <summary>
            /// SEMICIRCULAR.
            /// </summary>
            SEMICIRCULAR,
            /// <summary>
            /// IRREGULAR.
            /// </summary>
            IRREGULAR,
            /// <summary>
            /// DUMMY.
            /// </summary>
            DUMMY,
            /// <summary>
            /// FILLED_CIRCULAR.
            /// </summary>
            FILLED_CIRCULAR,
            /// <summary>
            /// CUSTOM.
            /// </summary>
            CUSTOM,
            /// <summary>
            /// FORCE_MAIN.
            /// </summary>
            FORCE_MAIN,
        };

        /// <summary>
        /// Link Field
        /// </summary>
        public const string LINK = "Link";
        /// <summary>
        /// Type Field
        /// </summary>
        public const string TYPE = "Type";
        /// <summary>
        /// Geom1 Field
        /// </summary>
        public const string GEOM_1 = "Geom1";
        /// <summary>
        /// Geom2 Field
        /// </summary>
        public const string GEOM_2 = "Geom2";
        /// <summary>
        /// Geom3 Field
        /// </summary>
        public const string GEOM_3 = "Geom3";
        /// <summary>
        /// Geom4 Field
        /// </summary>
        public const string GEOM_4 = "Geom4";
        /// <summary>
        /// Barrels Field
        /// </summary>
        public const string BARRELS = "NumberOfBarrels";
        /// <summary>
        /// Culvert code Field
        /// </summary>
        public const string CULVERT_CODE = "CulvertCode";



        /// <summary>
        /// Constructor
        /// </summary>
        public SwmmXSectionInputSection()
            : base("XSECTIONS")
        {
        }
       /// <summary>
       /// This method gets the section type based on the conduit type enumeration.
       /// </summary>
       /// <param name="conduitType">Conduit Shape Enumeration.</param>
       /// <returns>Section type.</returns>
        public static string GetSectionTypeFromConduitEnum(ConduitShapeEnum conduitType)
        {
            // Every case assigns sectionType before its break, so the local is always set when it
            // is returned. A ConduitShapeEnum member without a case falls to default and yields an
            // empty string rather than an exception, so callers must check for it.
            string sectionType;
            switch (conduitType)
            {
                case ConduitShapeEnum.CircularConduitType:
                    sectionType = SectionTypes.CIRCULAR.ToString();
                    break;
                // A box conduit is written as a closed rectangle, the keyword SWMM uses for a
                // rectangular section with a top.
                case ConduitShapeEnum.BoxConduitType:
                    //closed rectangle
                    sectionType = SectionTypes.RECT_CLOSED.ToString();
                    break;
                // The keyword comes from the case, not from the shape's name:
                // TrapezoidalConduitType yields RECT_OPEN and IrregularClosedSectionType yields
                // TRAPEZOIDAL, as the inline comments record. Changing a case here changes the
                // geometry SWMM builds for every conduit of that shape.
                case ConduitShapeEnum.TrapezoidalConduitType:
                    //open rectangle
                    sectionType = SectionTypes.RECT_OPEN.ToString();
                    break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    //trapezoidal
                    sectionType = SectionTypes.TRAPEZOIDAL.ToString();
                    break;
                case ConduitShapeEnum.TriangularChannelType:
                    //triangular
                    sectionType = SectionTypes.TRIANGULAR.ToString();
                    break;
                // Arch and MasonryArchConduitType share one body through case fall-through, so
                // both are written as ARCH.
                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.MasonryArchConduitType:
                    //arch
                    sectionType = SectionTypes.ARCH.ToString();
                    break;
                case ConduitShapeEnum.ParabolicChannelType:
                    //parabolic
                    sectionType = SectionTypes.PARABOLIC.ToString();
                    break;
                case ConduitShapeEnum.PowerChannelType:
                    //Power
                    sectionType = SectionTypes.POWER.ToString();
                    break;
                case ConduitShapeEnum.RectTriangleChannelType:
                    //Rectangular_Triangular
                    sectionType = SectionTypes.RECT_TRIANGULAR.ToString();
                    break;
                case ConduitShapeEnum.RectRoundChannelType:
                    //Rectangular_Round
                    sectionType = SectionTypes.RECT_ROUND.ToString();
                    break;
                case ConduitShapeEnum.ModBasketHandleConduitType:
                    //MODBASKETHANDLE
                    sectionType = SectionTypes.MODBASKETHANDLE.ToString();
                    break;
                case ConduitShapeEnum.EggConduitType:
                    //Egg
                    sectionType = SectionTypes.EGG.ToString();
                    break;
                case ConduitShapeEnum.HorseshoeConduitType:
                    //Horse Shoe
                    sectionType = SectionTypes.HORSESHOE.ToString();
                    break;
                case ConduitShapeEnum.GothicConduitType:
                    //GOTHIC
                    sectionType = SectionTypes.GOTHIC.ToString();
                    break;
                case ConduitShapeEnum.CatenaryConduitType:
                    //Catenary
                    sectionType = SectionTypes.CATENARY.ToString();
                    break;
                case ConduitShapeEnum.SemiEllipseConduitType:
                    //Semi Elliptical
                    sectionType = SectionTypes.SEMIELLIPTICAL.ToString();
                    break;
                case ConduitShapeEnum.BasketHandleConduitType:
                    //Basket Handle
                    sectionType = SectionTypes.BASKETHANDLE.ToString();
                    break;
                case ConduitShapeEnum.SemiCircularConduitType:
                    //Semi Circular
                    sectionType = SectionTypes.SEMICIRCULAR.ToString();
                    break;
                // GenericConduitType is written as IRREGULAR.
                case ConduitShapeEnum.GenericConduitType:
                    //Irregular
                    sectionType = SectionTypes.IRREGULAR.ToString();
                    break;
                case ConduitShapeEnum.DummyConduitType:
                    //Dummy
                    sectionType = SectionTypes.DUMMY.ToString();
                    break;
                case ConduitShapeEnum.CustomConduitType:
                    //Custom
                    sectionType = SectionTypes.CUSTOM.ToString();
                    break;
                // Shapes with no case, including casted integers outside the declared members,
                // reach this branch.
                default:
                    sectionType = string.Empty;
                    break;
            }

            return sectionType;
        }

       /// <summary>
       /// This method gets the section type based on the catalog conduit type enumeration.
       /// </summary>
       /// <param name="conduitType">Catalog Conduit Shape Enumeration.</param>
       /// <returns>Section type.</returns>
        public static string GetSectionTypeFromCatalogConduitEnum(CatalogConduitShapeEnum conduitType)
        {
            // Same pattern as the domain-shape lookup, keyed by catalog shapes instead. Here each
            // case maps exactly one catalog shape to one keyword, with no fall-through, and the
            // channel and pipe names line up with their keywords: BoxChannel gives RECT_OPEN,
            // TrapezoidalChannel gives TRAPEZOIDAL.
            string sectionType;
            switch (conduitType)
            {
                case CatalogConduitShapeEnum.CircularPipe:
                    //Full_Circle
                    sectionType = SectionTypes.CIRCULAR.ToString();
                    break;
                case CatalogConduitShapeEnum.BoxPipe:
                    //closed rectangle
                    sectionType = SectionTypes.RECT_CLOSED.ToString();
                    break;
                case CatalogConduitShapeEnum.BoxChannel:
                    //open rectangle
                    sectionType = SectionTypes.RECT_OPEN.ToString();
                    break;
                case CatalogConduitShapeEnum.TrapezoidalChannel:
                    //trapezoidal
                    sectionType = SectionTypes.TRAPEZOIDAL.ToString();
                    break;
                case CatalogConduitShapeEnum.TriangularChannel:
                    //triangular
                    sectionType = SectionTypes.TRIANGULAR.ToString();
                    break;
                // PipeArch is the only catalog shape written as ARCH.
                case CatalogConduitShapeEnum.PipeArch:
                    //arch
                    sectionType = SectionTypes.ARCH.ToString();
                    break;
                case CatalogConduitShapeEnum.ParabolicChannel:
                    //parabolic
                    sectionType = SectionTypes.PARABOLIC.ToString();
                    break;
                case CatalogConduitShapeEnum.PowerChannel:
                    //Power
                    sectionType = SectionTypes.POWER.ToString();
                    break;
                case CatalogConduitShapeEnum.RectTriangleChannel:
                    //Rectangular_Triangular
                    sectionType = SectionTypes.RECT_TRIANGULAR.ToString();
                    break;
                case CatalogConduitShapeEnum.RectRoundChannel:
                    //Rectangular_Round
                    sectionType = SectionTypes.RECT_ROUND.ToString();
                    break;
                case CatalogConduitShapeEnum.ModBasketHandlePipe:
                    //MODBASKETHANDLE
                    sectionType = SectionTypes.MODBASKETHANDLE.ToString();
                    break;
                case CatalogConduitShapeEnum.EggPipe:
                    //Egg
                    sectionType = SectionTypes.EGG.ToString();
                    break;
                case CatalogConduitShapeEnum.HorseshoePipe:
                    //Horse Shoe
                    sectionType = SectionTypes.HORSESHOE.ToString();
                    break;
                case CatalogConduitShapeEnum.GothicPipe:
                    //GOTHIC
                    sectionType = SectionTypes.GOTHIC.ToString();
                    break;
                case CatalogConduitShapeEnum.CatenaryPipe:
                    //Catenary
                    sectionType = SectionTypes.CATENARY.ToString();
                    break;
                case CatalogConduitShapeEnum.SemiEllipticalPipe:
                    //Semi Elliptical
                    sectionType = SectionTypes.SEMIELLIPTICAL.ToString();
                    break;
                case CatalogConduitShapeEnum.BasketHandlePipe:
                    //Basket Handle
                    sectionType = SectionTypes.BASKETHANDLE.ToString();
                    break;
                case CatalogConduitShapeEnum.SemiCircularPipe:
                    //Semi Circular
                    sectionType = SectionTypes.SEMICIRCULAR.ToString();
                    break;
                // IrregularChannel is written as IRREGULAR, the same keyword the domain lookup
                // gives GenericConduitType.
                case CatalogConduitShapeEnum.IrregularChannel:
                    //Irregular
                    sectionType = SectionTypes.IRREGULAR.ToString();
                    break;
                case CatalogConduitShapeEnum.CustomPipe:
                    //Custom
                    sectionType = SectionTypes.CUSTOM.ToString();
                    break;
                // Unlisted catalog shapes return string.Empty, the same signal the other lookup
                // uses, so one caller-side check covers both.
                default:
                    sectionType = string.Empty;
                    break;
            }

            return sectionType;
        }
       /// <summary>
       /// This method initializes the header for the section.
       /// </summary>
        protected override void InitializeHeader()
        {
           // The header is built as two lines, each ending in a newline: the column captions and a
           // dashed rule. Both begin with ;; so SWMM reads them as comment lines. The first line
           // assigns and the second appends, so the assignment has to come first or the rule would
           // be added after an earlier header. The captions name six columns while
           // InitializeFields adds eight.
           SectionHeader = ";;Link             Type         Geom1      Geom2      Geom3      Geom4\n";
           SectionHeader += ";;-------------------------------------------------------------------------\n";
        }
       /// <summary>
       /// This method initializes the section fields.
       /// </summary>
        protected override void InitializeFields()
        {
            // Fields are added in the sequence of an XSECTIONS line: link name, shape keyword,
            // four geometry values, barrel count and culvert code. Link and Type are added with no
            // default.
            AddField(LINK);
            AddField(TYPE);
            // Geom1 and Geom2 default to "0" and carry a Meters/Feet pair, so they are handled as
            // lengths in either unit system.
            AddField( GEOM_1, "0", Unit.Meters, Unit.Feet);
            AddField(GEOM_2, "0", Unit.Meters, Unit.Feet);
            // Geom3 and Geom4 default to "0" but get no unit pair; for shapes such as the
            // trapezoid these hold side slopes rather than lengths.
            AddField(GEOM_3, "0");
            AddField(GEOM_4, "0");
            // Barrels defaults to "1", a single barrel, and CulvertCode to an empty string.
            AddField(BARRELS, "1");
            AddField(CULVERT_CODE, "");
        }
    }
}
