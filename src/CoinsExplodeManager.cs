using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Animates up to the length of particles in coins, reports the first arrival once, and destroys
/// itself after enough arrivals.
/// </summary>
public class CoinsExplodeManager : MonoBehaviour {
    public CoinParticle[] particles;
    public float timeToAnimParticle = 0.75f;

    private int count = 0;
    private UnityAction ExplodeDidFinish;

    private bool callExplodedDidFinish = true;

    void Start () {
    }

    /// <summary>
    /// numParticles must not exceed particles.Length or indexing throws. Callbacks accumulate through
    /// +=, so each call adds another listener.
    /// </summary>
    public void StartExplode (Vector2 destiny, int numParticles, UnityAction callback) {
        if(callback != null){
            ExplodeDidFinish += callback;
        }

        for (var i = 0; i < numParticles; i++) {
            CoinParticle p = particles[i];
            p.gameObject.SetActive(true);
            p.Setup(destiny, timeToAnimParticle, ParticleDidFinish);
        }
    }

    private void ParticleDidFinish() {
        count++;

        // Listeners fire on the first coin arrival only, not after the last.
        if(callExplodedDidFinish){
            callExplodedDidFinish = false;
            if (ExplodeDidFinish != null) {
                ExplodeDidFinish();
            }
        }

        // Destruction waits for as many arrivals as the array holds; if numParticles was smaller,
        // this object is never destroyed here.
        if (count >= particles.Length) {
            Destroy(gameObject, 0.1f);
        }
    }
}
