using UnityEngine;

/// <summary>
/// A skin: the material put on the character's mesh and the icon shown for it.
/// </summary>
public class CharacterInfo : ScriptableObject
{
    public Material skinMaterial;
    public Sprite icon;
}
