/*
 * Adds to an integer currency kept in PlayerPrefs under currencyPrefName; Instance holds the last
 * awoken controller.
 */
using UnityEngine;

public class RewardedVideoController : MonoBehaviour
{
    public static RewardedVideoController Instance;
    public string currencyPrefName = "Currency";

    void Awake()
    {
        Instance = this;
    }

    public void AddCurrency(int value)
    {
        PlayerPrefs.SetInt(currencyPrefName, PlayerPrefs.GetInt(currencyPrefName) + value);
    }
}
