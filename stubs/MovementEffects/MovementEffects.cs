// Stand-in for the MovementEffects plug-in (coroutine helpers): the scripts import the namespace
// but call nothing in it, so it holds only this placeholder.
namespace MovementEffects
{
	internal static class Placeholder
	{
	}
}
