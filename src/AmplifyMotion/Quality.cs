/*
 * Four quality options: Mobile, Standard, Standard_SM3 and SoftEdge_SM3.
 */
namespace AmplifyMotion
{
	public enum Quality
	{
		Mobile,
		Standard,
		Standard_SM3,
		SoftEdge_SM3
	}
}
