/*
 * Delegates that convert an input to a value: untyped internal, generic public.
 */
namespace LitJson
{
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
