/*
 * Styles one leaderboard row. First place shows the first-place image with place colours, a dead
 * row shows the dead image and the line animation object with dead colours, and any other row
 * shows its place number. The player highlight is applied last, so it overrides the panel and text
 * colours of whichever case ran.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILeaderInfo : MonoBehaviour
{
    [System.Serializable]
    public class ColorSet
    {
        public Color panelColor;
        public Color textColor;
    }

    [System.Serializable]
    public class ColorSets
    {
        public ColorSet player;
        public ColorSet place;
        public ColorSet dead;
    }

    [Header("UI parts")]
    public Image mainPanel;
    public Text placeText;
    public Text nameText;
    public Image firstImage;
    public Image deadImage;
    public Animator lineAnim;

    [Space]
    public ColorSets colorSets;

    public void SetLeaderInfo(int place,string playerName, bool dead, bool isPlayer)
    {
        // Place 1 is checked before dead, so it wins over dead, and it sets no text colour,
        // leaving nameText with whatever colour it had.
        if(place == 1)
        {
            firstImage.gameObject.SetActive(true);
            placeText.gameObject.SetActive(false);
            deadImage.gameObject.SetActive(false);

            mainPanel.color = colorSets.place.panelColor;
            nameText.text = playerName;
        }
        else if (dead)
        {
            firstImage.gameObject.SetActive(false);
            placeText.gameObject.SetActive(false);
            deadImage.gameObject.SetActive(true);
            lineAnim.gameObject.SetActive(true);

            mainPanel.color = colorSets.dead.panelColor;
            nameText.color = colorSets.dead.textColor;
            nameText.text = playerName;
        }
        else
        {
            firstImage.gameObject.SetActive(false);
            placeText.gameObject.SetActive(true);
            deadImage.gameObject.SetActive(false);

            mainPanel.color = colorSets.place.panelColor;
            nameText.color = colorSets.place.textColor;
            nameText.text = playerName;

            placeText.text = place.ToString();
        }

        // Runs after the branches so the player's colours win even on a dead or first-place row.
        if (isPlayer)
        {
            mainPanel.color = colorSets.player.panelColor;
            nameText.color = colorSets.player.textColor;
        }
    }
}
