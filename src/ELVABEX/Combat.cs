// The namespace that the combat files import; it holds no types of its own.
namespace ELVABEX.Combat
{
}
