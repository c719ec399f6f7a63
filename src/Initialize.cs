/*
 * Copies the inspector-assigned libraries into the static Library, loads save data and marks setup
 * done, then opens the Load scene or returns to the scene that sent it here.
 */
using UnityEngine;

public class Initialize : MonoBehaviour
{
	public CharacterLibrary characterLibrary;
	public PowerupLibrary powerupLibrary;
	public BackgroundLibrary backgroundLibrary;

	void Awake ()
	{
		Library.characterLibrary = characterLibrary;
		Library.powerupLibrary = powerupLibrary;
		Library.backgroundLibrary = backgroundLibrary;

        SaveDataManager.Load();
        Library.hasInitialized = true;
        
        // An empty lastScene means no earlier load happened in this session, so this is a cold
        // start.
        if(SceneLoaderManager.lastScene == string.Empty)
        {
            SceneLoaderManager.Load(SceneNameEnum.Load);
        }
        else
        {
            SceneLoaderManager.Load(SceneLoaderManager.lastScene);
        }
	}
}
