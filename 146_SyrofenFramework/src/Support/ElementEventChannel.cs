/*
 * Raises ElementsChanged for added, modified, removed and restored elements, where each event
 * carries one collection that the caller fills with either ids or positions. The int array and
 * IList overloads convert their input to an HmIDCollection and call the collection overload, which
 * builds an ElementsChangedEventArgs and raises the event only when there are subscribers.
 * Subclasses can raise a prebuilt ElementsChangedEventArgs through the protected
 * OnElementsChanged.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public class ElementEventChannel : IElementEventChannel
    {
        #region Events

        public event ElementsChangeHandler ElementsChanged;

        #endregion Events

        #region Methods

        public void NotifyElementsAdded(HmIDCollection acollectionIdsOrPositions)
        {
            OnElementsChanged(ElementChangeType.ElementsAdded, acollectionIdsOrPositions);
        }

        public void NotifyElementsAdded(int[] aarray)
        {
            NotifyElementsAdded(new HmIDCollection(aarray));
        }

        public void NotifyElementsModified(HmIDCollection acollectionIdsOrPositions)
        {
            OnElementsChanged(ElementChangeType.ElementsModified, acollectionIdsOrPositions);
        }

        public void NotifyElementsModified(int[] aarray)
        {
            NotifyElementsModified(new HmIDCollection(aarray));
        }

        public void NotifyElementsRemoved(HmIDCollection acollectionIdsOrPositions)
        {
            OnElementsChanged(ElementChangeType.ElementsRemoved, acollectionIdsOrPositions);
        }

        /// <summary>
        /// Each list item is unboxed with a cast to int, so an item that is not a boxed int throws
        /// InvalidCastException before any event is raised.
        /// </summary>
        public void NotifyElementsRemoved(System.Collections.IList ailist)
        {
            // The count is passed to the constructor, and each item is then appended in list
            // order.
            HmIDCollection hmidcollection = new HmIDCollection(ailist.Count);
            for (int ielementids = 0; ielementids < ailist.Count; ielementids++)
            {
                hmidcollection.Add((int)ailist[ielementids]);
            }
            NotifyElementsRemoved(hmidcollection);
        }

        public void NotifyElementsRestored(HmIDCollection acollectionIdsOrPositions)
        {
            OnElementsChanged(ElementChangeType.ElementsRestored, acollectionIdsOrPositions);
        }

        public void NotifyElementsRestored(int[] aarray)
        {
            NotifyElementsRestored(new HmIDCollection(aarray));
        }

        /// <summary>
        /// Lets a subclass raise an event whose args it built itself, bypassing the change type and
        /// collection overloads.
        /// </summary>
        protected void OnElementsChanged(ElementsChangedEventArgs aecea)
        {
            if (ElementsChanged != null)
            {
                ElementsChanged(this, aecea);
            }
        }

        /// <summary>
        /// Every public notify method funnels through here, so each call creates exactly one event
        /// args object.
        /// </summary>
        private void OnElementsChanged(ElementChangeType achangetype, HmIDCollection acollectionIdsOrPositions)
        {
            OnElementsChanged(new ElementsChangedEventArgs(achangetype, acollectionIdsOrPositions));
        }

        #endregion Methods
    }
}
