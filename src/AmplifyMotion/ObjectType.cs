/*
 * Classifies an object as none, solid, skinned, cloth or particle.
 */
namespace AmplifyMotion
{
	public enum ObjectType
	{
		None,
		Solid,
		Skinned,
		Cloth,
		Particle
	}
}
