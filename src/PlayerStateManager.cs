/*
 * Tracks the player's Idle, Shot and Dead states and drives the matching Animator clips, shot
 * sound and smoke. PlayShot and StartIdleAnim switch between shooting and idle. StartDead marks
 * the player Dead, hides the player object, and spawns a dummy in its place. The dummy gets the
 * colour, the current face and item sprites, and a colour-change face sprite, and runs its
 * PlayerDeathManager animation. DestroyDummy undoes this by reactivating the player and removing
 * the dummy, so it belongs after PlayDeadByPieces.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour {

    public enum PlayerState {
		Idle,
        Moving,
		Shot,
		Dead
	}

    public AudioSource audioSource;
    public AudioClip audioShotClip;
	public PlayerState state;
	public GameObject player;
    public GameObject playerDummyPrefab;
    private GameObject playerDummy;
    public GameObject gunSmoke;
	public Animator smokeTrailAnimator;

    void Start() {
        state = PlayerState.Idle;
    }

	public bool IsDead() {
		return state == PlayerState.Dead;
	}

	private void HidePlayer() {
		player.SetActive (false);
	}

    public void PlayDeadByPieces(Color color, int faceIndex) {
		HidePlayer();

		playerDummy = Instantiate(playerDummyPrefab);
		// Sharing the player's parent keeps the dummy in the same hierarchy; position is then set
		// in world space.
		playerDummy.transform.parent = player.transform.parent;
		playerDummy.transform.position = player.transform.position;

        // A negative x scale means the player is mirrored, so the dummy's x scale is flipped to face
        // the same way.
        Vector3 dummyScale = playerDummy.transform.localScale;
        playerDummy.transform.localScale = (player.transform.localScale.x < 0) ? new Vector3(-dummyScale.x, dummyScale.y, dummyScale.z) : dummyScale;

        // The sprites are read from the Player's face and item renderers at this moment, so the
        // dummy shows what the player last displayed.
        playerDummy.GetComponent<PlayerDeathManager>().StartAnimation(color,
                                                                      player.GetComponent<Player>().faceGO.GetComponent<SpriteRenderer>().sprite,
                                                                      player.GetComponent<Player>().itemGO.GetComponent<SpriteRenderer>().sprite,
                                                                      FacesManager.Manager.SpriteFaceChangeColor(faceIndex));
    }

    public void DestroyDummy() {
        player.SetActive(true);
        Destroy(playerDummy);
        // Clearing the field keeps no reference to the destroyed object.
        playerDummy = null;
    }

	public void StartIdleAnim() {
        // On an inactive object, nothing changes, including state.
        if (!gameObject.activeSelf) {
            return;
        }
		state = PlayerState.Idle;
        GetComponent<Animator>().Play("Player_Idle_Anim");
        gunSmoke.SetActive(false);
	}

    public void StartDead(Color color, int faceIndex) {
		state = PlayerState.Dead;
		PlayDeadByPieces(color, faceIndex);
	}

	public void PlayShot() {
		// Repeated calls while shooting are ignored, so the sound and smoke are not restarted.
		// Only StartIdleAnim or StartDead move state out of Shot.
		if (state == PlayerState.Shot) {
			return;
		}
		state = PlayerState.Shot;

		GetComponent<Animator> ().Play("Player_Shot_Anim");
        PlayShotSound();
        gunSmoke.SetActive(true);
        gunSmoke.GetComponent<Animator>().Play("Floor_Shot_Animation");
		smokeTrailAnimator.Play("SmokeTrailAnim");
    }

	void CreateHit() {
		Vector3 localPosition = gameObject.transform.localPosition;
		// The "Hit" prefab is loaded from Resources on every call.
		GameObject fade = Instantiate(Resources.Load("Hit")) as GameObject;
		fade.transform.parent = gameObject.transform.parent;
		fade.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z);
		// The object is removed after the length of its Animator's current layer-0 state, so it
		// lives for one play of that clip.
		Destroy (fade, fade.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length);
	}

    void PlayShotSound() {
        audioSource.clip = audioShotClip;
        audioSource.Play();
    }
}
