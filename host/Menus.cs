// The Loading, Menu and DinoSelection scenes.
using UnityEngine;

public static class Menus
{
    public static void Register()
    {
    }
}
