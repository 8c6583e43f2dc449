using UnityEngine;

/// <summary>
/// Plays a burst from its particle system, drawn with the material it is given.
/// </summary>
public class ParticlesPlayer : MonoBehaviour
{
	public ParticleSystem particles;


	public void ShowParticles (int count)
	{
		particles.Emit (count);
	}


	public void SetParticlesMaterial (Material material)
	{
		particles.GetComponent<Renderer> ().material = material;
	}
}
