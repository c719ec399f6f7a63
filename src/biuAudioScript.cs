/*
 * Plays this character's sound effects through the object's AudioSource, choosing the clip and its
 * Inspector volume by the string key given to playSound. Nothing plays while
 * GameControllerScript.getMuteSFX returns true. Awake looks up the AudioSource and the tagged
 * GameController object once, so both must exist by then.
 */
using UnityEngine;

public class biuAudioScript : MonoBehaviour {
    
    public AudioClip ngedenSound;
    public AudioClip cutinSound;
    public AudioClip nejiSummonSound;
    public AudioClip nejiPunchSound;
    public AudioClip damagedSound;
    public AudioClip zigzagBoomSound;
    public AudioClip defendSound;
    public AudioClip hadokSound;
    public AudioClip throwIjoSound;
    public AudioClip barrierMentalSound;

    public float ngedenVol;
    public float cutinVol;
    public float nejiSummonVol;
    public float nejiPunchVol;
    public float damagedVol;
    public float zigzagBoomVol;
    public float defendVol;
    public float hadokVol;
    public float throwIjoVol;
    public float barrierMentalVol;
    private GameObject game;
    private AudioSource source;
    /// <summary>
    /// FindGameObjectWithTag returns null when no object carries the tag, which leaves game unset
    /// for playSound.
    /// </summary>
    void Awake()
    {
        source = GetComponent<AudioSource>();
        game = GameObject.FindGameObjectWithTag("GameController");
    }
    public void playSound(string what)
    {

        // The controller component is fetched on every call, so the mute flag is read fresh each
        // time.
        if (!game.GetComponent<GameControllerScript>().getMuteSFX())
        {
            // There are ten separate key checks. Keys are case-sensitive and spelled as written
            // (for example "nejiSummon" but "barriermental"), and a key that matches none of them
            // plays nothing.
            if (what == "hadok")
            {
                source.PlayOneShot(hadokSound, hadokVol);
            }
            if (what == "throw")
            {
                source.PlayOneShot(throwIjoSound, throwIjoVol);
            }
            if (what == "ngeden")
            {
                source.PlayOneShot(ngedenSound, ngedenVol);
            }
            if(what == "barriermental")
            {
                source.PlayOneShot(barrierMentalSound, barrierMentalVol);
            }
            if (what == "cutin")
            {
                source.PlayOneShot(cutinSound, cutinVol);
            }
            if (what == "defend")
            {
                source.PlayOneShot(defendSound, defendVol);
            }
            if (what == "nejiSummon")
            {
                source.PlayOneShot(nejiSummonSound, nejiSummonVol);
            }
            if (what == "nejiPunch")
            {
                source.PlayOneShot(nejiPunchSound, nejiPunchVol);
            }
            if (what == "zigzag")
            {
                source.PlayOneShot(zigzagBoomSound, zigzagBoomVol);
            }
            if (what == "damaged")
            {
                source.PlayOneShot(damagedSound, damagedVol);
            }

        }           
    }
	
}
