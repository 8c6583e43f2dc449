/*
 * Moves an image to a world position and has the linked particle player show a given count with a
 * given material there.
 */
using UnityEngine;

public class ParticlesDisplayer : MonoBehaviour
{
	public RectTransform imageTransform;
	public ParticlesPlayer player;


	public void ResetPosition ()
	{
		imageTransform.anchoredPosition = Vector2.zero;
	}


	public void MoveToPosition (Vector3 pos)
	{
		imageTransform.position = pos;
	}


	public void ShowParticles (int count,Vector3 pos, Material material)
	{
		MoveToPosition (pos);
		player.ShowParticles (count);
		player.SetParticlesMaterial (material);
	}
}
