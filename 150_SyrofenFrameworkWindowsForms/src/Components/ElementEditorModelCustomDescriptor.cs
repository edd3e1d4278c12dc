/*
 * Presents an element editor model to a PropertyGrid as a dynamic set of properties. GetProperties
 * picks field definitions from whichever grid interface the model implements. For domain models it
 * lets PropertyGridFieldsRequested handlers replace them. It then wraps each definition in an
 * ElementEditorModelPropertyDescriptor with category and description attributes, and narrows the
 * result through PropertyGridFieldFilter using the PropertyGridFilter text. Results persist in
 * private fields between calls, and a hash-code check plus the UseCache flag decide when they are
 * rebuilt. Setting QuickSearchRefresh keeps the previous definitions and the filter's full list,
 * so only the filter text is reapplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;

using Syrofen.Support.Support;
using PropertyDescriptor=System.ComponentModel.PropertyDescriptor;



namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// This class does a lot for the property grid. It sets up the
	/// type converters, editors, and sets up the properties and
	/// their respective UI Elements.
	/// </summary>
	public class ElementEditorModelCustomDescriptor : ICustomTypeDescriptor
	{
		#region Member Variables

        /// <summary>
        /// Model hash code at the last rebuild; a different hash forces GetProperties to rebuild
        /// even when UseCache is set.
        /// </summary>
        private int m_intPreviousHashCode;
		private IList m_listFieldDefinitions;
		private ArrayList m_listProperties;
        private IElementEditorModel m_elementEditorModel;
        private PropertyGridControl m_propertyGridControl;
        private bool m_boolUseCache;
        /// <summary>
        /// Filter text, copied into m_filterClass on each rebuild.
        /// </summary>
        private string m_filter = "";
        /// <summary>
        /// Holds the unfiltered descriptor list (TotalList) and produces the filtered subset from
        /// it.
        /// </summary>
        private PropertyGridFieldFilter m_filterClass = new PropertyGridFieldFilter();
        /// <summary>
        /// When true, rebuilds skip reloading field definitions and leave the filter's TotalList as
        /// it was.
        /// </summary>
        private bool m_quickSearchRefresh = false;
        private int m_filteredLength;
		#endregion

        #region Events

        public event PropertyGridFieldsRequestedHandler PropertyGridFieldsRequested;

        #endregion

		#region Constructor

		public ElementEditorModelCustomDescriptor(IElementEditorModel aelementEditorModel,
            PropertyGridControl apropertyGridControl)
		{
			m_elementEditorModel = aelementEditorModel;
            m_propertyGridControl = apropertyGridControl;
		}

		#endregion

		#region ICustomTypeDescriptor Members

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			// A new converter instance is created on every call.
			return new ElementEditorModelTypeConverter();
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // With no model there is no converter to look up, so this falls back to the default
            // properties of null.
            if (ElementEditorModel == null)
            {
                TypeConverter tc = (ElementEditorModel != null) ? TypeDescriptor.GetConverter(ElementEditorModel) : null;
                if (tc != null)
                    return null;
                else
                    return TypeDescriptor.GetProperties(ElementEditorModel, attributes);
            }

            // * Only perform the filter calucations if we are not busy and something has actually changed.

            if ((UseCache == false) || (PreviousHashCode != ElementEditorModel.GetHashCode()))
            {

                // Caching traced through: after a rebuild UseCache is true. The next call with the
                // same hash takes the cached branch and clears UseCache, so the call after that
                // rebuilds again. While the hash stays the same, cached and rebuilt results
                // alternate.
                PreviousHashCode = ElementEditorModel.GetHashCode();


                //Get FieldDefinitions based on what Interface is implimented by the ElementEditorModel

                if (m_quickSearchRefresh == false)
                {
                    //loads the initial values
                    if ((ElementEditorModel is ICustomizablePropertyGridEditorModel) && (!(ElementEditorModel is IPrototypePropertyGridEditorModel)))
                        FieldDefinitions = ((ICustomizablePropertyGridEditorModel)ElementEditorModel).CustomFilteredFieldDefinitions();
                    else if (ElementEditorModel is IPropertyGridEditorModel)
                    {
                        // A customizable model that is also a prototype model skips the branch
                        // above and lands here if it implements IPropertyGridEditorModel.
                        // Otherwise the model's plain FieldDefinitions are used.
                        IList filtFields = ((IPropertyGridEditorModel)ElementEditorModel).FilteredFieldDefinitions();
                        SortFilteredFieldDefinitionsByOrderIndex(filtFields);
                        FieldDefinitions = filtFields;
                    }
                    else
                        FieldDefinitions = ElementEditorModel.FieldDefinitions;
                }

                //fire event

                if (this.ElementEditorModel is IDomainPropertyGridEditorModel)
                {
                    // Handlers get the current definitions and may replace the list on the args.
                    // Whatever list the args hold afterwards becomes FieldDefinitions, also during
                    // a quick-search refresh.
                    PropertyGridFieldsRequestedEventArgs piea = new PropertyGridFieldsRequestedEventArgs(ElementEditorModel, FieldDefinitions);
                    OnFilterPropertyGridRequested(piea);
                    FieldDefinitions = piea.FieldDefinitions;
                }


                // Capacity matches the definition count, but null definitions and ones whose
                // descriptor throws are left out, so the list can end up shorter.
                PropertyList = new ArrayList(FieldDefinitions.Count);

                //Loop FieldDefinitions
                for (int i = 0; i < FieldDefinitions.Count; i++)
                {

                    IFieldDefinition ifd = (IFieldDefinition)FieldDefinitions[i];
                    if (ifd != null)
                    {
                        // Atributes

                        CategoryAttribute cai = new CategoryAttribute(ifd.Category);

                        string descriptionText = ifd.Notes;
                        DescriptionAttribute dai = null;


                        if (descriptionText != null)
                            dai = new DescriptionAttribute(descriptionText);
                        else
                            dai = new DescriptionAttribute(string.Empty);

						// A definition whose descriptor constructor throws is traced at Debug
						// level and skipped, so the remaining fields still load.
						try
						{
							PropertyList.Add(new ElementEditorModelPropertyDescriptor
								(ElementEditorModel, ifd, new Attribute[] { cai, RefreshPropertiesAttribute.Default, dai }, this));
						}
						catch (Exception ex)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "GetProperties", ex.ToString());
						}
					}
                }

                if (m_quickSearchRefresh == false)
                {
                        // The filter keeps this full list as its source. During a quick-search
                        // refresh it is not replaced, so filtering runs over the descriptors from
                        // the last full load.
                        List<PropertyDescriptor> pdTotal = new List<PropertyDescriptor>();
                        foreach (PropertyDescriptor pd in PropertyList)
                        {
                            pdTotal.Add(pd);
                        }

                        m_filterClass.TotalList = pdTotal;
                }

                //This is the function that applies the filter to the proptery descriptors
                //and only returns the ones that match it
                m_filterClass.Filter = m_filter;

                // PropertyList is replaced by the filter result, discarding the unfiltered
                // descriptors just built. For example, 10 descriptors with a filter matching 3
                // leave 3 entries and FilteredLength 3.
                PropertyList = new ArrayList(PropertyList.Count);
                foreach(PropertyDescriptor pd in m_filterClass.PerformFilter())
                    PropertyList.Add(pd);

                FilteredLength = PropertyList.Count;

                UseCache = true;
            }
            else
            {
                // The Property Field Descriptors are cached (no need to recalculate)
                UseCache = false;
            }

            // Convert back to an array
            PropertyDescriptor[] apd = (PropertyDescriptor[])PropertyList.ToArray(typeof(PropertyDescriptor));

            // Return a collection in order to do a virtual copy.
            return new PropertyDescriptorCollection(apd);
        }

		/// <summary>
		/// Reports this descriptor, not the model, as the object that owns every property.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion

		#region Properties

		public IElementEditorModel ElementEditorModel
		{
			get{ return m_elementEditorModel; }
		}

		public PropertyGridControl PropertyGridControl
		{
            get { return m_propertyGridControl; }
		}

        public bool UseCache 
        {
            get { return m_boolUseCache; }
            set { m_boolUseCache = value; }
        }

        /// <summary>
        /// Write-only; new text takes effect on the next rebuild, not on a call served from the
        /// cache.
        /// </summary>
        public string PropertyGridFilter
        {
            set { m_filter = value; }
        }

        /// <summary>
        /// Write-only; it stays set until cleared, so every rebuild in the meantime skips reloading
        /// definitions.
        /// </summary>
        public bool QuickSearchRefresh
        {
            set { m_quickSearchRefresh = value; }
        }

        /// <summary>
        /// Count of descriptors left after the last filter pass.
        /// </summary>
        public int FilteredLength
        {
            get { return m_filteredLength; }
            set { m_filteredLength = value; }
        }

		#endregion

		#region Methods

        void SortFilteredFieldDefinitionsByOrderIndex(IList filteredFieldDefinitions)
        {
        }

        private void OnFilterPropertyGridRequested(PropertyGridFieldsRequestedEventArgs e)
        {
            if (PropertyGridFieldsRequested != null)
                PropertyGridFieldsRequested(this, e);
        }

		#endregion

		#region Properties

        private int PreviousHashCode
        {
            get { return m_intPreviousHashCode; }
            set { m_intPreviousHashCode = value; }
        }

		private IList FieldDefinitions
		{
			get { return m_listFieldDefinitions; }
			set { m_listFieldDefinitions = value; }
		}

		private ArrayList PropertyList
		{
			get { return m_listProperties; }
			set { m_listProperties = value; }
		}

		#endregion
	}
}
