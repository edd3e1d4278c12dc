/*
 * Declares a callback that returns an untyped label value, given a field definition, a position
 * and an id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Domain.Points
{
    public delegate object GetLabelValueDelegate(IFieldDefinition aifd, 
                                                 int position, 
                                                 int id);
}
