using UnityEngine;

public class BestScore : MonoBehaviour
{
    public static BestScore Instance;
    public UILabel currentScoreLabel;
    public UILabel bestScoreLabel;
    public string bestScorePrefName = "BestScore";

    void Awake()
    {
        Instance = this;
    }

    public void UpdateCurrentScore(int value)
    {
        currentScoreLabel.text = value.ToString();
    }

    /// <summary>
    /// Keeps the higher of the stored record and value, and shows it.
    /// </summary>
    public void SaveRecords(int value)
    {
        int best = Mathf.Max(PlayerPrefs.GetInt(bestScorePrefName), value);
        PlayerPrefs.SetInt(bestScorePrefName, best);
        bestScoreLabel.text = best.ToString();
    }
}
