// The three gameplay scenes: City_set, Egypt_set_Baked and SeaSet.
using UnityEngine;

public static class Gameplay
{
    public static void Register()
    {
    }
}
