using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Manager
{
}
