/*
 * Defines an asset, created from the editor menu, that holds a list of dinosaur records: a name,
 * three integer stats and a description edited in a 5–15 line text area.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="DinosaurDetails",menuName = "DinosaurDetails",order = -1)]
public class DinosaurDetailsObject : ScriptableObject
{
    public List<DinosuarDetails> dinosaurDetails = new List<DinosuarDetails>();
}

[System.Serializable]
public class DinosuarDetails
{
    public string DinoName;
    public int AttackValue;
    public int LifeSpanValue;
    public int SpeedValue;
    [TextArea(5,15)]
    public string DinoDetails;
}
