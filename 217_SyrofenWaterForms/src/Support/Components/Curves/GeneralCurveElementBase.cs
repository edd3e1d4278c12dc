/*
 * Holds the label, element id, interval count and validation flag shared by curve elements; the
 * base manager casts each element to this type when it compares labels.
 */
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public abstract class GeneralCurveElementBase
   {
      #region Fields
      private string m_stringLabel;
      private int m_intElementId;
      private int m_intNumberOfIntervals;
      private bool m_boolValidate;
      #endregion

      #region CONSTRUCTORS
      public GeneralCurveElementBase()
      {
      }
      
      #endregion

      #region PROPERTIES

      public int ElementId
      {
         get { return m_intElementId; }
         set { m_intElementId = value; }
      }

      public string Label
      {
         get { return m_stringLabel; }
         set { m_stringLabel = value; }
      }

      public int NumberOfIntervals
      {
         get { return m_intNumberOfIntervals; }
         set { m_intNumberOfIntervals = value; }
      }

      public bool Validate
      {
         get { return m_boolValidate; }
         set { m_boolValidate = value; }
      }
      #endregion
   }
}
