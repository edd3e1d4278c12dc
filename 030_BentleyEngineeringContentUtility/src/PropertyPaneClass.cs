using System;
using System.Collections;
using System.Collections.Specialized;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.EngineeringContent.Utility.UI
    {
    /// <summary>
    /// PropertyPaneClass is an ECClass subclass that adds some features useful for creating an IECClass suitable
    /// for use as a property pane.  New properties can be specified to be added to a previously established category,
    /// to have their display priority specified, to have a particular editor (IECExtendedTypeEditor or .NET-compatible
    /// override, such as UITypeEditors and TypeConverters), enumerator values running from 0, and to be hidden from 
    /// display in either 2d or 3d, or both.<br />
    /// <br />
    /// The PropertyPaneClass class also offers the capability of establishing a "default category," which if set greater
    /// than the empty string, will cause the default behavior of Add to use that category.  This capabilitiy provides the
    /// property sheet with an default category to use if no top-priority category is provided.  To set up a new 
    /// category, use the AddCategory method, which may optionally specify if the category should be expanded when 
    /// first viewed, and indicate the display priority.<br />
    /// <br />
    /// For categories, priority can be a value from zero on, with the highest priority (0) first, greater priorities
    /// later.  Categories are also not visible in the property sheet unless there is at least one Property having
    /// that category.
    /// <br />
    /// For properties, priority can be a value from -1 on, with the highest priority (-1) first, greater priorities
    /// later.  If no priority is specified, the PropertyPaneClass will create property priorities for all of 
    /// properties it adds to the class, assigning values in the range 300000-x to each property, with the first
    /// priority being 300000, to the xth priority being 300000-x.  Any properties not assigned priorities will
    /// be scattered among the explicitly-prioritized properties.
    /// </summary>
    /// <example>
    /// The following example establishes a category, a class using that category, a local enumeration and struct,
    /// adds the properties, and sets run-time values on properties determining their editors.
    /// <code>
    /// IECClass classDef = ECClass.CreateClass (className, baseClass);
    ///
    /// // OR we can use the PropertyPaneClass
    /// IECInstance basicCustAttrCategory = PropertyPaneClass.CreateCategory ("Basic", "Basic values", "Basic", PriorityLow++, true);
    /// PropertyPaneClass classDef2 = new PropertyPaneClass (className, baseClass);
    /// classDef2.DefaultCategory = "Basic"; // this will create the "Basic" category.
    /// 
    /// // NOTE: This example shows how to use a public enumeration public to the UI DLL. Many times, however, the enumeration to
    /// // be displayed in the property pane won't be public to the UI DLL.
    /// 
    /// classDef2.SetStandardIntValues (classDef2["Enum1"], typeof (Invitation));
    /// // the editor will only let the user choose "Yes" or "No"
    /// classDef2.SetStandardIntValues (classDef2["Enum2"], (int)Invitation.NeedsRSVP, 2);
    /// classDef2.SetStandardIntValues (classDef2["Enum3"], new string[] {"Apples", "Oranges", "Radishes", "Sprouts"});
    /// </code>
    /// PropertyPaneClass.SetStandardIntValues has versions to allow for a .NET resource manager for the UI DLL, specification
    /// of a specific list of values that are OK to use, and a content class designer-speficied list of display strings.
    /// </example>
    public class PropertyPaneClass : ECClass
        {
        /// <summary>
        /// Counts only properties added through this class's Add, not inherited ones; it drives the
        /// automatic priority values.
        /// </summary>
        int m_propCount = 0;
        /// <summary>
        /// Empty by default; Add passes it as the category, and an unregistered name leaves the
        /// property with no category.
        /// </summary>
        string m_category = string.Empty;
        bool m_autoPriority = true;

        /// <summary>
        /// This event allows you to control how instances of a ECClass are instantiated. PropertyPaneClass
        /// uses this feature to return a derived-class instance that understands how to use .NET UI types.
        /// </summary>
        public event BeforeCreateInstanceDelegate BeforeCreateInstance;

        public delegate void BeforeCreateInstanceDelegate(object sender, BeforeCreateInstanceEventArgs e);

        /// <summary>
        /// PropertyPaneECInstance is a class that helps manage the editors supplied for extended types like
        /// IECExtendedTypeEditors, UITypeEditors, and TypeConverters. All of the available extended types
        /// are supplied through the content class schema, which need to be available in every content class
        /// and standard schema.
        /// </summary>
        public class PropertyPaneECInstance : ECInstance
            {
            public PropertyPaneECInstance (IECClass classDef)
                : base(classDef)
                { }
            }

        public class BeforeCreateInstanceEventArgs : EventArgs
            {
            public IECInstance Instance;
            }                

        /// <summary>
        /// Both dictionaries are built case-insensitive, so "Basic" and "basic" name the same
        /// category or extended type.
        /// </summary>
        private HybridDictionary m_extendedTypes = new HybridDictionary (true); // the key is the extended type name
        private HybridDictionary m_categories = new HybridDictionary (true);     // the key is the category name

        #region constructors
        public PropertyPaneClass (string className)
            : base (className)
            { }

        public PropertyPaneClass (string className, IECClass baseClass)
            : base (className, baseClass)
            { }

        public PropertyPaneClass (string className, bool isStruct)
            : base (className, isStruct)
            { }

        public PropertyPaneClass (string className, IECClass baseClass, bool isStruct)
            : base (className, baseClass, isStruct)
            { }
        #endregion

        #region Add
        public override void Add(IECProperty property)
            {
            // Every plain Add goes through the three-argument overload with priority 0, so it gets
            // an automatic priority while AutoPriority is on.
            Add (property, m_category);
            }

        /// <summary>
        /// Adds a new property to the class that will be listed in the indicated category.
        /// </summary>
        /// <param name="property">The IECProperty to add (created from CreatePrimitiveProperty, etc.)</param>
        /// <param name="category">The name of the category to which the property belongs.</param>
        public void Add(IECProperty property, string category)
            {
            Add (property, category, 0);
            }

        /// <summary>
        /// Adds a new property to the class that will be listed in the indicated category with the specified priority.
        /// </summary>
        /// <param name="property">The IECProperty to add (created from CreatePrimitiveProperty, etc.)</param>
        /// <param name="category">The name of the category to which the property belongs, null for no category specified.</param>
        /// <param name="priority">The priority to assign to the property for sorting.</param>
        public void Add(IECProperty property, string category, int priority)
            {
            base.Add (property);
            // Counted before the priority is computed, so the first property gets 299999, the
            // second 299998, and so on.
            m_propCount++;

            // A category name that was never registered through AddCategory or DefaultCategory is
            // silently skipped, not created.
            if (category != null)
                {
                IECInstance categoryInstance = this.m_categories[category] as IECInstance;
                if (categoryInstance != null)
                    {
                    ECPropertyPane.SetCategory (property, categoryInstance);
                    }
                }

            // A positive priority is always applied; zero or negative is replaced by the automatic
            // value only when AutoPriority is on, otherwise no priority is set.
            if (m_autoPriority || priority > 0)
                {
                // Later properties get lower numbers; e.g. after 4 adds the value is 300000 - 4 =
                // 299996.
                if (priority <= 0)
                    priority = 300000 - m_propCount;
                ECPropertyPane.SetPriority (property, priority);
                }
            }
        #endregion

        public int PropertyCount
            {
            get { return m_propCount; }
            }

        /// <summary>
        /// Resets the PropertyPaneClass back to a default-constructed state.
        /// </summary>
        public override void Clear()
            {
            // Categories and extended types are kept; only the properties and the counter behind
            // automatic priorities are reset.
            base.Clear();
            m_propCount = 0;
            }

        /// <summary>
        /// Controls whether or not the PropertyPaneClass attempts to control the priority (display order) in the
        /// display.  If enabled, the default, the priority of the items is gradually lowered as properties are added to the class.
        /// </summary>
        public bool AutoPriority
            {
            get { return m_autoPriority; }
            set { m_autoPriority = value; }
            }
        
        /// <summary>
        /// This function is used to set the default category, setting a non-null value for the category status, and 
        /// adding a category with the name supplied if one doesn't already exist.
        /// </summary>
        public string DefaultCategory
            {
            get { return m_category; }
            set
                {
                m_category = value;
                // Setting the default to an existing name keeps that category's expansion and
                // priority; a new name is created auto-expanded with automatic priority.
                if (!m_categories.Contains (value))
                    AddCategory (value);
                }
            }

        /// <summary>
        /// Adds a category to the pane, leading categories at higher priorities.  Puts it at the end of priority order,
        /// so it will appear at the bottom of the property pane.
        /// 
        /// Categories at the top level of a category pane are sorted at highest priority on the left.
        /// </summary>
        /// <param name="category">The category to use if no priority will be specified.</param>
        public IECInstance AddCategory(string category)
            {
            return AddCategory (category, true);
            }

        /// <summary>
        /// Adds a category to the pane, auto-expanding only if the flag is set, and leading categories at higher
        /// priorities.  Puts it at the end of priority order, so it will appear at the bottom of the property pane.
        /// 
        /// Categories at the top level of a category pane are sorted at highest priority on the left.
        /// </summary>
        /// <param name="category">The category to use if no priority will be specified.</param>
        /// <param name="autoExpand">Flags whether or not to automatically open this category when first viewed.</param>
        public IECInstance AddCategory(string category, bool autoExpand)
            {
            return AddCategory (category, autoExpand, 0);
            }

        /// <summary>
        /// Adds a category to the pane, auto-expanding only if the flag is set, and with the supplied priority.
        /// The categories are sorted, with higher priority categories appearing in the leftmost side of a horizontal
        /// display, and higher in a vertical column.
        /// </summary>
        /// <param name="category">The category to use if no priority will be specified.</param>
        /// <param name="autoExpand">Flags whether or not to automatically open this category when first viewed.</param>
        /// <param name="priority">The priority of a particular category, from high (0) to low (greater values).</param>
        public IECInstance AddCategory(string category, bool autoExpand, int priority)
            {
            // Zero or negative takes the automatic value, so with three categories already
            // registered the next gets 200000 - 3 = 199997.
            if (priority <= 0)
                priority = 200000 - this.m_categories.Count;
            IECInstance categoryInstance = ECPropertyPane.CreateCategory (category, category, category, priority, autoExpand);
            // Adding an existing name replaces its stored instance; properties already assigned
            // keep the old instance.
            m_categories[category] = categoryInstance;

            return categoryInstance;
            }

        /// <summary>
        /// Returns the number of categories defined for the PropertyPaneClass.
        /// </summary>
        public int CategoryCount
            {
            get { return m_categories.Count; }
            }

        /// <summary>
        /// Sets the property to be in the name category.  If that category has not been established, it does so 
        /// using the defaults for AddCategory.
        /// </summary>
        public void SetCategory (IECProperty property, string category)
            {
            SetCategory (property, category, true);
            }

        /// <summary>
        /// Sets the property to be in the name category.  If that category has not been established, it does so 
        /// using the defaults for AddCategory.
        /// </summary>
        public void SetCategory(IECProperty property, string category, bool autoExpand)
            {
            SetCategory (property, category, autoExpand, 0);
            }

        /// <summary>
        /// Sets the property to be in the name category.  If that category has not been established, it does so 
        /// using the parameters supplied for AddCategory.
        /// </summary>
        public void SetCategory(IECProperty property, string category, bool autoExpand, int priority)
            {
            // Unlike Add, an unknown category is created here, using the supplied expansion flag
            // and priority.
            IECInstance categoryInstance = this.m_categories[category] as IECInstance;
            if (categoryInstance == null)
                {
                categoryInstance = this.AddCategory (category, autoExpand, priority);
                }

            ECPropertyPane.SetCategory (property, categoryInstance);
            }
        
        #region Extended Types
        private IECInstance GetExtendedType(string extendedTypeName)
            {
            return this.m_extendedTypes[extendedTypeName] as IECInstance;
            }

        /// <summary>
        /// Defines a new .NET-style UITypeEditor editor or TypeConverter converter for a property to display properly.
        /// </summary>
        public void AddExtendedType(string extendedTypeName, Type editor)
            {
            AddExtendedType (extendedTypeName, editor, null);
            }

        /// <summary>
        /// Defines a new extended type name, supplying an implementation of .NET-style UITypeEditor as an editor
        /// or a TypeConverter as a converter (type information).  A new instance of the editor and converter is
        /// constructed for every occurrence of the extended type on a property, so the implementation can contain 
        /// persistent data.
        /// </summary>
        /// <param name="extendedTypeName">The name of the extended type.</param>
        /// <param name="editor">A UITypeEditor or IECExtendedTypeEditor implementing type.</param>
        /// <param name="converter">A TypeConverter or IECExtendedType implementing type.</param>
        public void AddExtendedType(string extendedTypeName, Type editor, Type converter)
            {
            // With neither type given nothing is stored, and any earlier definition under this
            // name stays.
            if (editor == null && converter == null)
                return;

            IECInstance extendedTypeInstance = ECPropertyPane.CreateExtendedType (extendedTypeName);

            if (editor != null)
                ECPropertyPane.SetExtendedTypeWinFormUIEditor (extendedTypeInstance, editor);

            if (converter != null)
                ECPropertyPane.SetExtendedTypeTypeConverter (extendedTypeInstance, converter);

            // A later call with the same name, in any case, replaces the earlier definition.
            m_extendedTypes[extendedTypeName] = extendedTypeInstance;
            }

        /// <summary>
        /// Provide an extended type for a previously defined (probably a duplicate of the name provided in a standard schema)
        /// extended type name.  See AddExtendedType and CreateExtendedType in ECPropertyPane as well as the 
        /// Standard schemas for more information on custom property editors.
        /// </summary>
        public void SetExtendedType(IECProperty property, string extendedTypeName)
            {
            IECInstance extendedTypeInstance = this.GetExtendedType (extendedTypeName);
            // A name never passed to AddExtendedType is ignored and the property is left
            // unchanged.
            if (extendedTypeInstance != null)
                ECPropertyPane.SetExtendedType (property, extendedTypeInstance);
            }
        #endregion

        #region StandardIntValues
        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type, if the values of the enumerator run sequentially
        /// up from zero, and use names as stated in the enumeration.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, Type enumType)
            {
            SetStandardIntValues(property, enumType, null);
            }

        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type, using a ResourceManager to look up additional
        /// names for the values, using names as stated in the enumeration if no resource is available.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, Type enumType, System.Resources.ResourceManager resourceMgr)
            {
            // Names and values from Enum come back in the same order, so index i of each array
            // describes the same member.
            string [] displayStrings = Enum.GetNames (enumType);
            if (resourceMgr != null)
                {
                for (int i = 0; i < displayStrings.Length; i++)
                    {
                    string val = resourceMgr.GetString (displayStrings[i]);
                    // A missing or empty resource string leaves the enum member name as the
                    // display text.
                    if (val != null && val.Length > 0)
                        displayStrings[i] = val;
                    }
                }
            Array actualValues = Enum.GetValues (enumType);
            SetStandardIntValues (property, true, displayStrings, actualValues);
            }

        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type, if they are sequential.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, int start, int count)
            {
            // Display strings are the numbers themselves, and the values passed on match them, so
            // start 5 with count 3 shows "5","6","7" for values 5, 6, 7.
            ArrayList displayStrings = new ArrayList (count);
            int [] intValues = new int [count];
            for (int s = 0; s < count; s++)
                {
                displayStrings.Add ((s + start).ToString());
                intValues[s] = s + start;
                }

            SetStandardIntValues (property, true, displayStrings, intValues);
            }

        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type, using names in the supplied array.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, IList displayStrings)
            {
            SetStandardIntValues (property, true, displayStrings, null);
            }

        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type.  Setting onlyInList to true means that to pick a value
        /// for the property, the user must choose a value from the list.  Setting it to false means that they
        /// can choose an arbitrary value if they wish.  The values run sequentially from zero, using the indicated
        /// display string names.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, bool onlyInList, IList displayStrings)
            {
            SetStandardIntValues (property, onlyInList, displayStrings, null);
            }

        /// <summary>
        /// Provides a mechanism for setting the IECEnumeratorInstance machinery, which provides a list of
        /// named values of a user-chosen integer type.  Setting onlyInList to true means that to pick a value
        /// for the property, the user must choose a value from the list.  Setting it to false means that they
        /// can choose an arbitrary value if they wish.
        /// </summary>
        public void SetStandardIntValues(IECProperty property, bool onlyInList, IList displayStrings, IList intValues)
            {
            // Without explicit values, entry i maps to integer i.
            if (intValues == null)
                {
                intValues = new int [displayStrings.Count];
                for (int i = 0; i < displayStrings.Count; i++)
                    intValues[i] = i;
                }

            // Arrays already of the right type are passed on as they are; any other list is copied
            // into a new array.
            string [] dispStrs = displayStrings as string[];
            if (dispStrs == null)
                {
                dispStrs = new string[displayStrings.Count];
                displayStrings.CopyTo (dispStrs, 0);
                }
            int [] intArr = intValues as int [];
            if (intArr == null)
                {
                intArr = new int[intValues.Count];
                intValues.CopyTo (intArr, 0);
                }

            // displayStrings and intValues are expected to have the same count, pairing entry i
            // with entry i.
            ECPropertyPane.SetStandardIntValues (property, onlyInList, dispStrs, intArr);
            }
        #endregion

        #region HideProperty
        /// <summary>
        /// Hides the specified property from all users in both 2d and 3d modes.
        /// </summary>
        public void HideProperty(IECProperty property)
            {
            ECPropertyPane.HideProperty (property);
            }
        /// <summary>
        /// Either hides or not hides a property, depending on which flag is set and whether the view it being display in 2d or 3d.
        /// </summary>
        public void HideProperty(IECProperty property, bool hideIf2D, bool hideIf3D)
            {
            ECPropertyPane.HideProperty (property, hideIf2D, hideIf3D);
            }
        #endregion

        #region Instances
        protected void OnBeforeCreateInstance(BeforeCreateInstanceEventArgs e)
            {
            if (null != BeforeCreateInstance)
                BeforeCreateInstance(this, e);
            }

        /// <summary>
        /// Allows the caller to control how instances of this ECClass are instantiated. This is useful when
        /// you have instance behaviors that you want to add, such as ManagedECInstances or PropertyPaneECInstances.
        /// In the following example, if this event is not handled, a PropertyPaneECInstance is created and
        /// returned.  If, however, you handle the event and place your custom instance into the
        /// Instance member of the BeforeCreateInstanceEventArgs parameter, that instance is returned.
        /// 
        /// Note: If more than one user calls BeforeCreateInstance, the last one to set a value for BeforeCreateInstanceEventArgs.Instance
        ///       is the instance used by ECClass.
        /// </summary>
        /// <example>
        /// extendedTypeE.BeforeCreateInstance += extendedTypeECTypeBeforeCreateInstance;
        /// private static void extendedTypeECTypeBeforeCreateInstance(object sender, PropertyPaneClass.BeforeCreateInstanceEventArgs e)
        ///     {
        ///     e.Instance = (IECInstance) new PropertyPaneECInstance (sender as PropertyPaneClass); 
        ///     }
        /// </example>
        public override IECInstance CreateInstance()
            {
            BeforeCreateInstanceEventArgs eventargs = new BeforeCreateInstanceEventArgs();
            eventargs.Instance = null;
            OnBeforeCreateInstance(eventargs);

            // With no handler, or one that leaves Instance null, a PropertyPaneECInstance is
            // created.
            if (eventargs.Instance == null)
                {
                eventargs.Instance = new PropertyPaneECInstance(this);
                }

            return eventargs.Instance;
            }
        #endregion
        }
    }
