/*
 * Gives each element that passes a filter a zero-based position in output order. Elements are
 * added by type into one list per type. Node types are checked against the node filter and link
 * types against the link filter. GenerateMap then goes through the lists in enum order (junctions,
 * outfalls, dividers, storage, conduits, pumps, orifices and weirs, then outlets) and numbers the
 * IDs one after another. So the enum order, and the order of Add calls within a type, decide every
 * position.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder
{
    using System;
    using System.Collections.Generic;
    using Syrofen.Garvivik.Tools.SwmmInputBuilder;

    public class SwmmElementMapper
    {
        /// <summary>
        /// Decides, by its mode, whether an element ID is included.
        /// </summary>
        public class ElementFilter
        {
            public ElementFilter(ReportTypeMode mode, HashSet<int> selectionSet = null)
            {
                ReportMode = mode;
                SelectionSet = selectionSet;
            }

            public bool IncludesElement(int elementID)
            {
                switch (ReportMode)
                {
                    case ReportTypeMode.All:
                        return true;
                    case ReportTypeMode.None:
                        return false;
                    case ReportTypeMode.SelectionSet:
                        // Looks up the absolute value of the ID, so -5 and 5 match the same entry;
                        // in this mode the set must not be null.
                        return SelectionSet.Contains(Math.Abs(elementID));
                    default:
                        // A mode not handled above throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            private ReportTypeMode ReportMode{get;set;}

            private HashSet<int> SelectionSet { get; set; }
        }

        /// <summary>
        /// The declaration order gives each list its array slot and also sets the order in which
        /// GenerateMap numbers the types.
        /// </summary>
        private enum SwmmTypesEnum
        {
            Junction = 0,
            Outfall,
            Divider,
            Storage,
            Conduit,
            Pump,
            Orifice,
            Weir,
            Outlet
        }

        private List<int>[] _ElementPositions;
        /// <summary>
        /// An ID equal to this still uses up a position in GenerateMap but gets no map entry.
        /// </summary>
        public const int PLACE_HOLDER=-1;
        private ElementFilter _LinkFilter;
        private ElementFilter _NodeFilter;

        public SwmmElementMapper(ElementFilter nodeFilter, ElementFilter linkFilter)
        {
            _NodeFilter = nodeFilter;
            _LinkFilter = linkFilter;
            // One list per enum member, nine in all.
            int size = Enum.GetNames(typeof(SwmmTypesEnum)).Length;
            _ElementPositions = new List<int>[size];
            for(int i =0;i<size;++i)
                _ElementPositions[i] = new List<int>();
        }

        public void AddJunction(int id)
        {
            AddElement(SwmmTypesEnum.Junction, id);
        }
		public void AddOutfall(int id)
		{
			AddElement(SwmmTypesEnum.Outfall, id);
		}
		public void AddStorage(int id)
		{
			AddElement(SwmmTypesEnum.Storage, id);
		}
		public void AddDivider(int id)
		{
			AddElement(SwmmTypesEnum.Divider, id);
		}
		public void AddPumpLink(int id)
		{
			AddElement(SwmmTypesEnum.Pump, id);
		}
		public void AddConduit(int id)
		{
			AddElement(SwmmTypesEnum.Conduit, id);
		}
		public void AddOrifice(int id)
		{
			AddElement(SwmmTypesEnum.Orifice, id);
		}
		public void AddWeir(int id)
		{
			AddElement(SwmmTypesEnum.Weir, id);
		}
		public void AddOutletLink(int id)
		{
			AddElement(SwmmTypesEnum.Outlet, id);
		}

		public IDictionary<int,int> GenerateMap()
		{
			// The same ID added twice, whether in one type or in two, makes Dictionary.Add throw
			// ArgumentException.
			Dictionary<int,int> result = new Dictionary<int,int>();
			int position = 0;
			foreach(List<int> idList in _ElementPositions)
			{
				foreach(int id in idList)
				{
					// With lists [10, -1, 11] and then [20]: 10 maps to 0, the placeholder uses up
					// 1, 11 maps to 2 and 20 maps to 3.
					if(id==PLACE_HOLDER)
					{
						++position;
						continue;
					}
					else
						result.Add(id,position++);
				}
			}
			return result;
		}
		
		private void AddElement(SwmmTypesEnum swmmType, int id)
		{
            // An element the filter rejects is not stored, so it gets no position and does not
            // move the positions of later elements.
            if(GetFilterForType(swmmType).IncludesElement(id))
			    _ElementPositions[(int) swmmType].Add(id);
        }

        private ElementFilter GetFilterForType(SwmmTypesEnum swmmType)
        {
            switch (swmmType)
            {
                case SwmmTypesEnum.Junction:
                case SwmmTypesEnum.Outfall:
                case SwmmTypesEnum.Divider:
                case SwmmTypesEnum.Storage:
                    return _NodeFilter;
                case SwmmTypesEnum.Conduit:
                case SwmmTypesEnum.Pump:
                case SwmmTypesEnum.Orifice:
                case SwmmTypesEnum.Weir:
                case SwmmTypesEnum.Outlet:
                    return _LinkFilter;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
