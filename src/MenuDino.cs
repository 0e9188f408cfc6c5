/*
 * Plays footstep and roar sounds for the menu dinosaur.
 */
using UnityEngine;

public class MenuDino : MonoBehaviour
{
    AudioSource FootSteps;
    [SerializeField]
    AudioClip[] stepSounds;
    [SerializeField]
    AudioClip DinoRoar;
    [SerializeField]
    AudioSource DinoAudioSource;
    private void Awake()
    {
        FootSteps = GetComponent<AudioSource>();
        // The roar uses its own source, eight seconds after load, so it does not cut off steps.
        Invoke("PlayDinoRoar", 8f);
    }

    void PlayDinoRoar()
    {
        DinoAudioSource.clip = DinoRoar;
        DinoAudioSource.Play();
    }
    /// <summary>
    /// index must be within stepSounds.
    /// </summary>
    void DinoStep(int index)
    {
        FootSteps.clip = stepSounds[index];
        FootSteps.Play();
    }
}
