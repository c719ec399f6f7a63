/*
 * Plays named sound effects through the AudioSource on the same object, unless the object tagged
 * GameController reports effects muted. Callers pass a string key, and playSound maps it to a clip
 * and its volume, which are set in the Inspector.
 */
using UnityEngine;

public class meaAudioScript : MonoBehaviour {
	public AudioClip ngedenSound, cutinSound, laserSound, damagedSound, poseLaser1Sound, poseLaser2Sound;
	public AudioClip kickBoomerangSound, callBoomerangSound, defendSound, hadokSound, throwIjoSound;
	public float ngedenVol,cutinVol,laserVol,damagedVol,poseLaser1Vol,poseLaser2Vol;
	public float kickBoomerangVol,callBoomerangVol,defendVol,hadokVol,throwIjoVol;
	private AudioSource source;
	private GameObject game;

	/// <summary>
	/// Both lookups are cached here, and playSound relies on both being set.
	/// </summary>
	void Awake () {
		source = GetComponent<AudioSource>();
		game = GameObject.FindGameObjectWithTag ("GameController");
	}

	/// <summary>
	/// Keys are compared exactly and case-sensitively. For example, "poselaser1" plays but
	/// "poseLaser1" plays nothing. Since all keys differ, at most one clip plays per call.
	/// </summary>
	public void playSound(string what) {
		// The mute flag is read on every call, so a change takes effect at once.
		if(!game.GetComponent<GameControllerScript>().getMuteSFX()){
			if (what == "hadok") {
				source.PlayOneShot (hadokSound,hadokVol);
			}

			// The key "throw" selects throwIjoSound.
			if (what == "throw") {
				source.PlayOneShot (throwIjoSound,throwIjoVol);
			}

			if(what == "ngeden"){
				source.PlayOneShot (ngedenSound,ngedenVol);
			}

			if(what == "cutin"){
				source.PlayOneShot (cutinSound,cutinVol);
			}


			if(what == "defend"){
				source.PlayOneShot (defendSound,defendVol);
			}

			if(what == "laser"){
				source.PlayOneShot (laserSound,laserVol);
			}

			if(what == "damaged"){
				source.PlayOneShot (damagedSound,damagedVol);
			}

			if(what == "poselaser1"){
				source.PlayOneShot (poseLaser1Sound,poseLaser1Vol);
			}

			if(what == "poselaser2"){
				source.PlayOneShot (poseLaser2Sound,poseLaser2Vol);
			}

			if(what == "kickBoomerang"){
				source.PlayOneShot (kickBoomerangSound,kickBoomerangVol);
			}

			if(what == "callBoomerang"){
				source.PlayOneShot (callBoomerangSound,callBoomerangVol);
			}

		}
		
	}
}
