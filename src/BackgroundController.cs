/*
 * Holds a background's type and its NPC objects, both set in the Inspector.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public BackgroundType backgroundType;

    public GameObject[] npcs;
}
