using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
}
