/*
 * Moves a UI marker along a progress bar each frame by setting both anchors' x to the target's
 * normalized track position and zeroing the offset. SetUp must assign the target before Update
 * runs, and also sets the icon, colour and scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tracker : MonoBehaviour
{
    [SerializeField] Image image;

    float value;
    Vector2 minAnchor;
    Vector2 maxAnchor;
    CharacterController target;
    RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Height comes from the player count, e.g. 3 players gives 0.3 * 3 + 0.3 = 1.2.
        minAnchor.y = 0.3f * GameManager.instance.players.Count + 0.3f;
        maxAnchor.y = 0.3f * GameManager.instance.players.Count + 0.3f;
    }

    private void Update()
    {
        value = target.GetCurrentPosNormilized();
        minAnchor.x = value;
        maxAnchor.x = value;
        rectTransform.anchorMin = minAnchor;
        rectTransform.anchorMax = maxAnchor;
        rectTransform.anchoredPosition = Vector2.zero;
    }

    public void SetUp(CharacterController newTarget,CharacterInfo skin, float sizeMultiplyier)
    {
        target = newTarget;
        image.sprite = skin.icon;
        image.color = skin.skinMaterial.GetColor("_ColorHigh");
        rectTransform.localScale = Vector3.one * sizeMultiplyier;
    }
}
