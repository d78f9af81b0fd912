// Namespaces of the maker's libraries that src/ imports without using anything from them; declaring
// them is all their using directives need.
namespace Lanretor.Audio
{
}

namespace Lanretor.RESTful
{
}

namespace Lanretor.CMS
{
}
