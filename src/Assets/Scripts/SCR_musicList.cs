/*
 * Holds the clips that SCR_music picks by track index.
 */
using UnityEngine;

[System.Serializable]
public class SCR_musicList : MonoBehaviour
{
public AudioClip[] music;


public virtual void Awake () 
{
}
}
