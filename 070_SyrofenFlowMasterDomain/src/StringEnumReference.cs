/*
 * Maps display text back to a project explorer node type by comparing it with localized strings
 * from TextManager.Current for a fixed list of keys. The keys are tested in order, and the node
 * type of the first exact match is returned. Text that matches none of them returns Root, the same
 * result as the root text itself. The class holds no state other than its singleton, which is
 * reached through Instance.
 */
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
   [ExcludeFromCodeCoverage]
   public class StringEnumReference
   {
      private StringEnumReference()
      {}

      /// <summary>
      /// The static initializer creates the instance before the class is first used, so Instance is
      /// never null.
      /// </summary>
      private static StringEnumReference m_Instance = new StringEnumReference();
      public static StringEnumReference Instance { get { return m_Instance; } }

      /// <summary>
      /// Each branch fetches one localized text and compares it using ==, which for C# strings is
      /// ordinal and case-sensitive. Text that differs only in case or in surrounding spaces
      /// therefore does not match. The texts are fetched on every call, so the result follows
      /// whatever TextManager.Current holds at call time. If two keys resolve to the same text, the
      /// earlier branch wins. For example, the text for fmRectangularChannel gives
      /// RectangularWorksheet.
      /// </summary>
      public ProjectExplorerTreeNodeType GetProjectExplorerTreeNodeType(string aString)
      {
         if(aString == TextManager.Current[ "fmRoot" ])
            return ProjectExplorerTreeNodeType.Root;
         else if(aString == TextManager.Current[ "fmProject" ])
            return ProjectExplorerTreeNodeType.Project;
         else if(aString == TextManager.Current[ "fmFolder" ])
            return ProjectExplorerTreeNodeType.Folder;
         else if(aString == TextManager.Current[ "fmRectangularChannel" ])
            return ProjectExplorerTreeNodeType.RectangularWorksheet;
         else if(aString == TextManager.Current[ "fmTriangularChannel" ])
            return ProjectExplorerTreeNodeType.TriangularWorksheet;
         else if(aString == TextManager.Current[ "fmTrapezoidalChannel" ])
            return ProjectExplorerTreeNodeType.TrapezoidalWorksheet;
         else if(aString == TextManager.Current[ "fmCircularPipe" ])
            return ProjectExplorerTreeNodeType.CircularWorksheet;
         else if(aString == TextManager.Current[ "fmPressurePipe" ])
            return ProjectExplorerTreeNodeType.PressurePipeWorksheet;
         else if(aString == TextManager.Current[ "fmIrregularSection" ])
            return ProjectExplorerTreeNodeType.IrregularWorksheet;
         else if(aString == TextManager.Current[ "fmGutter" ])
            return ProjectExplorerTreeNodeType.GutterWorksheet;
         else if(aString == TextManager.Current[ "fmGenericOrifice" ])
            return ProjectExplorerTreeNodeType.GenericOrificeWorksheet;
         else if(aString == TextManager.Current[ "fmCircularOrifice" ])
            return ProjectExplorerTreeNodeType.CircularOrificeWorksheet;
         else if(aString == TextManager.Current[ "fmRectangularOrifice" ])
            return ProjectExplorerTreeNodeType.RectangularOrificeWorksheet;
         else if(aString == TextManager.Current[ "fmRectangularWeir" ])
            return ProjectExplorerTreeNodeType.RectangularWeirWorksheet;
         else if(aString == TextManager.Current[ "fmVNotchWeir" ])
            return ProjectExplorerTreeNodeType.VNotchWeirWorksheet;
         else if(aString == TextManager.Current[ "fmCipollettiWeir" ])
            return ProjectExplorerTreeNodeType.CipollettiWeirWorksheet;
         else if(aString == TextManager.Current[ "fmGenericWeir" ])
            return ProjectExplorerTreeNodeType.GenericWeirWorksheet;
         else if(aString == TextManager.Current[ "fmBroadCrestedWeir" ])
            return ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet;
         else if(aString == TextManager.Current[ "fmCombinationInletInSag" ])
            return ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet;
         else if(aString == TextManager.Current[ "fmCombinationInletOnGrade" ])
            return ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet;
         else if(aString == TextManager.Current[ "fmCurbInletInSag" ])
            return ProjectExplorerTreeNodeType.CurbInletInSagWorksheet;
         else if(aString == TextManager.Current[ "fmCurbInletOnGrade" ])
            return ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet;
         else if(aString == TextManager.Current[ "fmDitchInletInSag" ])
            return ProjectExplorerTreeNodeType.DitchInletInSagWorksheet;
         else if(aString == TextManager.Current[ "fmDitchInletOnGrade" ])
            return ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet;
         else if(aString == TextManager.Current[ "fmGrateInletInSag" ])
            return ProjectExplorerTreeNodeType.GrateInletInSagWorksheet;
         else if(aString == TextManager.Current[ "fmGrateInletOnGrade" ])
            return ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet;
         else if(aString == TextManager.Current[ "fmSlotInletInSag" ])
            return ProjectExplorerTreeNodeType.SlotInletInSagWorksheet;
         else if(aString == TextManager.Current[ "fmSlotInletOnGrade" ])
            return ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet;
         else if(aString == TextManager.Current[ "fmBoxPipe" ])
            return ProjectExplorerTreeNodeType.BoxSectionWorksheet;
         else if(aString == TextManager.Current[ "fmEllipticalPipe" ])
            return ProjectExplorerTreeNodeType.EllipseSectionWorksheet;
         else if(aString == TextManager.Current[ "fmParabolicChannel" ])
            return ProjectExplorerTreeNodeType.ParabolicWorksheet;


         // Unmatched text falls back to Root, so the result alone does not tell unmatched text
         // apart from the root node text.
         return  ProjectExplorerTreeNodeType.Root;
      }

   }
}
