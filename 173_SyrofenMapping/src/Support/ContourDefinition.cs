using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Domain;

using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  /// <summary>
  /// Summary description for ContourDefinition.
  /// </summary>
  public class ContourDefinition : IStorageAtom, INamable
  {
    #region Fields
    private GetIDomainDataSetDelegate m_domainDataSetDelegate;
		private string m_label;
    private IDomainField m_contourField;
    private int m_contourSelectionSet;
    private double m_minimum;
    private double m_maximum;
    private double m_increment;
    private double m_indexIncrement;
    private DrawingColor m_color;
    private DrawingColor m_indexColor;
    private bool m_visible;
    private int m_contourFieldIndex;
    private ContourDefinition.ContourColorType m_colorType;
    private ContourDefinitionColorRangeManager m_colorRangeManager;
    private System.Drawing.Color[] m_defaultColors;
		private DomainFieldType m_fieldType;
		private string m_fieldName = string.Empty;
		private string m_fieldDescriptor1;
		private string m_fieldDescriptor2;
		private int m_contourId;
		private int m_tinId;
		private bool m_smoothContours;
    private double m_lineWeight;
    private double m_labelHeightMultiplier;
    private bool m_createdContourLegend;

    #endregion

    #region Enums

    public enum ContourColorType
    {
      ColorByRange = 0,
      ColorByIndex,
    }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public ContourDefinition(GetIDomainDataSetDelegate domainDataSetDelegate) : this(domainDataSetDelegate, ContourSelectionSetSpecialValues.AllElements)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="defaultSelection">selection on which this contour will work</param>
		public ContourDefinition(GetIDomainDataSetDelegate domainDataSetDelegate, ContourSelectionSetSpecialValues defaultSelection)
      : this(domainDataSetDelegate, string.Empty, null, (int) defaultSelection, 
          0, 0, 0, 0, new DrawingColor(0, 0, 255, 255), new DrawingColor(255, 0, 0, 255),
          true, 0, ContourDefinition.ContourColorType.ColorByIndex, 1, 1)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ContourDefinition(
      GetIDomainDataSetDelegate domainDataSetDelegate,
			string label,
      IDomainField field,
      int selectionSet,
      double minimum, 
      double maximum, 
      double increment, 
      double indexIncrement,
      DrawingColor color, 
      DrawingColor indexColor,
      bool visible, 
      int fieldIndex,
      ContourDefinition.ContourColorType contourColorType,
      double lineWeight,
      double labelHeightMultiplier)
    {
      m_domainDataSetDelegate = domainDataSetDelegate;
			m_label = label;
      m_contourField = field;
      m_contourSelectionSet = selectionSet;
      m_minimum = minimum;
      m_maximum = maximum;
      m_increment = increment;
      m_indexIncrement = indexIncrement;
      m_color = color;
      m_indexColor = indexColor;
      m_visible = visible;
      m_contourFieldIndex = fieldIndex;
      m_colorType = contourColorType;
      // Every constructor call, including the one inside CreateCopy, takes fresh ids from the
      // shared static counters; a copy only matches its source because CreateCopy overwrites both
      // ids afterwards.
      m_contourId = GetNextContourID();
      m_tinId = GetNextTinID();
			m_smoothContours = false;
      m_lineWeight = lineWeight;
      m_labelHeightMultiplier = labelHeightMultiplier;
      m_createdContourLegend = false;

      // The default palette always has five entries, so InitializeColorMap always builds exactly
      // five color ranges.
      this.InitializeDefaultColors();
    }

    #endregion

    #region Properties

		/// <summary>
		/// Gets the label of the contour.
		/// </summary>
		/// <value>The label of the contour.</value>
		public string Label 
		{
			get 
			{ 
				return m_label;
			}
			set 
			{ 
				m_label = value;
			}
		}

    /// <summary>
    /// Gets the field on which contouring is based.
    /// </summary>
    public IDomainField ContourField
    {
      get
      {
        return m_contourField;
      }
      set
      {
        m_contourField = value;
      }
    }

    /// <summary>
    /// Gets or sets the selection set that identifies the elements which are to be considered when contouring.
    /// </summary>
    public int ContourSelectionSet
    {
      get
      {
        return m_contourSelectionSet;
      }
      set
      {
        m_contourSelectionSet = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimum value for the contour range.
    /// </summary>
    public double Minimum
    {
      get
      {
        return m_minimum;
      }
      set
      {
        m_minimum = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum value for the contour range.
    /// </summary>
    public double Maximum
    {
      get
      {
        return m_maximum;
      }
      set
      {
        m_maximum = value;
      }
    }

    /// <summary>
    /// Gets or sets the value by which to increment the lines within the cotour range.
    /// </summary>
    public double Increment
    {
      get
      {
        return m_increment;
      }
      set
      {
        m_increment = value;
      }
    }

    /// <summary>
    /// Gets or sets the value by which to increment the major lines within the contour range.
    /// </summary>
    public double IndexIncrement
    {
      get
      {
        return m_indexIncrement;
      }
      set
      {
        m_indexIncrement = value;
      }
    }

		/// <summary>
		/// Gets whether or not contours should be smoothed.
		/// </summary>
		public bool SmoothContours
		{
			get
			{
				return m_smoothContours;
			}
			set
			{
				m_smoothContours = value;
			}
		}

    /// <summary>
    /// The contour line weight.
    /// </summary>
    public double LineWeight
    {
      get
      {
        return m_lineWeight;
      }
      set
      {
        m_lineWeight = value;
      }
    }

    /// <summary>
    /// The value to multiple by the base contour label text height to determine this contour's label text height.
    /// </summary>
    public double LabelHeightMultiplier
    {
      get
      {
        return m_labelHeightMultiplier;
      }
      set
      {
        m_labelHeightMultiplier = value;
      }
    }

    /// <summary>
    /// Gets or sets the color for lines that are not part of the index.
    /// </summary>
    public DrawingColor Color
    {
      get
      {
        return m_color;
      }
      set
      {
        m_color = value;
      }
    }

    /// <summary>
    /// Gets or sets the color for lines that are part of the index.
    /// </summary>
    public DrawingColor IndexColor
    {
      get
      {
        return m_indexColor;
      }
      set
      {
        m_indexColor = value;
      }
    }

    /// <summary>
    /// Gets or sets whether or not the lines within the contour range are visible.
    /// </summary>
    public bool Visible
    {
      get
      {
        return m_visible;
      }
      set
      {
        m_visible = value;
      }
    }

    /// <summary>
    /// Gets or sets the zero-based index of the field on which contouring is based.
    /// </summary>
    public int ContourFieldIndex
    {
      get
      {
        return m_contourFieldIndex;
      }
      set
      {
        m_contourFieldIndex = value;
      }
    }

    /// <summary>
    /// Gets or sets a type which specified whether to color contours by range or by index.
    /// </summary>
    public ContourDefinition.ContourColorType ColorType
    {
      get
      {
        return m_colorType;
      }
      set
      {
        m_colorType = value;
      }
    }

    /// <summary>
    /// Gets the color range manager.
    /// </summary>
    public ContourDefinitionColorRangeManager ColorRangeManager
    {
      get
      {
        if (m_colorRangeManager == null)
        {
          // Created lazily, so the color map starts empty; CopyFrom sets this field to null so the
          // next access begins a new, empty list.
          m_colorRangeManager = new ContourDefinitionColorRangeManager();
        }
        return m_colorRangeManager;
      }
    }

    /// <summary>
    /// Gets the contour's default colors
    /// </summary>
    public System.Drawing.Color[] DefaultColors
    {
      get
      {
        return m_defaultColors;
      }
    }

    public string Name
    {
      get
      {
        // A fixed name shared by every instance, so it cannot tell two contour definitions apart.
        return "ContourDefinition";
      }
    }

		/// <summary>
		/// Gets or sets Id number of contour returned in reports.
		/// </summary>
		public int ContourID
		{
			get
			{
				return m_contourId;
			}
			set
			{
				m_contourId = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the id number of the tin model returned in the report.
		/// </summary>
		public int TinID
		{
			get
			{
				return m_tinId;
			}
			set
			{
				m_tinId = value;
			}
		}

    /// <summary>
    /// Gets or sets whether or not HAMap is able to create a legend for the contour.
    /// </summary>
    public bool CreatedContourLegend
    {
      get { return m_createdContourLegend; }
      set { m_createdContourLegend = value; }
    }

    /// <summary>
    /// Gets the contour field name
    /// </summary>
    public string FieldName
    {
      get
      {
        return m_fieldName;
      }
    }

		#endregion

    #region Public Methods

    /// <summary>
    /// Copies the settings, the ids and each color range's value and color into new range objects,
    /// so editing the copy's color map leaves this one untouched.
    /// </summary>
    public ContourDefinition CreateCopy()
    {
      ContourDefinition copy = new ContourDefinition(this.DomainDataSetDelegate, m_label, m_contourField,
        m_contourSelectionSet, m_minimum, m_maximum, m_increment, m_indexIncrement, m_color, m_indexColor,
        m_visible, m_contourFieldIndex, m_colorType, m_lineWeight, m_labelHeightMultiplier);
      copy.ContourID = m_contourId;
      copy.TinID = m_tinId;
			copy.SmoothContours = m_smoothContours;
      copy.CreatedContourLegend = m_createdContourLegend;

      // Each Add appends one range, so index i of the copy lines up with index i of the source.
      IList elements = this.ColorRangeManager.Elements();
      for (int i = 0; i < elements.Count; i++)
      {
        ContourDefinitionColorRange range = (ContourDefinitionColorRange) elements[i];
        copy.ColorRangeManager.Add();
        ((ContourDefinitionColorRange) copy.ColorRangeManager.Elements()[i]).Value = range.Value;
        ((ContourDefinitionColorRange) copy.ColorRangeManager.Elements()[i]).Color = range.Color;
      }

      return copy;
    }

    /// <summary>
    /// Copies the specified object's attributes to this instance
    /// </summary>
    public void CopyFrom(ContourDefinition contourDefinition)
    {
			m_label = contourDefinition.Label;
      m_contourField = contourDefinition.ContourField;
      m_contourSelectionSet = contourDefinition.ContourSelectionSet;
      m_minimum = contourDefinition.Minimum;
      m_maximum = contourDefinition.Maximum;
      m_increment = contourDefinition.Increment;
      m_indexIncrement = contourDefinition.IndexIncrement;
      m_color = contourDefinition.Color;
      m_indexColor = contourDefinition.IndexColor;
      m_visible = contourDefinition.Visible;
      m_contourFieldIndex = contourDefinition.ContourFieldIndex;
      m_colorType = contourDefinition.ColorType;
      m_contourId = contourDefinition.ContourID;
      m_tinId = contourDefinition.TinID;
			m_smoothContours = contourDefinition.SmoothContours;
      m_lineWeight = contourDefinition.LineWeight;
      m_labelHeightMultiplier = contourDefinition.LabelHeightMultiplier;
      m_createdContourLegend = contourDefinition.CreatedContourLegend;
      // Dropping the old manager before the loop keeps ranges from the previous map from mixing
      // with the copied ones.
      m_colorRangeManager = null;

      IList elements = contourDefinition.ColorRangeManager.Elements();
      for (int i = 0; i < elements.Count; i++)
      {
        ContourDefinitionColorRange range = (ContourDefinitionColorRange) elements[i];
        this.ColorRangeManager.Add();
        ((ContourDefinitionColorRange) this.ColorRangeManager.Elements()[i]).Value = range.Value;
        ((ContourDefinitionColorRange) this.ColorRangeManager.Elements()[i]).Color = range.Color;
      }
    }

    /// <summary>
    /// Invert the colors of this color map.
    /// </summary>
    public void InvertColors()
    {
      IList elements = this.ColorRangeManager.Elements();
      int[] colors = new int[elements.Count];
      for (int i = 0; i < elements.Count; i++)
      {
        colors[i] = ((ContourDefinitionColorRange) elements[i]).Color;
      }

      // Only the colors are reversed; each range keeps its value, so the color sequence runs the
      // other way over the same breakpoints.
      Array.Reverse(colors);
      for (int i = 0; i < elements.Count; i++)
      {
        ((ContourDefinitionColorRange) elements[i]).Color = colors[i];
      }
    }

    /// <summary>
    /// Rebuilds the color map from the default palette, with values spaced evenly from Minimum to
    /// Maximum. For example Minimum 0 and Maximum 100 give an interval of 20 and values 0, 20, 40,
    /// 60 and 100.
    /// </summary>
    public void InitializeColorMap()
    {
      int colorRangeCount = this.ColorRangeManager.Count;
      // Deleting from the end keeps the remaining indices valid while the list shrinks.
      for (int i = colorRangeCount - 1; i >= 0; i--)
      {
        this.ColorRangeManager.Delete(i);
      }
      double interval = (this.Maximum - this.Minimum)/this.DefaultColors.Length;
      for (int i = 0; i < this.DefaultColors.Length; i++)
      {
        ColorRangeManager.Add();
        // The last range is set to Maximum itself, not Minimum + 4 * interval, so it reaches the
        // top of the range; this leaves a wider final step.
        if (i == this.DefaultColors.Length - 1)
        {
          ((ContourDefinitionColorRange) ColorRangeManager.Elements()[i]).Value = this.Maximum;
        }
        else
        {
          ((ContourDefinitionColorRange) ColorRangeManager.Elements()[i]).Value = this.Minimum + i*interval;
        }
        ((ContourDefinitionColorRange) ColorRangeManager.Elements()[i]).Color = this.DefaultColors[i].ToArgb();
      }
    }

    /// <summary>
    /// Keeps the first and last colors and blends each channel in a straight line for the ranges
    /// between them; alpha is not carried over, so the middle colors come out opaque.
    /// </summary>
    public void RampColorMap()
    {
      int colorRangeCount = this.ColorRangeManager.Count;
      // With fewer than three ranges there is nothing between the ends to fill.
      if (colorRangeCount < 3)
      {
        return;
      }
      System.Drawing.Color firstColor = System.Drawing.Color.FromArgb(((ContourDefinitionColorRange) this.ColorRangeManager.Elements()[0]).Color);
      System.Drawing.Color lastColor = System.Drawing.Color.FromArgb(((ContourDefinitionColorRange) this.ColorRangeManager.Elements()[colorRangeCount - 1]).Color);
      // Integer division truncates toward zero. For example red 0 to 255 over 5 ranges gives a
      // step of 63, so the middle reds are 63, 126 and 189 and the last step to 255 is larger.
      int redDifference = (lastColor.R - firstColor.R)/(colorRangeCount - 1);
      int greenDifference = (lastColor.G - firstColor.G)/(colorRangeCount - 1);
      int blueDifference = (lastColor.B - firstColor.B)/(colorRangeCount - 1);
      for (int i = 1; i < colorRangeCount - 1; i++)
      {
        ((ContourDefinitionColorRange) this.ColorRangeManager.Elements()[i]).Color = System.Drawing.Color.FromArgb(
          firstColor.R + i*redDifference, 
          firstColor.G + i*greenDifference, 
          firstColor.B + i*blueDifference).ToArgb();
      }
    }

    public void SortColorMap()
    {
      IList elements = this.ColorRangeManager.Elements();
      // The clone keeps the original range objects alive after the manager's entries are deleted
      // below.
      elements = (IList) ((System.Collections.ArrayList) elements).Clone();
      int colorRangeCount = elements.Count;
      for (int i = colorRangeCount - 1; i >= 0; i--)
      {
        this.ColorRangeManager.Delete(i);
      }

      System.Collections.ArrayList colorRangeList = (System.Collections.ArrayList) elements;
      // Sorts by Value through ContourDefinitionColorRange.CompareTo; ArrayList.Sort is not
      // stable, so the order of ranges with equal values may change.
      colorRangeList.Sort();

      for (int i = 0; i < elements.Count; i++)
      {
        this.ColorRangeManager.Add();
        ((ContourDefinitionColorRange) ColorRangeManager.Elements()[i]).Value = ((ContourDefinitionColorRange) elements[i]).Value;
        ((ContourDefinitionColorRange) ColorRangeManager.Elements()[i]).Color = ((ContourDefinitionColorRange) elements[i]).Color;
      }
    }
 
    public virtual void Write( IStorageWriteStream astream )
		{
			IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream) astream;

			xmlStream.WriteAttribute( "Label", m_label );
			xmlStream.WriteAttribute( "SelectionSetID", m_contourSelectionSet );
			xmlStream.WriteAttribute( "Minimum", m_minimum );
			xmlStream.WriteAttribute( "Maximum", m_maximum );
			xmlStream.WriteAttribute( "Increment", m_increment );
			xmlStream.WriteAttribute( "IndexIncrement", m_indexIncrement );
      xmlStream.WriteAttribute("Color", m_color);
      xmlStream.WriteAttribute("IndexColor", m_indexColor);
			xmlStream.WriteAttribute( "Visible", m_visible );
			xmlStream.WriteAttribute( "ColorType", (int) m_colorType );
			xmlStream.WriteAttribute( "ContourID", m_contourId );
			xmlStream.WriteAttribute( "TinID", m_tinId );
			xmlStream.WriteAttribute( "SmoothContours", m_smoothContours);
      xmlStream.WriteAttribute( "LineWeight", m_lineWeight );
      xmlStream.WriteAttribute( "LabelHeightMultiplier", m_labelHeightMultiplier );
      xmlStream.WriteAttribute( "CreatedContourLegend", m_createdContourLegend );

      // Always make sure the field is up-to-date
      if (m_contourField == null)
      {
        InitializeContourField();
      }

      DomainFieldType fieldType = DomainFieldType.DomainElementField;
      string fieldName = string.Empty;
      string fieldDescriptor1 = string.Empty;
      string fieldDescriptor2 = string.Empty;
      if (m_contourField != null)
      {
        FieldLibrary.GetPersistantDataForField(m_contourField, out fieldType, out fieldName, out fieldDescriptor1, out fieldDescriptor2);
      }
      else
      {
        fieldType = m_fieldType;
        fieldName = m_fieldName;
        fieldDescriptor1 = m_fieldDescriptor1;
        fieldDescriptor2 = m_fieldDescriptor2;
      }
      xmlStream.WriteAttribute("FieldType", (int) fieldType);
      xmlStream.WriteAttribute("FieldName", fieldName);
      xmlStream.WriteAttribute("FieldDescriptor1", fieldDescriptor1);
      xmlStream.WriteAttribute("FieldDescriptor2", fieldDescriptor2);

      ((IStorageAtom) (this.ColorRangeManager)).Write(astream);
		}

		public virtual void Read( IStorageReadStream astream, int aiVersion )
		{
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream) astream;

			m_label = xmlStream.ReadStringAttribute("Label", string.Empty);
			// A missing SelectionSetID loads as NoSelection, unlike new instances, which use
			// AllElements by default.
			m_contourSelectionSet = xmlStream.ReadIntAttribute( "SelectionSetID", (int) ContourSelectionSetSpecialValues.NoSelection );
			m_minimum = xmlStream.ReadDoubleAttribute( "Minimum", 0 );
			m_maximum = xmlStream.ReadDoubleAttribute( "Maximum", 0 );
			m_increment = xmlStream.ReadDoubleAttribute( "Increment", 0 );
			m_indexIncrement = xmlStream.ReadDoubleAttribute( "IndexIncrement", 0 );
      m_color = xmlStream.ReadDrawingColorAttribute("Color", new DrawingColor(0, 0, 0, 255));
      m_indexColor = xmlStream.ReadDrawingColorAttribute("IndexColor", new DrawingColor(0, 0, 0, 255));
			m_visible = xmlStream.ReadBooleanAttribute( "Visible", true );
			m_colorType = (ContourDefinition.ContourColorType) xmlStream.ReadIntAttribute( "ColorType", (int) ContourDefinition.ContourColorType.ColorByIndex );
			m_contourId = xmlStream.ReadIntAttribute( "ContourID", -1 );
			m_tinId = xmlStream.ReadIntAttribute( "TinID", -1 );
			m_smoothContours = xmlStream.ReadBooleanAttribute("SmoothContours", false);
      m_lineWeight = xmlStream.ReadDoubleAttribute( "LineWeight", 1 );
      m_labelHeightMultiplier = xmlStream.ReadDoubleAttribute( "LabelHeightMultiplier", 1 );
      m_createdContourLegend = xmlStream.ReadBooleanAttribute( "CreatedContourLegend", false );
			if (m_contourId == -1)	// not going to happen from DB, but will from saved project. Once saved, keep it the same.
			{
				m_contourId = GetNextContourID();
			}
			else if (m_contourId >= m_nextContourId)
			{
				m_nextContourId = m_contourId + 1;
			}
			if (m_tinId == -1)	// not going to happen from DB, but will from saved project. Once saved, keep it the same.
			{
				m_tinId = GetNextTinID();
			}
			else if (m_tinId >= m_nextTinId)
			{
				m_nextTinId = m_tinId + 1;
			}

      // The actual field will be initialized after all of the domain datasets have been read.
      // We don't want to lose track of the field name in case all of the fields have not been read in yet.
      m_fieldType = (DomainFieldType) xmlStream.ReadIntAttribute("FieldType", (int) DomainFieldType.DomainElementField);
      m_fieldName = xmlStream.ReadStringAttribute("FieldName", string.Empty);
      m_fieldDescriptor1 = xmlStream.ReadStringAttribute("FieldDescriptor1", string.Empty);
      m_fieldDescriptor2 = xmlStream.ReadStringAttribute("FieldDescriptor2", string.Empty);
      // Cleared on purpose; the field is resolved later through InitializeContourField once the
      // data sets it needs have been read.
      m_contourField = null;
      
      ((IStorageAtom) (this.ColorRangeManager)).Read(astream, aiVersion);
		}

    public void InitializeContourField()
    {
      // An empty stored name, or no data set from the delegate, leaves the field unset and does
      // not attempt a lookup.
      if (m_fieldName.Length <= 0 || this.DomainDataSetDelegate() == null)
      {
        m_contourField = null;
        return;
      }

      try
      {
        m_contourField = (IDomainField) 
          FieldLibrary.GetFieldFromPersistantData(this.DomainDataSetDelegate(), m_fieldType,
          m_fieldName, m_fieldDescriptor1, m_fieldDescriptor2);
      }
      catch
      {
        m_contourField = null;
      }
    }

    /// <summary>
    /// Only records the new name and source; m_contourField is not re-resolved here, so a later
    /// call to InitializeContourField() picks them up.
    /// </summary>
    public void InitializeContourField(IUpdatedFieldInformation fieldInfo)
    {
      m_fieldName = fieldInfo.NewFieldName;  
      // Result fields keep their source in descriptor 2 and other fields keep it in descriptor 1.
      if (fieldInfo.IsResultField)
      {
        m_fieldDescriptor2 = fieldInfo.NewSource;
      }
      else
      {
        m_fieldDescriptor1 = fieldInfo.NewSource;
      }
    }

    #endregion

    #region Private Properties

    private GetIDomainDataSetDelegate DomainDataSetDelegate
    {
      get
      {
        return m_domainDataSetDelegate;
      }
    }

    #endregion

    #region Private Methods

    private void InitializeDefaultColors()
    {
      m_defaultColors = new System.Drawing.Color[5];
      m_defaultColors[0] = System.Drawing.Color.Lime;
      m_defaultColors[1] = System.Drawing.Color.Cyan;
      m_defaultColors[2] = System.Drawing.Color.Blue;
      m_defaultColors[3] = System.Drawing.Color.Magenta;
      m_defaultColors[4] = System.Drawing.Color.Red;
    }

		/// <summary>
		/// Gets the next available contour id.
		/// </summary>
		private int GetNextContourID()
		{
			int id = m_nextContourId;
				m_nextContourId++;
			return id;
		}

		/// <summary>
		/// Gets the next available tin id.
		/// </summary>
		private int GetNextTinID()
		{
			int id = m_nextTinId;
				m_nextTinId++;
			return id;
		}

		// Make sure that these can be backed out of after a save
		private static int m_nextContourId = 1000;
		private static int m_nextTinId = 1000;
    #endregion

  }
}
