/*
 * Animates one bonus coin. A random physics push and spin fling it, and after a jittered delay it
 * glides to a target. It then reports arrival through the callback, hides, plays its sound and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//Controller for Coin bonus animation
public class CoinParticle : MonoBehaviour
{
    public UnityAction particleDidFinish;

    Vector3 destiny;
    AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Setup(Vector2 destiny, float timeToStartAnim, UnityAction callback)
    {
        this.destiny = destiny;
        particleDidFinish += callback;
        var rb = GetComponent<Rigidbody2D>();
        // Random.Range with ints excludes the maximum, so each force component lies in -1000..999.
        var pushForce = new Vector2(Random.Range(-1000, 1000), Random.Range(-1000, 1000));
        var torque = Random.Range(20.0f, 360.0f);
        rb.AddForce(pushForce);
        rb.AddTorque(torque);

        // The start delay varies by up to 0.25 seconds either way so coins arrive staggered; each
        // glide lasts 0.4 seconds.
        StartCoroutine(MoveToPosition(gameObject.transform, destiny, 0.4f, Random.Range(timeToStartAnim - 0.25f, timeToStartAnim + 0.25f)));
    }

    IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove, float timeToStartAnim)
    {
        yield return new WaitForSeconds(timeToStartAnim);
        // The glide starts from wherever physics has carried the coin by then; Vector3.Lerp clamps
        // t, so overshooting 1 on the last frame lands exactly on the target.
        var currentPos = transform.position;
        var t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            transform.position = Vector3.Lerp(currentPos, position, t);
            yield return null;
        }
        particleDidFinish();
        GetComponent<Image>().enabled = false;
        StartCoroutine(PlaySound());
    }

    IEnumerator PlaySound()
    {
        var timeToDestroy = audioSource.clip.length;
        audioSource.Play();
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(gameObject);
    }
}
