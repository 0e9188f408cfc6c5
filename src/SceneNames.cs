/*
 * Holds the scene-name strings that StaticVariables returns for the selected level and that
 * SoundManager compares against the active scene.
 */
using UnityEngine;

public class SceneNames : MonoBehaviour
{
    public static string Menu = "Menu";

    public static string Loading = "Loading";
    public static string DinoSelection = "DinoSelection";

    public static string EgyptLevels = "Egypt_set_Baked";

    public static string CityLevels = "City_set";

    public static string SeaLevels = "SeaSet";
}
