/*
 * Keyed collections of bitmaps and icons, each entry wrapping the image together with its key.
 * BitmapResources and IconResources mirror each other: a Hashtable maps string keys to wrappers,
 * and an optional ResourceManager bound to a resource base name and assembly feeds name-based Add
 * and the LoadAll methods. Add with an image object works with either constructor, while Add by
 * name and loading need the manager. Dispose clears the entries, drops the table and releases the
 * manager, so the collection is finished after it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;

using System.Drawing;


namespace Bentley.Civil.BCSystem.ResourceManager
{
    /// <summary>
    /// Pairs a Bitmap with the key it is stored under in BitmapResources; only code in this
    /// assembly constructs it.
    /// </summary>
    public class BitmapResource
    {
        Bitmap _bitmap;
        string _key = "";

        internal BitmapResource()
        {
        }

        internal BitmapResource(Bitmap NewBitmap, string NewKey)
        {
            _bitmap = NewBitmap;
            _key = NewKey;

        }

        /// <summary>
        /// Only drops the reference; the Bitmap itself is not disposed here, so other holders of it
        /// keep a usable image. Clear calls this on each entry.
        /// </summary>
        internal void Dispose()
        {
            _bitmap = null;
            GC.SuppressFinalize(this);
        }

        public Bitmap Bitmap
        {
            get
            {
                return _bitmap;
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }
    }

    public class BitmapResources : IDisposable, IEnumerable
    {
        /// <summary>
        /// String keys map to BitmapResource values; enumeration order is whatever the Hashtable
        /// gives, not insertion order.
        /// </summary>
        Hashtable _resources;
        /// <summary>
        /// Null unless the resource-based constructor or LoadAllBitmaps(string, Assembly) has set
        /// it.
        /// </summary>
        System.Resources.ResourceManager _manager;

        public BitmapResources()
        {
            _resources = new Hashtable();
        }

        public BitmapResources(string ResourceBase, Assembly ResourceAssembly)
        {
            _resources = new Hashtable();
            _manager = new System.Resources.ResourceManager(ResourceBase, ResourceAssembly);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Clear must run before the table is nulled, because it iterates the table.
            Clear();
            _resources = null;

            if (_manager != null)
            {
                // Lets the manager close the resource sets it has cached.
                _manager.ReleaseAllResources();
                _manager = null;
            }
        }

        #endregion

        public BitmapResource Add(string BitmapName, string BitmapKey)
        {
            // The duplicate check comes before the manager check, so a duplicate key is reported
            // even on a collection built without a manager.
            if (_resources.ContainsKey(BitmapKey))
                throw new Exception("The Bitmap with this key name already exists in the BitmapResources collection.");

            if (_manager == null)
                throw new Exception("This Add method requires the use of the BitmapResources(string ResourceBase,System.Reflection.Assembly ResourceAssembly constructor.");

            try
            {
                // GetObject gives null for an unknown name, which returns null with nothing added;
                // a resource that is not a Bitmap fails the cast and surfaces as the wrapped
                // exception below.
                Bitmap bitmap = (Bitmap)_manager.GetObject(BitmapName);

                if (bitmap != null)
                {
                    BitmapResource bitmapResource = new BitmapResource(bitmap, BitmapKey);

                    _resources.Add(BitmapKey, bitmapResource);
                    return bitmapResource;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including the cast, reaches callers as a plain
                // Exception with the cause in InnerException.
                throw new Exception("An exception has occured trying to retrieve the requested Bitmap.", ex);
            }
        }

        public BitmapResource Add(Bitmap bitmap, string BitmapKey)
        {
            if (_resources.ContainsKey(BitmapKey))
                throw new Exception("The Bitmap with this key name already exists in the BitmapResources collection.");


            // The bitmap is stored as given, with no null check.
            BitmapResource bitmapResource = new BitmapResource(bitmap, BitmapKey);

            _resources.Add(BitmapKey, bitmapResource);
            return bitmapResource;
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown key.
        /// </summary>
        public BitmapResource Item(string BitmapKey)
        {
            if (_resources.ContainsKey(BitmapKey))
                return (BitmapResource)_resources[BitmapKey];
            else
                return null;

        }

        public bool Remove(string BitmapKey)
        {
            // Unlike Clear, this does not call the removed entry's Dispose, so a caller still
            // holding it keeps its bitmap.
            if (_resources.ContainsKey(BitmapKey))
            {
                _resources.Remove(BitmapKey);
                return true;
            }

            return false;
        }

        public void Clear()
        {
            foreach (BitmapResource bitmapResource in _resources.Values)
                bitmapResource.Dispose();

            _resources.Clear();

        }

        public IEnumerator GetEnumerator()
        {
            return _resources.Values.GetEnumerator();
        }

        public BitmapResource[] GetBitmaps()
        {
            // An empty collection gives null, not an empty array, so callers must check.
            if (_resources.Count == 0)
                return null;

            BitmapResource[] tmpArray = new BitmapResource[_resources.Count];

            int i = 0;
            // Copy order follows the Hashtable and can differ from the order of the Add calls.
            foreach (BitmapResource bitmapResource in _resources.Values)
            {
                tmpArray[i] = bitmapResource;
                i++;
            }

            return tmpArray;
        }

        public void LoadAllBitmaps()
        {

            if (_manager == null)
                return;

            // Requests the invariant-culture set with no parent fallback, so only neutral
            // resources are read; the set is created on demand.
            ResourceSet resourceSet = _manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            IDictionaryEnumerator dictEnumerator = resourceSet.GetEnumerator();

            dictEnumerator.Reset();

            while (dictEnumerator.MoveNext())
            {
                // A failure on one entry is swallowed so the rest still load; that entry is simply
                // absent afterwards.
                try
                {
                    // Values of any other type yield null here and are skipped.
                    Bitmap bitmap = dictEnumerator.Value as System.Drawing.Bitmap;

                    if (bitmap != null)
                    {
                        string sKey = dictEnumerator.Key.ToString();

                        // Existing keys win: an entry added earlier under the same name is left
                        // untouched.
                        if (!_resources.ContainsKey(sKey))
                        {
                            BitmapResource bitmapResource = new BitmapResource(bitmap, sKey);

                            _resources.Add(bitmapResource.Key, bitmapResource);

                            bitmap = null;
                            bitmapResource = null;
                        }
                    }
                }
                catch
                {
                    // Do nothing.
                }
            }

            dictEnumerator = null;
        }

        public void LoadAllBitmaps(string ResourceBase, Assembly ResourceAssembly)
        {
            // Replaces the current manager, so later name-based Add calls also read from this
            // source.
            _manager = new System.Resources.ResourceManager(ResourceBase, ResourceAssembly);
            this.LoadAllBitmaps();
        }
    }

    /// <summary>
    /// Icon counterpart of BitmapResource, following the same rules.
    /// </summary>
    public class IconResource
    {
        Icon _icon;
        string _key = "";

        internal IconResource()
        {
        }

        internal IconResource(Icon NewIcon, string NewKey)
        {
            _icon = NewIcon;
            _key = NewKey;

        }

        /// <summary>
        /// Drops the Icon reference without disposing the icon itself.
        /// </summary>
        internal void Dispose()
        {
            _icon = null;
            GC.SuppressFinalize(this);
        }

        public Icon Icon
        {
            get
            {
                return _icon;
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }
    }

    /// <summary>
    /// Icon twin of BitmapResources, with the same key, null-return and ordering rules.
    /// </summary>
    public class IconResources : IDisposable, IEnumerable
    {
        Hashtable _resources;
        System.Resources.ResourceManager _manager;

        public IconResources()
        {
            _resources = new Hashtable();
        }

        public IconResources(string ResourceBase, Assembly ResourceAssembly)
        {
            _resources = new Hashtable();
            _manager = new System.Resources.ResourceManager(ResourceBase, ResourceAssembly);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Clear();
            _resources = null;

            if (_manager != null)
            {
                _manager.ReleaseAllResources();
                _manager = null;
            }
        }

        #endregion

        public IconResource Add(string IconName, string IconKey)
        {
            if (_resources.ContainsKey(IconKey))
                throw new Exception("The Icon with this key name already exists in the IconResources collection.");

            if (_manager == null)
                throw new Exception("This Add method requires the use of the IconResources(string ResourceBase,System.Reflection.Assembly ResourceAssembly constructor.");

            try
            {
                // An unknown name returns null with nothing added; a non-Icon resource fails the
                // cast and is wrapped below.
                Icon icon = (Icon)_manager.GetObject(IconName);

                if (icon != null)
                {
                    IconResource IconResource = new IconResource(icon, IconKey);

                    _resources.Add(IconKey, IconResource);
                    return IconResource;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception("An exception has occured trying to retrieve the requested Icon.", ex);
            }
        }

        public IconResource Add(Icon Icon, string IconKey)
        {
            if (_resources.ContainsKey(IconKey))
                throw new Exception("The Icon with this key name already exists in the IconResources collection.");


            IconResource IconResource = new IconResource(Icon, IconKey);

            _resources.Add(IconKey, IconResource);
            return IconResource;
        }

        public IconResource Item(string IconKey)
        {
            if (_resources.ContainsKey(IconKey))
                return (IconResource)_resources[IconKey];
            else
                return null;

        }

        public bool Remove(string IconKey)
        {
            if (_resources.ContainsKey(IconKey))
            {
                _resources.Remove(IconKey);
                return true;
            }

            return false;
        }

        public void Clear()
        {
            // Each wrapper drops its icon reference before the table is emptied.
            foreach (IconResource IconResource in _resources.Values)
                IconResource.Dispose();

            _resources.Clear();

        }

        public IEnumerator GetEnumerator()
        {
            return _resources.Values.GetEnumerator();
        }

        public IconResource[] GetIcons()
        {
            // An empty collection gives null, not an empty array.
            if (_resources.Count == 0)
                return null;

            IconResource[] tmpArray = new IconResource[_resources.Count];

            int i = 0;
            foreach (IconResource IconResource in _resources.Values)
            {
                tmpArray[i] = IconResource;
                i++;
            }

            return tmpArray;
        }

        public void LoadAllIcons()
        {

            if (_manager == null)
                return;

            // Invariant culture only, with no fallback to parent cultures.
            ResourceSet resourceSet = _manager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            IDictionaryEnumerator dictEnumerator = resourceSet.GetEnumerator();

            dictEnumerator.Reset();

            while (dictEnumerator.MoveNext())
            {
                try
                {
                    // Only Icon values are taken; bitmaps in the same resources are skipped.
                    Icon icon = dictEnumerator.Value as Icon;

                    if (icon != null)
                    {
                        string sKey = dictEnumerator.Key.ToString();

                        if (!_resources.ContainsKey(sKey))
                        {
                            IconResource IconResource = new IconResource(icon, sKey);

                            _resources.Add(IconResource.Key, IconResource);

                            icon = null;
                            IconResource = null;
                        }
                    }
                }
                catch
                {
                    // Do nothing.
                }
            }

            dictEnumerator = null;
        }

        public void LoadAllIcons(string ResourceBase, Assembly ResourceAssembly)
        {
            // Replaces the manager exactly as LoadAllBitmaps does.
            _manager = new System.Resources.ResourceManager(ResourceBase, ResourceAssembly);
            this.LoadAllIcons();
        }
    }
}
