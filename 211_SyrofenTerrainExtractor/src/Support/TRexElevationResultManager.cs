/*
 * Lets the framework's selectable list manager hold TRexElevationResult objects. It describes
 * their two list fields, Label and Elevation, and creates new result objects when the framework
 * asks. The field collection is built once, on the first SupportedFields call, and reused
 * afterwards.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.TerrainExtractor.Support
{
    public class TRexElevationResultManager : SelectableObjectListManagerBase
    {
        /*
         * This class defines our elevation result object and add the Label and Elevation properties to it.
         */

        FieldCollection m_Fields;

        public TRexElevationResultManager()
            : base()
        {
        }

        public override FieldCollection SupportedFields()
        {
            // Lazy build, so the attribute definitions are created only when the framework first
            // asks for fields.
            if (m_Fields == null)
            {
                InitializeFieldCollection();
            }
            return m_Fields;
        }

        public override Type ElementType
        {
            get { return typeof(TRexElevationResult); }
        }

        /* Must override the NewElement() function and allow the list manager to create new objects
         *  in order to for them to be saved with the project.
         */

        protected override object NewElement(object[] aarrayArgs)
        {
            // Accepts exactly 0 or 2 arguments, so 1 or 3 throw. With two, the first must be a
            // string and the second a boxed double; a boxed int such as 5 instead of 5.0 fails the
            // unboxing cast.
            if ((aarrayArgs.Length != 0) && (aarrayArgs.Length != 2))
            {
                throw new InvalidOperationException("Parameters must have 0 or 2 items.");
            }
            if (aarrayArgs.Length == 0)
            {
                return new TRexElevationResult();
            }
            return new TRexElevationResult((string)aarrayArgs[0], (double)aarrayArgs[1]);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        void InitializeFieldCollection()
        {
            m_Fields = new FieldCollection(2);
            // The names passed to each ObjectListAttributeModel are spelled exactly like the
            // TRexElevationResult property names.
            m_Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
            m_Fields.Add(new ObjectListAttributeModel(NewElevationAttributeDefinition(), this, "Elevation"));
        }

        IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "Label"
                , typeof(string)
                , string.Empty
                , Unit.None
                , null
                , "ht.ElementLabel"
                , string.Empty
                , null
                , 0.0
                );
        }

        IAttributeDefinition NewElevationAttributeDefinition()
        {
            // Elevation uses the standard elevation numeric formatter and is defined in feet,
            // while Label has no unit.
            return new DisconnectedAttributeDefinition(
                "Elevation"
                , typeof(double)
                , NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)
                , Unit.Feet
                , null
                , "ht.Elevation"
                , string.Empty
                , null
                , 0.0
                );
        }
    }
}
