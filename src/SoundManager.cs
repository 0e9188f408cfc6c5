/*
 * Chooses the background music and level ambience from the active scene when it awakes, and stops
 * all of it before playing the level-complete or level-fail sound. The menu and selection scenes
 * each get their own clip. Any other scene picks its ambience from the gameplay scene name that
 * StaticVariables computes. Instance is cleared on destroy so it does not point at a destroyed
 * object.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [SerializeField]
    AudioMixerGroup ThemeAmbience;

    public AudioClip MenuBG;
    public AudioClip SelectionBG;
    public AudioClip[] GamePlayBG;

    [SerializeField]
    AudioClip DesertThemeMusic;

    [Header("Sound Sources")]
    public AudioSource BGSource;
    public AudioSource LevelComplete;
    public AudioSource LevelFail;
    [SerializeField]
    private AudioSource ButtonSource;

    [SerializeField]
    AudioSource CityThemeAmbience;

    [SerializeField]
    AudioSource EgyptThemeAmbience;

    [SerializeField]
    AudioSource SeaThemeAmbience;

    void Awake()
    {
        Instance = this;
        if (SceneManager.GetActiveScene().name == SceneNames.Menu)
        {
            BGSource.clip = MenuBG;
            BGSource.Play();
        }
        else if (SceneManager.GetActiveScene().name == SceneNames.DinoSelection)
        {
            BGSource.clip = SelectionBG;
            BGSource.Play();
        }
        else
        {
            SelectAmbience();
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }
    void SelectAmbience()
    {
        // Reading ReturnGamePlayScene also updates LevelPrefabIndex. Contains lets longer scene
        // names that include a set name still match, while a level outside all three lists yields
        // the menu name and no ambience plays.
        string loadedScene = StaticVariables.Instance.ReturnGamePlayScene;

        if (loadedScene.Contains(SceneNames.CityLevels))
            CityThemeAmbience.Play();
        else if (loadedScene.Contains(SceneNames.EgyptLevels))
        {
            EgyptThemeAmbience.Play();
            BGSource.clip = DesertThemeMusic;
            BGSource.Play();
        }
        else if (loadedScene.Contains(SceneNames.SeaLevels))
            SeaThemeAmbience.Play();
    }

    public void PlayLevelCompleteSound()
    {
        // Every music and ambience source is stopped first so the result sound plays on its own.
        if (BGSource.isPlaying)
            BGSource.Stop();

        if (SeaThemeAmbience.isPlaying)
            SeaThemeAmbience.Stop();

        if (CityThemeAmbience.isPlaying)
            CityThemeAmbience.Stop();

        if (EgyptThemeAmbience.isPlaying)
            EgyptThemeAmbience.Stop();

        LevelComplete.Play();
    }

    public void PlayLevelFailSound()
    {
        if (BGSource.isPlaying)
            BGSource.Stop();

        if (SeaThemeAmbience.isPlaying)
            SeaThemeAmbience.Stop();

        if (CityThemeAmbience.isPlaying)
            CityThemeAmbience.Stop();

        if (EgyptThemeAmbience.isPlaying)
            EgyptThemeAmbience.Stop();

        LevelFail.Play();
    }

    public void PlayButtonSound()
    {
        ButtonSource.Play();
    }
}
