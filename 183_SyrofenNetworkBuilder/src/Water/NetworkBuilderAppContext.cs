using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.NetworkBuilder.Water
{
}
