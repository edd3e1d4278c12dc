/*
 * Holds layer definitions in memory as a list of LayerDefinitionData and describes their editable
 * attributes. Add creates each item with an Id one above the highest present, either with default
 * values or from eight ordered arguments, and Delete removes an item by index. SupportedFields
 * builds nine attribute models that bind each field name to a LayerDefinitionData property, along
 * with the units, validators and defaults the editor uses. Commit writes nothing and only returns
 * the count.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Adapting
{
	/// <summary>
	/// Keeps the layer properties.
	/// </summary>
	public class LayerDefinitionModelManager : IObjectListManager, IDisconnectedElementManager
	{
		/// <summary>
		/// Contains what Add puts in, plus anything callers insert through Elements(); NextId casts
		/// every entry to LayerDefinitionData.
		/// </summary>
		private ArrayList m_list;

		#region Constructor

		public LayerDefinitionModelManager()
		{
			m_list = new ArrayList();
		}

		#endregion

		#region IListManager Members

		/// <summary>
		/// List of LayerDefinitionData objects
		/// </summary>
		public  IList Elements()
		{
			// Returns the live list, not a copy; the editor model reads and changes rows through
			// it by index.
			return m_list;
		}

		public int Commit()
		{
			// Edits go straight onto the list items, so there is nothing to save; the return value
			// is just the number of layers.
			return Count;
		}

		public Type ElementType
		{
			get {return typeof(LayerDefinitionData);}
		}

		#endregion

		#region IObjectListManager Members
		
		#region Collection Management

		public object Add(object[] aarrayArgs)
		{
			LayerDefinitionData item = null;
			// With no arguments the item keeps its default values; only the Id is assigned here.
			if (aarrayArgs.Length == 0)
			{
				item = new LayerDefinitionData(NextId());
				m_list.Add(item);
			}
			else if (aarrayArgs.Length == 8)
			{
				// Exactly eight arguments are read in the order label, symbol, visibility, style,
				// world width, world height, pixel width and pixel height. Each is unboxed to that
				// exact type, so a boxed int passed for a width throws InvalidCastException.
				item = new LayerDefinitionData
					(NextId(), 
					 (string)			 aarrayArgs[0],
					 (DrawingSymbol)	 aarrayArgs[1],
					 (bool)				 aarrayArgs[2],
					 (SymbolStyle)		 aarrayArgs[3],
					 (double)			 aarrayArgs[4], 
					 (double)			 aarrayArgs[5],
					 (int)			 	 aarrayArgs[6],
					 (int)			 	 aarrayArgs[7]);
				m_list.Add(item);
			}
			// Any other argument count adds nothing and returns null.
			return item;
		}

		public int Count
		{
			get {return m_list.Count;}
		}

		#region IObjectListManager Members

		public void Delete(int index)
		{
			// An index past the end throws from ArrayList.RemoveAt; removing the item with the
			// highest Id lets NextId hand that Id out again.
			m_list.RemoveAt(index);
		}

		#endregion

		#endregion

		#region Presentation

		#region IObjectListManager Members

		/// <summary>
		/// This is used by DisconnectedObjectEditorModelBase.SupportedAttributeMap().
		/// </summary>
		public FieldCollection SupportedFields()
		{
			// Nine fields in a fixed order, starting with Id; each name is "LayerDefinitionData."
			// plus the property it binds to.
			FieldCollection fields = new FieldCollection();
			fields.Add(NewIdAttributeModel());
			fields.Add(NewLabelAttributeModel());
			fields.Add(NewSymbolAttributeModel());
			fields.Add(NewIsVisibleAttributeModel());
			fields.Add(NewSymbolStyleAttributeModel());
			fields.Add(NewSymbolWidthAttributeModel());
			fields.Add(NewSymbolHeightAttributeModel());
			fields.Add(NewSymbolPixelWidthAttributeModel());
			fields.Add(NewSymbolPixelHeightAttributeModel());
			return fields;
		}
		#endregion
		#endregion

		#endregion

		#region IListManager Members
		/// <summary>
		/// Adds a default layer and returns its index, which is Count - 1 because Add appends at
		/// the end.
		/// </summary>
		int IListManager.Add()
		{
			Add(new object[0]);
			return Count - 1;
		}

		#endregion

		#region Private Methods
		
		private int NextId()
		{
			// Starting at -1 gives an empty list the Id 0; with Ids 0 and 3 the next Id is 4, and
			// after deleting Id 3 it would be 1.
			int id = -1;
			foreach (LayerDefinitionData ldd in m_list)
				id = Math.Max(id, ldd.Id);

			return id + 1;
		}

		private IField NewIdAttributeModel()
		{
			// The Id field uses the short definition form, with no unit, validator, label text or
			// default.
			return new ObjectListAttributeModel
			(new DisconnectedAttributeDefinition
				("LayerDefinitionData.Id", typeof(int), "id"), 
				this, "Id");
		}

		private IField NewLabelAttributeModel()
		{
			return new ObjectListAttributeModel
			(new DisconnectedAttributeDefinition
				("LayerDefinitionData.Label", 
				typeof(string), "string",
				Unit.None, 
				ChoiceValidaterFactory.Current.None(), 
				"label", 
				TextManager.Current["hdca.LayerDefinitionModelManagerLabel", new string[0]], 
				null,
				string.Empty), 
				this, "Label");
		}

		private IField NewSymbolAttributeModel()
		{
			// Symbols are validated against the DrawingSymbol enum, and the attribute's default is
			// DrawingSymbol.DEFAULT.
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.Symbol", 
				typeof(DrawingSymbol), "symbol",
				Unit.None, 
				ChoiceValidaterFactory.Current.FromEnum(typeof(DrawingSymbol)), 
				"symbol", 
				TextManager.Current["hdca.LayerDefinitionModelManagerSymbol", new string[0]],
				null,
				DrawingSymbol.DEFAULT), 
				this, "Symbol");
		}
			
		private IField NewIsVisibleAttributeModel()
		{
			// The visibility attribute's default value is true.
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.IsVisible", 
				typeof(bool), "bool",
				Unit.None, 
				ChoiceValidaterFactory.Current.None(), 
				"isVisible", 
				TextManager.Current["hdca.LayerDefinitionModelManagerVisibility", new string[0]], 
				null,
				true), 
				this, "IsVisible");
		}

		private IField NewSymbolStyleAttributeModel()
		{
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.SymbolStyle", 
				typeof(Syrofen.Support.Support.SymbolStyle), "symbolStyle",
				Unit.None, 
				ChoiceValidaterFactory.Current.FromEnum(typeof(Syrofen.Support.Support.SymbolStyle)), 
				"symbolStyle", 
				TextManager.Current["hdca.LayerDefinitionModelManagerSymbol", new string[0]],
				null,
				Syrofen.Support.Support.SymbolStyle.DEFAULT), 
				this, "SymbolStyle");
		}

		private IField NewSymbolWidthAttributeModel()
		{
			// World symbol sizes are doubles in feet that must pass the "positive" validator, with
			// a default of 3.0.
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.SymbolWidth", 
				typeof(double), "length",
				Unit.Feet,
				ChoiceValidaterFactory.Current.FromString("positive"),
				"symbolWidth",
				TextManager.Current["hdca.LayerDefinitionModelManagerWorldSymbolSize", new string[0]],
				null,
				3.0), 
				this, "SymbolWidth");
		}

		private IField NewSymbolHeightAttributeModel()
		{
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.SymbolHeight", 
				typeof(double), "length",
				Unit.Feet, 
				ChoiceValidaterFactory.Current.FromString("positive"),
				"symbolHeight",
				TextManager.Current["hdca.LayerDefinitionModelManagerWorldSymbolSize", new string[0]],
				null,
				3.0), 
				this, "SymbolHeight");
		}

		private IField NewSymbolPixelWidthAttributeModel()
		{
			// Pixel sizes are ints with no unit, also validated as positive, with a default of 10.
			return new ObjectListAttributeModel
				 (new DisconnectedAttributeDefinition
				 ("LayerDefinitionData.SymbolPixelWidth", 
				 typeof(int), "int",
				 Unit.None, 
				 ChoiceValidaterFactory.Current.FromString("positive"),
				 "symbolPixelWidth",
				 TextManager.Current["hdca.LayerDefinitionModelManagerDeviceSymbolSize", new string[0]],
				 null,
				 10), 
				 this, "SymbolPixelWidth");
		}

		private IField NewSymbolPixelHeightAttributeModel()
		{
			return new ObjectListAttributeModel
				(new DisconnectedAttributeDefinition
				("LayerDefinitionData.SymbolPixelHeight", 
				typeof(int), "int",
				Unit.None, 
				ChoiceValidaterFactory.Current.FromString("positive"),
				"symbolPixelHeight",
				TextManager.Current["hdca.LayerDefinitionModelManagerDeviceSymbolSize", new string[0]],
				null,
				10), 
				this, "SymbolPixelHeight");
		}

		#endregion
	}
}
