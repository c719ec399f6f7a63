/*
 * Loads scenes by enum name or string, and records the active scene in lastScene before each load
 * so Initialize can return there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoaderManager
{
    public static string lastScene = string.Empty;
    
    public static void Load(SceneNameEnum sceneName)
    {
        Load(sceneName.ToString());
    }
    
    public static void Load(string sceneName)
    {
        lastScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName);
    }
}
