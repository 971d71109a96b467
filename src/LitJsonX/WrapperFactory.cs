namespace LitJsonX
{
	/// <summary>
	/// Creates a new, empty IJsonWrapper on each call.
	/// </summary>
	public delegate IJsonWrapper WrapperFactory ();
}
