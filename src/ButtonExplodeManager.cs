/*
 * Runs a one-shot burst of the particle objects listed in particles, which together make up an
 * exploding button. Each public call tints every particle, either with one colour or with a random
 * pick per particle, and pushes it with a random force and spin. The Invert variants also flip
 * each body's gravity and bias the push the other way. Every call starts its own timer, after
 * which this whole object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonExplodeManager : MonoBehaviour
{
    /// <summary>
    /// Every entry must carry both an Image and a Rigidbody2D; both are fetched without a null
    /// check.
    /// </summary>
    public GameObject[] particles;
    public float timeToDestroy = 3.0f;

    void Start()
    {
        
    }

    /// <summary>
    /// Waits timeToDestroy seconds and then destroys this object. A second StartExplode call starts
    /// a second timer, but the first one to finish already removes the object.
    /// </summary>
    IEnumerator DestroyAll() {
        yield return new WaitForSeconds(timeToDestroy);

        Destroy(this.gameObject);
    }

    public void StartExplode(Color color) {
        StartCoroutine( DestroyAll() );

        for( int i = 0; i < particles.Length; i++ ) {
            particles[i].GetComponent<Image>().color = color;
            Rigidbody2D rb2d = particles[i].GetComponent<Rigidbody2D>();

            // The x push is drawn from -4000 to 4000. The y push is drawn from -1000 to 5000, so
            // most bursts lean upward.
            Vector2 forceVector = new Vector2(Random.Range(-4000.0f, 4000.0f), Random.Range(-1000.0f, 5000.0f));
            float torqueValue = Random.Range(20.0f, 360.0f);

            rb2d.AddForce(forceVector);
            rb2d.AddTorque(torqueValue);
        }
    }

    public void StartExplodeInvert(Color color) {
        StartCoroutine( DestroyAll() );

        for( int i = 0; i < particles.Length; i++ ) {
            particles[i].GetComponent<Image>().color = color;
            Rigidbody2D rb2d = particles[i].GetComponent<Rigidbody2D>();

            // The y bounds are the mirror of StartExplode's, spanning -5000 to 1000, so pushes
            // lean downward. Together with the negated gravity below, the particles drift up
            // afterwards.
            Vector2 forceVector = new Vector2(Random.Range(-4000.0f, 4000.0f), Random.Range(1000.0f, -5000.0f));
            float torqueValue = Random.Range(20.0f, 360.0f);
			// Negates the body's current value, so a gravityScale of 1 becomes -1.
			rb2d.gravityScale = rb2d.gravityScale * (-1);
            rb2d.AddForce(forceVector);
            rb2d.AddTorque(torqueValue);
        }
    }

    public void StartExplode(Color[] colors) {
        StartCoroutine( DestroyAll() );

        for( int i = 0; i < particles.Length; i++ ) {
            // Random.Range with ints excludes the upper bound, so each index falls from 0 to
            // Length-1. colors must not be empty.
            particles[i].GetComponent<Image>().color = colors[Random.Range(0, colors.Length)];
            Rigidbody2D rb2d = particles[i].GetComponent<Rigidbody2D>();

            Vector2 forceVector = new Vector2(Random.Range(-4000.0f, 4000.0f), Random.Range(-1000.0f, 5000.0f));
            float torqueValue = Random.Range(20.0f, 360.0f);

            rb2d.AddForce(forceVector);
            rb2d.AddTorque(torqueValue);
        }
    }

	public void StartExplodeInvert(Color[] colors) {
        StartCoroutine( DestroyAll() );

        for( int i = 0; i < particles.Length; i++ ) {
            particles[i].GetComponent<Image>().color = colors[Random.Range(0, colors.Length)];
            Rigidbody2D rb2d = particles[i].GetComponent<Rigidbody2D>();

            Vector2 forceVector = new Vector2(Random.Range(-4000.0f, 4000.0f), Random.Range(1000.0f, -5000.0f));
            float torqueValue = Random.Range(20.0f, 360.0f);
			rb2d.gravityScale = rb2d.gravityScale * (-1);
            rb2d.AddForce(forceVector);
            rb2d.AddTorque(torqueValue);
        }
    }
}
