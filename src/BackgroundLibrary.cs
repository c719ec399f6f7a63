/*
 * Asset that holds BackgroundData entries edited in the Inspector and finds one by type.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "BackgroundLibrary", menuName = "Hadoken/BackgroundLibrary", order = 1)]
public class BackgroundLibrary : ScriptableObject {
    [SerializeField]
    public List<BackgroundData> backgroundDataList;
    public BackgroundData GetBackground(BackgroundType backgroundType)
    {
        // Scans from the end, so when two entries share a type the last one is returned; returns
        // null when no entry matches.
        for (int i = backgroundDataList.Count - 1; i >= 0; i--)
        {
            if (backgroundDataList[i].backgroundType == backgroundType)
            {
                return backgroundDataList[i];
            }
        }
        return null;
    }
}
