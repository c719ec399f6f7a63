/*
 * Asset holding the powerup settings. GetPowerup scans from the end, so with duplicate types the
 * last entry wins, and an absent type gives null.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PowerupLibrary", menuName = "Hadoken/PowerupLibrary", order = 1)]
public class PowerupLibrary : ScriptableObject {
    [SerializeField]
    public List<PowerupData> powerupDataList;
    public PowerupData GetPowerup(PowerupType powerupType)
    {
        for (int i = powerupDataList.Count - 1; i >= 0; i--)
        {
            if (powerupDataList[i].powerupType == powerupType)
            {
                return powerupDataList[i];
            }
        }
        return null;
    }
}
