/*
 * Builds the default annotation templates that engineering profile views start with, giving one or
 * more per storm sewer element type. For each type the method asks the current project's field
 * manager for the fields to show and wraps each one in a name-properties object. It then writes a
 * text template in which every field appears as its name in angle brackets, mostly followed by a
 * bracketed units token. Each template, its field array, a localized title, a scale, an offset and
 * a flag go into one CanvasAnnotationDefinition. Element types that need only their label go
 * through CreateDefaultLabel.
 */
using System.Text;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.StormSewer.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework;

namespace Syrofen.StormSewerProduct.Application
{
   public partial class StormSewerProductParentFormUIModel : StormSewerParentFormUIModelBase
   {
      /// <summary>
      /// Creates the set of default CanvasAnnotationDefinitions for engineering profiles.
      /// </summary>
      protected override CanvasAnnotationDefinition[] CreateEngineeringProfileDefaultAnnotationDefinitions()
      {
         // leftParen and rightParen are used only by the transition and outfall invert templates,
         // which build the same bracketed placeholders as the literal "<" and ">" used elsewhere.
         // units is written in brackets after each value field, in the same form as a field
         // placeholder.
         string leftParen = "<", rightParen = ">", units = "%u";
         // Collects every definition in the order the blocks below add them, and the returned
         // array keeps that order.
         List<CanvasAnnotationDefinition> annotationDef = new List<CanvasAnnotationDefinition>();
         // labelField and labelFieldSource are parallel lists: labelField[i] always wraps
         // labelFieldSource[i]. The casts and the template indexes below depend on that pairing,
         // so a new field must be added to both lists at the same position.
         List<FieldNameProperties> labelField = new List<FieldNameProperties>();
         List<IField> labelFieldSource = new List<IField>();
         // Reassigned at the start of most blocks. Some blocks pass the enum value directly
         // instead, and in each of them it is the same type as elementType.
         int elementType;

         // One builder is shared by all blocks. Most blocks empty it with Length = 0, and two
         // replace it with a new instance, so old text never leaks into the next template.
         StringBuilder tempSB = new StringBuilder();
         // The localized words are looked up once here and reused by several blocks. The
         // transition and outfall blocks look some of the same keys up again inline.
         string rim = TextManager.Current["engineeringProfileDefaultAnnotation_rim"];
         string invertOut = TextManager.Current["engineeringProfileDefaultAnnotation_invert"];
         string min = TextManager.Current["engineeringProfileDefaultAnnotation_min"];
         string max = TextManager.Current["engineeringProfileDefaultAnnotation_max"];
         string invertIn1 = TextManager.Current["engineeringProfileDefaultAnnotation_invertIn1"];
         string invertIn2 = TextManager.Current["engineeringProfileDefaultAnnotation_invertIn2"];
         string invertOut2 = TextManager.Current["engineeringProfileDefaultAnnotation_invertOut"];
         string conduit = TextManager.Current["engineeringProfileDefaultAnnotation_conduitInvertAnnotation"];
         string colon = TextManager.Current["engineeringProfileDefaultAnnotation_colon"];
         string atSign = TextManager.Current["engineeringProfileDefaultAnnotation_atSign"];

         // The lists are still empty at this point, so these clears change nothing. They keep this
         // block in the same reset-then-fill shape as every later block.
         labelField.Clear();
         labelFieldSource.Clear();
         elementType = (int)DomainElementType.ManholeElementManager;
         // Index 0 is the element label. Indexes 1 and 2 are the rim and invert elevation domain
         // fields. All three come from the manhole element type.
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[2]));
         // Makes a three-line template: the label placeholder alone, then the rim text with its
         // field and units, then the invert text with its field and units. For fields named A, B
         // and C it reads "<A>", "rim <B> <%u>", "invert <C> <%u>". The last line has no trailing
         // newline.
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", rim, labelFieldSource[1].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>", invertOut, labelFieldSource[2].Name, units);
         // The main manhole label uses scale 1.0, offset (8, 25) and flag true. Later node blocks
         // that get the same placement follow this pattern.
         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), elementType, TextManager.Current["engineeringProfileDefaultAnnotation_manholeAnnotation"], tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 25), true));

         // Second manhole definition. It reads three GVFEngine result fields instead of input
         // fields: the first and second inflow inverts and the downstream outflow invert. A
         // manhole therefore gets two default annotations.
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation1", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation2", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_InvertElevationOut", "GVFEngine", "GVFGravityStructureDownstreamResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[2]));
         // Both inflow inverts go on one line, each followed by its units placeholder. The outflow
         // invert goes on a second line.
         tempSB.AppendFormat("{0} <{1}> <{2}> {3} <{4}> <{5}>\n", invertIn1, labelFieldSource[0].Name, units, invertIn2, labelFieldSource[1].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>", invertOut2, labelFieldSource[2].Name, units);
         // Uses the conduit invert title, offset (8, 5) and flag false, which differ from the main
         // label's (8, 25) and true. Every invert-results definition in this method uses the same
         // trio.
         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), (int)DomainElementType.ManholeElementManager, conduit, tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 5), false));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Catch basins get the same label, rim and invert layout and the same two definitions as
         // manholes.
         elementType = (int)DomainElementType.CatchBasinElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         // The last argument here is the literal 2 rather than elementType, unlike the matching
         // manhole calls.
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", 4, 2));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, 2));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[2]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", rim, labelFieldSource[1].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>", invertOut, labelFieldSource[2].Name, units);

         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , (int)DomainElementType.CatchBasinElementManager
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_catchBasinAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));


         // Catch basin invert-results definition. It uses the same three GVFEngine result fields
         // and text layout as the manhole one.
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation1", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation2", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_InvertElevationOut", "GVFEngine", "GVFGravityStructureDownstreamResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[2]));
         tempSB.AppendFormat("{0} <{1}> <{2}> {3} <{4}> <{5}>\n", invertIn1, labelFieldSource[0].Name, units, invertIn2, labelFieldSource[1].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>", invertOut2, labelFieldSource[2].Name, units);
         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), (int)DomainElementType.CatchBasinElementManager, conduit, tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 5), false));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Transitions show only the label and one invert elevation, so their field array has two
         // entries and their template has two lines.
         elementType = (int)DomainElementType.Transition;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)DomainElementType.Transition));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, (int)DomainElementType.Transition));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         // This line keeps its trailing newline, unlike the manhole and catch basin templates, so
         // the stored text ends with "\n".
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", invertOut, labelFieldSource[1].Name, units);


         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), (int)DomainElementType.Transition, TextManager.Current["engineeringProfileDefaultAnnotation_transitionAnnotation"], tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 25), true));

         // tempSB is not emptied here. The transition text was already copied out by ToString
         // above, and a fresh builder replaces it before use.
         labelField.Clear();
         labelFieldSource.Clear();
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation1", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation2", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_InvertElevationOut", "GVFEngine", "GVFGravityStructureDownstreamResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[2]));
         // Without this new instance, the invert template would be appended after the transition
         // label text still held in the old builder.
         tempSB = new StringBuilder();
         // With leftParen "<", rightParen ">" and units "%u", {1}{2}{3} becomes "<" + field 0 name
         // + ">". Likewise {1}{4}{3} becomes "<%u>" and {1}{6}{3} becomes "<" + field 1 name +
         // ">". The first line therefore carries the same placeholders as the manhole inflow line.
         // Nothing separates the first "<%u>" from the second localized text.
         tempSB.AppendFormat("{0} {1}{2}{3} {1}{4}{3}{5} {1}{6}{3} {1}{4}{3}"
                           , TextManager.Current["engineeringProfileDefaultAnnotation_invertIn1"], leftParen, labelFieldSource[0].Name, rightParen, units, TextManager.Current["engineeringProfileDefaultAnnotation_invertIn2"], labelFieldSource[1].Name);
         // Separates the inflow and outflow lines with Environment.NewLine rather than a literal
         // "\n".
         tempSB.AppendLine();
         // The outflow line pairs field 2's placeholder with the units placeholder, in the same
         // bracket form as above.
         tempSB.AppendFormat("{0} {1}{2}{3} {1}{4}{3}"
                           , TextManager.Current["engineeringProfileDefaultAnnotation_invertOut"], leftParen, labelFieldSource[2].Name, rightParen, units);
         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), (int)DomainElementType.Transition, TextManager.Current["engineeringProfileDefaultAnnotation_conduitInvertAnnotation"], tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 5), false));
         
                           
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Outfalls use the full label, rim and invert layout. Every line of this template ends
         // with a newline, including the last.
         elementType = (int)DomainElementType.OutfallElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_RimElevation", 4, (int)DomainElementType.OutfallElementManager));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         // Passes elementType, while the rim call above passes the same enum value directly.
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[2]));       
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", rim, labelFieldSource[1].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", invertOut, labelFieldSource[2].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray(), elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_outfallAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));

         // The outfall invert-results definition adds only the two inflow invert fields, so its
         // array has two entries and its template has one line with no outflow part. tempSB is
         // again replaced below rather than emptied.
         labelField.Clear();
         labelFieldSource.Clear();
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation1", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("GVFGravityNodeInvertResults_InvertInElevation2", "GVFEngine", "GVFGravityNodeInvertResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         tempSB = new StringBuilder();
         // Same format string and arguments as the transition inflow line above, traced there.
         tempSB.AppendFormat("{0} {1}{2}{3} {1}{4}{3}{5} {1}{6}{3} {1}{4}{3}"
                           , TextManager.Current["engineeringProfileDefaultAnnotation_invertIn1"], leftParen, labelFieldSource[0].Name, rightParen, units, TextManager.Current["engineeringProfileDefaultAnnotation_invertIn2"], labelFieldSource[1].Name);
         annotationDef.Add(new
            CanvasAnnotationDefinition(labelField.ToArray(), (int)DomainElementType.OutfallElementManager, conduit, tempSB.ToString()
                                      , 1.0, new GeometryPoint(8, 5), false));
         
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Headwalls show only the label and invert elevation, laid out like transitions.
         elementType = (int)DomainElementType.Headwall;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", invertOut, labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_headwallAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));

         // Free outlets get just the label-only default from CreateDefaultLabel, at scale 1 and
         // offset (8, 25).
         annotationDef.Add(CreateDefaultLabel(DomainElementType.FreeOutlet,
                                              1, //ScaleFactor
                                              8, 25)); //Left, Top

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Wet wells show tank minimum and maximum elevations instead of rim and invert. Index 1
         // is the minimum and index 2 is the maximum.
         elementType = (int)DomainElementType.WetWellElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[2]));
         // The text names fields rather than array positions, so max is written before min while
         // the array keeps min first.
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", max, labelFieldSource[2].Name, units);
         tempSB.AppendFormat("{0} <{1}> <{2}>", min, labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_wetWellAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Pumps show only the label and invert elevation, laid out like headwalls.
         elementType = (int)DomainElementType.PumpElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", invertOut, labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_pumpAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));


         // Each of these element types gets only the label-only default, all with scale 1 and
         // offset (8, 25).
         annotationDef.Add(CreateDefaultLabel(DomainElementType.PumpStationElementManager,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         annotationDef.Add(CreateDefaultLabel(DomainElementType.BaseOrifice,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         annotationDef.Add(CreateDefaultLabel(DomainElementType.OutletTideGate,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         annotationDef.Add(CreateDefaultLabel(DomainElementType.Weir,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         annotationDef.Add(CreateDefaultLabel(DomainElementType.OutfallStructure,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         annotationDef.Add(CreateDefaultLabel(DomainElementType.LateralLinkElementManager,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Pressure junctions show the label and their elevation. The second line has no leading
         // text, only the field placeholder and the units placeholder.
         elementType = (int)DomainElementType.PressureJunctionElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("<{0}> <{1}>\n", labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_pressureJunctionAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Pressure pipes show the label and diameter. Like the other link types below, the offset
         // here is (0, 5) rather than the (8, 25) used for nodes.
         elementType = (int)DomainElementType.PressurePipeElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("<{0}> <{1}>", labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_pressurePipeAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(0, 5)
                                                         , true));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Conduits mix three kinds of source: the model label, two derived results from
         // GravityDerivedEngine (length and slope), and two domain fields (shape label and
         // material). Indexes 0 to 4 follow that order.
         elementType = (int)DomainElementType.ConduitElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_Slope", "GravityDerivedEngine", "DerivedLinkResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[2]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_ConduitShapeLabel", 4, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[3]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_Material", 4, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[4]));
         // With colon text K, at-sign text T and fields 0 to 2 named L, N and S, the first line is
         // "<L>K <N> <%u> T <S> <%u>". Format item {3} is used twice, so both length and slope get
         // the units placeholder.
         tempSB.AppendFormat("<{0}>{1} <{2}> <{3}> {4} <{5}> <{3}>\n", labelFieldSource[0].Name, colon, labelFieldSource[1].Name, units, atSign, labelFieldSource[2].Name);
         // Second line: the shape and material placeholders, with no units.
         tempSB.AppendFormat("<{0}> <{1}>", labelFieldSource[3].Name, labelFieldSource[4].Name);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_conduitAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(0, 5)
                                                         , true));
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Second conduit definition, for the downstream and upstream inverts. It uses flag false
         // and offset (0, -8), and is the only placement here with a negative top.
         elementType = (int)DomainElementType.ConduitElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", 4, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", 4, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         // Both inverts go on one line. Downstream (field 0) comes first, and format item {2}
         // gives each of them the units placeholder.
         tempSB.AppendFormat("{0} <{1}> <{2}> {3} <{4}> <{2}>", TextManager.Current["engineeringProfileDefaultAnnotation_downstreamInvert"], labelFieldSource[0].Name, units, TextManager.Current["engineeringProfileDefaultAnnotation_upstreamInvert"], labelFieldSource[1].Name);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_invertAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(0, -8)
                                                         , false));

         // Gutters get only the label-only default, at scale 1 and offset (8, 25).
         annotationDef.Add(CreateDefaultLabel(DomainElementType.GutterLinkElementManager,
                                      1, //ScaleFactor
                                      8, 25)); //Left, Top
         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Channels use the conduit's first-line layout (label, length at slope) without the shape
         // and material line. The label field here is requested with the conduit element type.
         elementType = (int)DomainElementType.ChannelElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)DomainElementType.ConduitElementManager));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[1]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_Slope", "GravityDerivedEngine", "DerivedLinkResults"));
         labelField.Add(new ResultFieldNameProperties((IResultField)labelFieldSource[2]));
         tempSB.AppendFormat("<{0}>{1} <{2}> <{3}> {4} <{5}> <{3}>", labelFieldSource[0].Name, colon, labelFieldSource[1].Name, units, atSign, labelFieldSource[2].Name);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_channelAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(0, 5)
                                                         , true));

         labelField.Clear();
         labelFieldSource.Clear();
         tempSB.Length = 0; //clear the string
         // Air valves show the label and the air valve elevation, under the same localized text
         // the invert lines use.
         elementType = (int)DomainElementType.AirValveElementManager;
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, elementType));
         labelField.Add(new ModelingElementFieldNameProperties(labelFieldSource[0]));
         labelFieldSource.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_AirValveElevation", 4, elementType));
         labelField.Add(new DomainElementFieldNameProperties((IDomainElementField)labelFieldSource[1]));
         tempSB.AppendFormat("<{0}>\n", labelFieldSource[0].Name);
         tempSB.AppendFormat("{0} <{1}> <{2}>\n", invertOut, labelFieldSource[1].Name, units);
         annotationDef.Add(new CanvasAnnotationDefinition(labelField.ToArray()
                                                         , elementType
                                                         , TextManager.Current["engineeringProfileDefaultAnnotation_airValveAnnotation"]
                                                         , tempSB.ToString()
                                                         , 1.0
                                                         , new GeometryPoint(8, 25)
                                                         , true));

         // The definitions come out in the order they were added.
         return annotationDef.ToArray();
      }

      /// <summary>
      /// The default profile label of an element type that has no template of its own: the
      /// element's label, under the type's name, scaled by scaleFactor and drawn at (left, top).
      /// </summary>
      private CanvasAnnotationDefinition CreateDefaultLabel(DomainElementType elementType, double scaleFactor, double left, double top)
      {
         // The label field of the given element type is the only field these definitions
         // reference.
         IField labelField = CurrentGraphicalProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)elementType);
         // This overload takes a single field wrapper and two empty strings rather than an array
         // and one template. The title is looked up in TextManager under the element type's
         // standard name.
         return new CanvasAnnotationDefinition(new ModelingElementFieldNameProperties(labelField), (int)elementType,
                                               TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)elementType)],
                                               string.Empty, string.Empty, scaleFactor, new GeometryPoint(left, top), true);
      }
   }
}
