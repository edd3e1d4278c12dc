// Stand-in for the CAD host's terrain model elements (Bentley.DTM.Element, not rebuilt): a terrain
// element of a design model, with its name and terrain, and the list of a model's terrain elements.
using System;
using System.Collections.Generic;
using Bentley.Internal.MicroStation;

namespace Bentley.DTM.Element
{
    public class DTMElement : IDisposable
    {
        ModelReference m_model;

        public DTMElement(string name, Bentley.Civil.DTM.DTM dtm, ModelReference model)
        {
            Name = name;
            DTM = dtm;
            m_model = model;
        }

        public string Name { get; private set; }

        public Bentley.Civil.DTM.DTM DTM { get; private set; }

        public ModelReference GetModelReference()
        {
            return m_model;
        }

        public void Dispose()
        {
        }
    }

    public static class DTMElementManager
    {
        /// <summary>
        /// A model's terrain elements; with no CAD host no model holds any.
        /// </summary>
        public static IEnumerable<DTMElement> GetEnumerator(ModelReference model)
        {
            return new DTMElement[0];
        }
    }
}
