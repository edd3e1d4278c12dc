/*
 * Builds the fixed list of default canvas annotation definitions for engineering profiles. Each
 * block in ExecuteImpl produces one definition tied to a numeric definition id. A block looks up
 * its fields through the current project's FieldManager, wraps them as field-name properties, and
 * builds a text template that names those fields in angle brackets, using either string.Format or
 * FormatEngineeringProfileAnnotationNoUnits. Every block shares the two lists fields and
 * fieldNameProperties and clears them first, so the order clear, add, snapshot must hold inside
 * each block. The definitions are returned as an array in the order the blocks run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Mapping;
using Syrofen.Support.User;
using StormSewer = Syrofen.StormSewer;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    /// <summary>
    /// A singular action for Engineering Profile default annotation definitions
    /// </summary>
    public class EngineeringProfileDefaultAnnotationDefinitionsAction : ActionBase<CanvasAnnotationDefinition[],IQueryApplicationState>
    {
        #region constructor

        /// <summary>
        /// Passes the fixed action name and the query state to ActionBase. The constructor stores
        /// nothing else, so all the work happens in ExecuteImpl.
        /// </summary>
        public EngineeringProfileDefaultAnnotationDefinitionsAction(IQueryApplicationState queryApplicationState) :
            base("EngineeringProfileDefaultAnnotationDefinitionsAction",queryApplicationState)
        {
        }
        /// <summary>
        /// The annotation height multiplier for engineering profiles.
        /// </summary>
        protected const double ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER = 1.0;
        /// <summary>
        /// The vertical spacing value for engineering profiles.
        /// </summary>
        protected const double ENGINEERING_ANNOTATION_VERTICAL_SPACING = 12.0;
        /// <summary>
        /// The vertical bottom value for engineering profiles.
        /// </summary>
        protected const double ENGINEERING_ANNOTATION_VERTICAL_BOTTOM = 0.0;
        /// <summary>
        /// The horizontal left value for engineering profiles.
        /// </summary>
        protected const double ENGINEERING_ANNOTATION_HORIZONTAL_LEFT = 8.0;

        #endregion constructor

        #region Derived methods

        /// <summary>
        /// This actually executes the action.
        /// </summary>
        /// <param name="queryApplicationState">A model used to get most things in the producer.</param>
        /// <returns>The default annotation definitions</returns>
        protected override CanvasAnnotationDefinition[] ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // These are the delimiters that the string.Format templates below insert as {0} and
            // {1}. With field names A, B and C, the three-line template
            // "{0}{2}{1}\n{0}{3}{1}\n{0}{4}{1}" yields "<A>\n<B>\n<C>". The helper method and the
            // literal template in the last block hard-code the same brackets, so changing these
            // two values alone does not change those templates.
            string labelOpen = "<";
            string labelClose = ">";

            // Get the application
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // Collects one definition per block in the order the blocks run, and that order
            // becomes the order of the returned array. Ids are not checked for repeats, and 15, 13
            // and 14 each appear twice.
            List<CanvasAnnotationDefinition> annotationDefinitions = new List<CanvasAnnotationDefinition>();

            // Internal storage for field name properties and fields.
            List<FieldNameProperties> fieldNameProperties = new List<FieldNameProperties>();
            // These scratch lists are reused by every block. fields holds the IField objects so
            // that their Name can go into the template, and fieldNameProperties is what each
            // definition receives. The indexes fields[0], fields[1] and fields[2] are only correct
            // because the list is cleared and refilled in the same block.
            List<IField> fields = new List<IField>();

            {
                // Clearing both lists first keeps an earlier block's fields out of this
                // definition. Without it, fields[0] would still point at a previous block's entry
                // and the snapshot taken by ToArray would carry stale properties.
                fieldNameProperties.Clear();
                fields.Clear();
                // Label is requested as a modeling-element field of the domain element type with
                // id 1, and the same id is passed as the definition id below. The template uses
                // fields[0].Name rather than the literal "Label", so the text follows whatever
                // name the field manager returns.
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 1));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                // The elevation fields are looked up as domain-element fields, with 4 as the
                // second argument (as in every DomainElementField call here) and the block's id as
                // the third. The result is stored as IField and cast back to IDomainElementField
                // on the next line, where a field of any other type would throw
                // InvalidCastException.
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 1));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", 4, 1));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[2]));
                // ToArray copies the properties into a new array, so clearing the shared list in
                // the next block leaves this definition's properties intact. The point is (8, 24),
                // since y is 2.0 * 12. The height multiplier 1.0 and the final true are passed
                // unchanged in every block.
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    1, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}\n{0}{4}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name, fields[2].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // This definition has a single field. The helper turns one name A into "<A>\n",
                // which ends in a newline, whereas the string.Format templates end without one.
                // The y offset stays at 24 even though the text has one line.
                int defintionId = 26;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(fields[0].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // Repeats the three-field layout of the id 1 block with id 5 in both lookups and
                // in the definition. The two templates differ only if the field manager returns
                // different names for the two ids.
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 5));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 5));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", 4, 5));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[2]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    5, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}\n{0}{4}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name, fields[2].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // With two names A and B, the helper yields "<A>\n<B>\n". The offset here is still
                // 24, while the two-field string.Format blocks further down use 12.
                int defintionId = 2;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, defintionId));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // A label-only definition for id 9, built like the id 26 block, and the id 8 block
                // below repeats it with its own id. Keeping the id in one local keeps the lookup
                // and the definition in step.
                int defintionId = 9;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                int defintionId = 8;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // Label and invert elevation for id 800 go through the helper, as in the id 2
                // block. The local id variable feeds both lookups and the definition, so only one
                // value has to change.
                int defintionId = 800;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, defintionId));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // A two-field string.Format template for id 15. Names A and B give "<A>\n<B>"
                // without a trailing newline, and the point is (8, 12) because only a single
                // spacing is used.
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 15));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 15));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    15, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // Tank Engineering Profile
            {
                // Same three-line layout and offset (8, 24) as the id 1 block, but with id 12 and
                // the tank minimum and maximum elevation fields in slots 1 and 2.
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 12));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumElevation", 4, 12));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumElevation", 4, 12));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[2]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    12, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}\n{0}{4}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name, fields[2].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, 2.0 * ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // Ids 68 and 72 (the next block) use the same two-field template and (8, 12)
                // offset as the id 15 block and differ only in the id.
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 68));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 68));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    68, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 72));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 72));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    72, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // PressureJunction Engineering Profile
            {
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 13));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                // This block reads a different elevation field from the invert elevation used
                // elsewhere. fields[1] still fills the second template line, so the output is
                // "<A>\n<B>".
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation", 4, 13));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    13, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // Air Valve Engineering Profile
            {
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 301));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                // Id 301 follows the same two-field pattern as the id 13 block, using the air
                // valve elevation field.
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_AirValveElevation", 4, 301));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    301, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // PressureMain Engineering Profile
            {
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 14));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter", 4, 14));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                // The second line gets a third token after a space, so names A and B yield
                // "<A>\n<B> <%u>". %u is not a format item, so string.Format copies it as text.
                // Only {0} to {3} are replaced, and they match the four arguments passed.
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    14, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1} {0}%u{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 3));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                // Id 3 pairs the label with the ConduitShape field. That field is looked up with
                // the same arguments as the elevation fields and is inserted the same way.
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("ConduitShape", 4, 3));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    3, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "{0}{2}{1}\n{0}{3}{1}", labelOpen, labelClose, fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            {
                fieldNameProperties.Clear();
                fields.Clear();
                // A second definition for id 15, added after the earlier id 15 block. The returned
                // array holds both entries: first "<A>\n<B>", then "<A>\n<B>\n" from the helper,
                // which also uses the (8, 12) offset.
                int defintionId = 15;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, defintionId));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // PressureJunction Engineering Profile
            {
                fieldNameProperties.Clear();
                fields.Clear();
                // Id 13 again, this time built through the helper, giving "<A>\n<B>\n". Int32 is
                // the same type as the int used in the other blocks.
                Int32 defintionId = 13;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation", 4, defintionId));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, FormatEngineeringProfileAnnotationNoUnits(
                    fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }

            // PressureMain Engineering Profile
            {
                fieldNameProperties.Clear();
                fields.Clear();
                // Id 14 again. The literal template "<{0}>\n<{1}> <%u>" hard-codes the brackets
                // and produces the same text as the earlier id 14 block, "<A>\n<B> <%u>".
                Int32 defintionId = 14;
                fields.Add(domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, defintionId));
                fieldNameProperties.Add(new ModelingElementFieldNameProperties(fields[0]));
                fields.Add(domainProject.DomainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter", 4, defintionId));
                fieldNameProperties.Add(new DomainElementFieldNameProperties((IDomainElementField)fields[1]));
                annotationDefinitions.Add(new CanvasAnnotationDefinition(fieldNameProperties.ToArray(),
                    defintionId, FreeFormTextField.FreeFormTextFieldName, string.Format(
                    "<{0}>\n<{1}> <%u>", fields[0].Name, fields[1].Name),
                    ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER,
                    new GeometryPoint(ENGINEERING_ANNOTATION_HORIZONTAL_LEFT, ENGINEERING_ANNOTATION_VERTICAL_SPACING),
                    true));
            }
            // Returns a new array holding every definition added above, 18 in all, in block order.
            return annotationDefinitions.ToArray();
        }

        /// <summary>
        /// Formats the provided strings into an annotation with labels but no units.  Separated with new lines.
        /// </summary>
        /// <param name="args">The strings containing the values</param>
        /// <returns>The formatted string</returns>
		protected string FormatEngineeringProfileAnnotationNoUnits(params string[] args)
        {
            // Appends "<name>\n" for each argument in order, so ("A", "B") gives "<A>\n<B>\n" with
            // a trailing newline. With no arguments the loop does not run and the result has no
            // characters. A null element is formatted as an empty name, giving "<>\n".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                // Only {0} is a format item here, so the angle brackets are plain text. A name
                // that contains braces is inserted as it is and is not parsed again.
                sb.AppendFormat("<{0}>\n", args[i]);
            }
            return sb.ToString();
        }

        #endregion Derived methods
    }
}
