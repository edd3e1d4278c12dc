/*
 * Hands out sparkline renderers, creating one Sparkline for each pair of current project and
 * column field name and returning that same instance on later requests for the pair.
 */
using System.Collections.Generic;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class DefaultSparklineFactory : ISparklineRendererFactory
    {
        public DefaultSparklineFactory()
        {
            // Starts empty with an initial capacity of 5; entries are only added, never removed,
            // so renderers live as long as this factory.
            SparklineByProject = DictionaryLibrary.NewDictionary<GenericPair<IProject, string>, ISparklineRenderer>(5);
        }

        protected IDictionary<GenericPair<IProject, string>, ISparklineRenderer> SparklineByProject { get; private set; }

        public virtual ISparklineRenderer GetRendererFor(FlexTableFormModel flexTableFormModel, int elementTypeID, Framework.Adapting.ColumnDefinition columnDef)
        {
            // The key uses only the project and field name, so elementTypeID does not affect which
            // renderer is returned.
            GenericPair<IProject, string> item = new GenericPair<IProject, string>(flexTableFormModel.CurrentProject, columnDef.FieldDefinition.Name);

            ISparklineRenderer existingRenderer;
            if (!SparklineByProject.TryGetValue(item, out existingRenderer))
            {
                ISparklineRenderer renderer = new Sparkline();

                SparklineByProject.Add(item, renderer);
            }

            // Reading back through the key returns the stored renderer on both the new and
            // existing paths.
            return SparklineByProject[item];
        }
    }
}
