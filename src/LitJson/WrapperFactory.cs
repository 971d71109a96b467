/*
 * Parameterless delegate returning an IJsonWrapper.
 */
namespace LitJson
{
	public delegate IJsonWrapper WrapperFactory ();
}
