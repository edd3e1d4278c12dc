/*
 * Keeps the ordered list of color ranges for one contour definition on top of
 * ObjectListManagerBase, with NewElement building each range from either no arguments or a value
 * and color pair. Write stores the range count as an attribute and then one child element per
 * range. Read takes the count back, steps onto each child node, and adds and fills one range for
 * each node. SupportedFields builds a two-column description, Value and Color, on its first call
 * and reuses it after that.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;

using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Support
{
  /// <summary>
  /// Summary description for ContourDefinitionColorRangeManager.
  /// </summary>
  public class ContourDefinitionColorRangeManager : ObjectListManagerBase, IStorageAtom, INamable
  {
    #region Fields
    /// <summary>
    /// Null until the first SupportedFields call builds it.
    /// </summary>
    private FieldCollection m_fields;
    /// <summary>
    /// Set only while the field collection is being built, so ValueAttributeDefinition returns null
    /// until SupportedFields has run.
    /// </summary>
    private UnitChangingDisconnectedAttributeDefinition m_valueAttributeDefinition;
    #endregion

    #region Public Constructors
    /// <summary>
    /// Default public constructor.
    /// </summary>
    public ContourDefinitionColorRangeManager() : base()
    {
    }

    #endregion

    #region Properties
    /// <summary>
    /// Defines the type of element managed by this object list.
    /// </summary>
    override public Type ElementType
    {
      get
      {
        return typeof(ContourDefinitionColorRange);
      }
    }
    
    /// <summary>
    /// Gets the value field's attribute definition
    /// </summary>
    public UnitChangingDisconnectedAttributeDefinition ValueAttributeDefinition
    {
      get
      {
        return m_valueAttributeDefinition;
      }
    }

    #endregion

    #region INamable implementation

    public string Name
    {
      get
      {
        return "ContourDefinitionColorRangeManager";
      }
    }

    #endregion
    
    #region Public Methods

    override public FieldCollection SupportedFields()
    {
      if (null == m_fields)
      {
        InitializeFieldCollection();
      }
      return this.Fields;
    }
    #endregion

    #region IStorageAtom implementation

    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream) astream;

			IList elements = this.Elements();
			// The count is written before the child elements so that Read knows how many nodes to
			// take.
			xmlWriteStream.WriteAttribute("ColorRangeCount", this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				// Each range gets its own element, named by its INamable.Name, which holds that
				// range's attributes.
				xmlWriteStream.WriteStartElement(((INamable) elements[i]).Name);
				((IStorageAtom) elements[i]).Write(astream);
				xmlWriteStream.WriteEndElement();
			}
		}

    public void Read(IStorageReadStream astream, int aiVersion)
    {
      IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream) astream;

      // A missing count reads as 0, and then no ranges are added.
      int count = xmlReadStream.ReadIntAttribute("ColorRangeCount", 0);
      for (int i = 0; i < count; i++)
      {
        // Moves onto the next child node first, so each range reads its attributes from its own
        // element.
        xmlReadStream.NextContentNode();
        // Reading back through Elements()[i] assumes the list was empty before Read, so the range
        // just added sits at index i.
        this.Add();
        ((IStorageAtom) this.Elements()[i]).Read(astream, aiVersion);
      }

      // One more NextContentNode call follows the last range, and it is made only when at least
      // one child node was read.
      if (count > 0)
      {
        xmlReadStream.NextContentNode();
      }
    }

    #endregion

    #region ObjectListManager implementation
    /// <summary>
    /// Defines abstract function that creates each new instance of a managed object.
    /// </summary>
    override protected object NewElement(object[] aarrayArgs)
    {
      // Accepts exactly zero arguments, which give value 0 and black, or two arguments; any other
      // count throws.
      if (aarrayArgs.Length != 0 && aarrayArgs.Length != 2)
      {
        throw new InvalidOperationException("Parameters must have 0 or 2 items.");
      }

      if (aarrayArgs.Length == 0)
      {
        return new ContourDefinitionColorRange();
      }
      else
      {
        // The pair must be a boxed double and then a boxed int. Unboxing to a different type, such
        // as an int value passed first, throws InvalidCastException.
        return new ContourDefinitionColorRange((double) aarrayArgs[0],(int) aarrayArgs[1] );
      }
    }

    #endregion
    
    #region Private Properties

    private FieldCollection Fields 
    { 
      get 
      {
        return m_fields; 
      }
    }

    #endregion

    #region Supported Fields

    private void InitializeFieldCollection()
    {
      // The capacity of 2 fits the two columns added next, Value and then Color.
      m_fields = new FieldCollection(2 );
      m_fields.Add(new ObjectListAttributeModel(NewValueAttributeDefinition(), this, "Value"));
      m_fields.Add(new ObjectListAttributeModel(NewColorAttributeDefinition(), this, "Color"));
    }

    private IAttributeDefinition NewValueAttributeDefinition()
    {
      // The Value column is a double measured in feet with a default of 0, and it is kept in a
      // field so that ValueAttributeDefinition can expose it.
      m_valueAttributeDefinition = new UnitChangingDisconnectedAttributeDefinition(
        "Value",
        typeof(double), 
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HAMap_2Decimals),
        Unit.Feet, 
        ChoiceValidaterFactory.Current.None(), 
        "ColorRangeValue", 
        string.Empty, 
        null, 
        0d);
      return m_valueAttributeDefinition;
    }

    private IAttributeDefinition NewColorAttributeDefinition()
    {
      // The Color column holds the packed ARGB int with no unit and defaults to opaque black.
      return new DisconnectedAttributeDefinition(
        "Color", 
        typeof(int),
        string.Empty,
        Unit.None,
        ChoiceValidaterFactory.Current.None(),
        "ColorRangeColor",
        String.Empty,
        null,
        System.Drawing.Color.Black.ToArgb());
    }

    #endregion

  }
}
