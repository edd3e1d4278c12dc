/*
 * Holds an in-memory list of HistoricalOverrideElementInfo objects and exposes two named fields,
 * ScadaElementID and ScadaElementLabel, that describe them. The constructor builds the field set
 * once. Callers fill the list through AddOverrideElements, read rows with ElementAt and look
 * fields up by name with Field. The storage members report fixed values and read or write nothing,
 * so the list's contents are not written through IStorageWriteStream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Manager.Import
{
	public class HistoricalOverridesElementManager : ObjectListManagerBase, IStorageElement, IStorageAtom, INamable, ISelectableManager
	{
		/// <summary>
		/// Built once by InitializeFields and returned by SupportedFields. FieldMap indexes the
		/// same field objects by name.
		/// </summary>
		private FieldCollection m_fieldcollection;
		private IDictionary<string, IField> m_fieldMap;
		private int m_nextID;

		// stub for generating elematents with different ids
		private Random m_rnd = new Random(1000);


		/// <summary>
		/// Initializes a new instance of the <see cref="HistoricalOverridesElementManager"/> class.
		/// </summary>
		public HistoricalOverridesElementManager()
		{
			InitializeFields();
		}


		/// <summary>
		/// Replaces rather than appends: the list is cleared first, so an empty input leaves the
		/// manager empty.
		/// </summary>
		public void AddOverrideElements(List<HistoricalOverrideElementInfo> overrideElements)
		{
			Elements().Clear();

			foreach (HistoricalOverrideElementInfo overrideElement in overrideElements)
			{
				Elements().Add(overrideElement);
			}
		}


		/// <summary>
		/// Get an overrideElement from the list
		/// </summary>
		/// <param name="position">index of the element</param>
		/// <returns>an override element object</returns>
		public HistoricalOverrideElementInfo ElementAt(int position)
		{
			// A negative position such as -1 returns null instead of reaching the list indexer.
			if (position >= 0)
			{
				return (HistoricalOverrideElementInfo)Elements()[position];
			}
			return null;
		}


		/// <summary>
		/// An unknown name yields null instead of the KeyNotFoundException that the dictionary
		/// indexer would throw.
		/// </summary>
		public IField Field(string name)
		{
			if (FieldMap.ContainsKey(name))
			{
				return FieldMap[name];
			}
			return null;
		}


		public void Clear()
		{
			this.Elements().Clear();
		}


		public override FieldCollection SupportedFields()
		{
			return FieldCollection;
		}



		#region IObjectListManager Members

		public override Type ElementType
		{
			get
			{
				return typeof(HistoricalOverrideElementInfo);
			}
		}

		#endregion


		#region IStorageElement Members

		/// <summary>
		/// A constant id: every instance reports 999.
		/// </summary>
		public int Id
		{
			get
			{
				return 999;
			}
		}


		public bool LazyRead
		{
			get
			{
				return true;
			}
		}


		public string Name
		{
			get
			{
				return "HistoricalOverridesElementManager";
			}
		}

		public int Version
		{
			get
			{
				return 1;
			}
		}


		public void PostRead()
		{
		}


		/// <summary>
		/// Read, Write, PostRead and Validate have empty bodies, so the stream is neither consumed
		/// nor written.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
		}


		public void Write(IStorageWriteStream astream)
		{
		}


		public void Validate(FilterContextCollection filterContext)
		{
		}

		#endregion


		#region ISelectableManager Members

		public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			return null;
		}


		public IFieldCollectionDataReader GetDataReader(string name,
												  FieldTypeCollection fieldTypeCollection, IDictionary dictionary)
		{
			return null;
		}

		#endregion


		protected override object NewElement(object[] aarrayArgs)
		{
			return null;
		}


		protected override void SetDefaultValues(int aiPosition)
		{
		}


		private void InitializeFields()
		{
			// The null check makes repeated calls no-ops, so fields are never added to the
			// collection or map twice.
			if (null == m_fieldcollection)
			{
				m_fieldcollection = new FieldCollection();
				m_fieldMap = new Dictionary<string, IField>();

				IAttributeDefinition def = new DisconnectedAttributeDefinition("ScadaElementID", typeof(int),
						 string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScadaElementID", string.Empty, string.Empty,
						 0);
				// Each field is added to both the collection and the map under field.Name. A
				// second field with the same name would make Dictionary.Add throw.
				IField field = new ObjectListAttributeModel(def, this, "ElementTypeID");
				FieldCollection.Add(field);
				FieldMap.Add(field.Name, field);

				def = new DisconnectedAttributeDefinition("ScadaElementLabel", typeof(string),
						 string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ScadaElementLabel", string.Empty, string.Empty,
						 "");
				field = new ObjectListAttributeModel(def, this, "ScadaElementLabel");
				FieldCollection.Add(field);
				FieldMap.Add(field.Name, field);
			}
		}


		private int GetNextID()
		{
			return m_nextID++;
		}


		private FieldCollection FieldCollection
		{
			get { return m_fieldcollection; }
			set { m_fieldcollection = value; }
		}


		private IDictionary<string, IField> FieldMap
		{
			get { return m_fieldMap; }
		}
	}
}
