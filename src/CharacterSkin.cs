/*
 * Applies a skin material to the child skinned mesh, using either a random skin or the saved
 * selection. Skins are loaded from the Resources "Skins" folder the first time they are needed,
 * and the selected index is read from PlayerPrefs under "selectedSkin", defaulting to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkin : MonoBehaviour
{
    [HideInInspector]
    public CharacterInfo skin;
    public bool randomSkin = true;

    private SkinnedMeshRenderer skinnedMesh;
    List<CharacterInfo> skinList = new List<CharacterInfo>();
    private CharacterSkin character;
    private int selected = 0;

    public void Init()
    {
        skinnedMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // Loads the list only once, so later Init calls reuse it.
        if(skinList.Count < 1)
        {
            InitSkinList();
        }

        if (randomSkin) RandomSkin();
        else SetUp(skinList[selected]);
    }

    void InitSkinList()
    {
        character = FindObjectOfType<CharacterSkin>();
        Object[] skinObjs = Resources.LoadAll("Skins");
        foreach (var skin in skinObjs)
        {
            skinList.Add((CharacterInfo)skin);
        }
        selected = PlayerPrefs.GetInt("selectedSkin", 0);
    }

    public void SetUp(CharacterInfo newSkin)
    {
        // A null argument keeps the current skin, so SetUp(null) reapplies the existing material.
        if (newSkin != null)
        {
            skin = newSkin;
        }

        if (skin != null)
        {
            // Looks up the renderer here because SetUp can be called before Init has cached it.
            if (skinnedMesh == null)
            {
                skinnedMesh = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            skinnedMesh.material = skin.skinMaterial;
        }
    }

    public void RandomSkin()
    {
        if (skinList.Count < 1)
        {
            InitSkinList();
        }

        // The upper bound is exclusive, so any index of the list can be picked.
        int random = Random.Range(0, skinList.Count);
        SetUp(skinList[random]);

    }
}
