/*
 * Holds per-skin data on each skin prefab: the display name the shop shows, and a material.
 */
using UnityEngine;

public class str_name : MonoBehaviour
{
    public string skinName;
    public Material mat_ps;
}
