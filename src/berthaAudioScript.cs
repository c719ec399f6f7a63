/*
 * Plays sound effects on this object's AudioSource, choosing the clip by the string key passed to
 * playSound. Nothing plays while the GameController's GameControllerScript reports SFX as muted.
 * Awake caches both the source and the controller object, so playSound must not run before Awake.
 */
using UnityEngine;

public class berthaAudioScript : MonoBehaviour
{

    public AudioClip defendSound;
    public AudioClip hadokSound;
    public AudioClip throwIjoSound;
    public AudioClip damagedSound;
    public AudioClip ngedenSound;
    public AudioClip cutinSound;
    public AudioClip volimantulSound;
    public AudioClip smackSound;

    public float defendVol;
    public float hadokVol;
    public float throwIjoVol;
    public float ngedenVol;
    public float cutinVol;
    public float damagedVol;

    private AudioSource source;
    private GameObject game;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        // Needs an object tagged "GameController" in the scene when Awake runs; otherwise game
        // stays null and playSound throws on its first call.
        game = GameObject.FindGameObjectWithTag("GameController");
    }

    public void playSound(string what)
    {
        if (!game.GetComponent<GameControllerScript>().getMuteSFX())
        {
            // Each key is compared exactly and case-sensitively in its own if, and a key that
            // matches none of them plays nothing.
            if (what == "ngeden")
            {
                source.PlayOneShot(ngedenSound,ngedenVol);
            }

            if(what == "cutin")
            {
                source.PlayOneShot(cutinSound, cutinVol);
            }
            if (what == "defend")
            {
                source.PlayOneShot(defendSound, defendVol);
            }
            if (what == "hadok")
            {
                source.PlayOneShot(hadokSound, hadokVol);
            }
            if (what == "throw")
            {
                source.PlayOneShot(throwIjoSound, throwIjoVol);
            }
            if (what == "damaged")
            {
                source.PlayOneShot(damagedSound, damagedVol);
            }
            // The smack and volimantul clips play at a fixed full volume of 1 instead of an
            // Inspector volume.
            if (what== "volismack")
            {
                source.PlayOneShot(smackSound, 1);
            }
            if (what == "volimantul")
            {
                source.PlayOneShot(volimantulSound, 1);
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
