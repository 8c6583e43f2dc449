// Stands in for the path animation plug-in (Jacovone.PathMagic): once played, currentPos runs from
// 0 to 1 over two seconds of game time, in Update. No path is drawn or followed.
namespace Jacovone
{
	public class PathMagic : UnityEngine.MonoBehaviour
	{
		const float Seconds = 2f;

		public float currentPos;
		bool playing;

		public void Rewind() { currentPos = 0f; }

		public void Play() { playing = true; }

		void Update()
		{
			if (!playing) return;
			currentPos = UnityEngine.Mathf.Min(1f, currentPos + UnityEngine.Time.deltaTime / Seconds);
			playing = currentPos < 1f;
		}
	}
}
