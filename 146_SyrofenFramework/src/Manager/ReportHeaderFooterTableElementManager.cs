/*
 * Holds rows of left, center and right header or footer text plus a single-header-column flag, and
 * stores them as flat attributes whose names all start with the name given to the constructor,
 * which keeps the attributes of managers with different names apart. For row 2 of a manager named
 * "Header" the left text is written as "Header_Row2_LeftAlign". Read rebuilds the rows only when a
 * positive count is stored, and three string fields expose the text columns to field-based
 * editors.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Manager
{
	public class ReportHeaderFooterTableElementManager : ElementListManagerBase, IObjectListManager, IDisconnectedElementManager, IListManager, IStorageElement, IStorageAtom, INamable
	{
		string m_name;
		
		#region Constructors
		
		/// <summary>
		/// Defaults to true, and Read also passes true as the fallback for this attribute.
		/// </summary>
		bool m_boolUseSingleHeaderColumn = true;

		public ReportHeaderFooterTableElementManager(string name, int capacity) : base(capacity)
		{ 
			m_name = name;
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// Adds a fresh row from NewElement and copies element's values into it; element itself is
		/// not stored, and the new row's position is returned.
		/// </summary>
		public int Add(ReportHeaderFooterTableElement element)
		{
			int position = this.Add();
			ReportHeaderFooterTableElement elementCurrent = (ReportHeaderFooterTableElement)this.ElementAt(position);
			elementCurrent.Copy(element);

			return position;
		}

		/// <summary>
		/// aarrayArgs is not used; the new, empty row is returned.
		/// </summary>
		public object Add(object[] aarrayArgs)
		{
			int position = this.Add();
			ReportHeaderFooterTableElement elementCurrent = (ReportHeaderFooterTableElement)this.ElementAt(position);

			return elementCurrent;
		}

		/// <summary>
		/// Nothing is buffered here, so committing just reports the row count.
		/// </summary>
		public int Commit()
		{
			return Count;
		}

		/// <summary>
		/// Deletes from the front until the list is empty, so every removal goes through Delete.
		/// </summary>
		public void Clear()
		{
			while (Count > 0)
			{
				Delete(0);
			}
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream xmlstream = (IStorageXmlReadStream)astream;
			// The fallback count is -1; with a count of -1 or 0 the existing rows and the flag are
			// left untouched.
			int iCount = xmlstream.ReadIntAttribute(String.Format("{0}_Count", this.m_name), -1);
			if(iCount > 0)
			{
				// Existing rows are dropped only once stored rows are known to exist, so loaded
				// rows replace the old ones rather than being appended.
				Clear();				
				UseSingleHeaderColumn = xmlstream.ReadBooleanAttribute(string.Format("{0}_UseSingleHeaderColumn", this.m_name), true);
				for (int i = 0; i < iCount; i++)
				{
					ReportHeaderFooterTableElement elementCurrent = (ReportHeaderFooterTableElement)this.ElementAt(this.Add());

					elementCurrent.LeftAlignment = xmlstream.ReadStringAttribute(String.Format("{0}_Row{1}_LeftAlign", this.m_name, i.ToString()), System.String.Empty);
					// Stored header and footer text has "Syrofen" replaced with "Bentley" on every
					// load. Write saves the text as it is now.
					elementCurrent.LeftAlignment = elementCurrent.LeftAlignment.Replace("Syrofen", "Bentley");

					elementCurrent.CenterAlignment = xmlstream.ReadStringAttribute(String.Format("{0}_Row{1}_CenterAlign", this.m_name, i.ToString()), System.String.Empty);
					elementCurrent.CenterAlignment = elementCurrent.CenterAlignment.Replace("Syrofen", "Bentley");
					
					elementCurrent.RightAlignment = xmlstream.ReadStringAttribute(String.Format("{0}_Row{1}_RightAlign", this.m_name, i.ToString()), System.String.Empty);
					elementCurrent.RightAlignment = elementCurrent.RightAlignment.Replace("Syrofen", "Bentley");
				}
			}
		}

		public void Write(IStorageWriteStream astream)
		{
			int count = Count;

			// The flag is written even with zero rows, though Read only looks at it when the count
			// is positive.
			astream.WriteAttribute(String.Format("{0}_UseSingleHeaderColumn", this.m_name), UseSingleHeaderColumn);
			astream.WriteAttribute(String.Format("{0}_Count", this.m_name), count);

			// Rows are numbered from 0 in the attribute names, matching the loop index Read uses
			// to rebuild them.
			for (int i = 0; i < count; i++)
			{
				ReportHeaderFooterTableElement elementCurrent = (ReportHeaderFooterTableElement)this.ElementAt(i);

				astream.WriteAttribute(String.Format("{0}_Row{1}_LeftAlign", this.m_name, i.ToString()), elementCurrent.LeftAlignment);
				astream.WriteAttribute(String.Format("{0}_Row{1}_CenterAlign", this.m_name, i.ToString()), elementCurrent.CenterAlignment);
				astream.WriteAttribute(String.Format("{0}_Row{1}_RightAlign", this.m_name, i.ToString()), elementCurrent.RightAlignment);
			}
		}

		#endregion

		#region Public Properties
		
		public Type ElementType
		{
			get
			{
				return typeof(ReportHeaderFooterTableElement);
			}
		}
		
		public bool UseSingleHeaderColumn
		{
			get
			{
				return m_boolUseSingleHeaderColumn;
			}
			set
			{
				m_boolUseSingleHeaderColumn = value;
			}
		}

		#endregion

		#region IStorageBase Members

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public int Id
		{
			get
			{
				return 0;
			}
		}
		
		#endregion

		#region IStorageElement Members

		public void PostRead()
		{
		}
		
		#endregion

		#region IStorageAtom Members

		public int Version
		{
			get
			{
				return 0;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Protected Abstract Methods

		protected override void InitializeNewElement(int position)
		{
		}

		protected override void InitializeSupportedFields()
		{
			// The third argument of each model names the element property it reads and writes.
			m_supportedFields = new FieldCollection(3);
			m_supportedFields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("LeftAlignment", typeof(string)), this, "LeftAlignment"));
			m_supportedFields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("CenterAlignment", typeof(string)), this, "CenterAlignment"));
			m_supportedFields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RightAlignment", typeof(string)), this, "RightAlignment"));
		}

		protected override IElementListManagerElement NewElement()
		{
			// Each new row gets the next id from GetNextID and a reference back to this manager.
			return new ReportHeaderFooterTableElement(GetNextID(), this);
		}

		#endregion

		#region IObjectListManager Members

		/// <summary>
		/// Explicit interface implementation that forwards to the base Elements method.
		/// </summary>
		IList IObjectListManager.Elements()
		{
			return this.Elements();
		}

		#endregion
	}
}
