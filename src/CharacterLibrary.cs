/*
 * Asset that holds CharacterData entries edited in the Inspector and finds one by CharacterType.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
[CreateAssetMenu(fileName = "CharacterLibrary", menuName = "Hadoken/CharacterLibrary", order = 1)]
public class CharacterLibrary : ScriptableObject {
    [SerializeField]
    public List<CharacterData> characterDataList;

    public CharacterData GetCharacter(CharacterType characterType)
    {
        // Searches backward, so when two entries share a type the last one is returned; returns
        // null when no entry matches.
        for (int i = characterDataList.Count - 1; i >= 0; i--)
        {
            if (characterDataList[i].characterType == characterType)
            {
                return characterDataList[i];
            }
        }
        return null;
    }

}
