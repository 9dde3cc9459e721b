/*
 * A component that only keeps a reference to an AudioSource in gameSound.
 */
using UnityEngine;

public class Audio_Animation : MonoBehaviour
{
    public AudioSource gameSound;
}
