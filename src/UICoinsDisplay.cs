/*
 * Shows the saved coin count on load; UpdateCoins only rewrites the text and leaves the coins
 * field unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinsDisplay : MonoBehaviour
{
    public static UICoinsDisplay instance;
    public Text coinsText;

    int coins;

    private void Awake()
    {
        instance = this;

        coins = PlayerPrefs.GetInt("coins", 0);

        UpdateCoins(coins);
    }

    public void UpdateCoins(int amount)
    {
        coinsText.text = amount.ToString();
       
    }
}
