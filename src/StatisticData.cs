/*
 * On each GameOver it saves the round's score as the best when it is higher, adds one to the play
 * count and redraws both text meshes from PlayerPrefs. Start draws the stored values once at the
 * beginning.
 */
using UnityEngine;

/// <summary>
/// The DataField panel: the best score and the number of rounds played, kept in PlayerPrefs.
/// </summary>
public class StatisticData : MonoBehaviour
{
    public static StatisticData Instance;
    public tk2dTextMesh BestScore, PlayTimes;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        GameEventCtrl.GameOver += GO;
    }

    void OnDisable()
    {
        GameEventCtrl.GameOver -= GO;
    }

    void Start()
    {
        Clear();
    }

    void GO()
    {
        int score = SceneController.Instance.Score;
        // Strictly higher: a tie keeps the stored best, and with no key yet GetInt gives 0.
        if(score > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", score);
        }
        PlayerPrefs.SetInt("PlayTimes", PlayerPrefs.GetInt("PlayTimes") + 1);
        Clear();
    }

    public void Clear()
    {
        BestScore.text = PlayerPrefs.GetInt("BestScore").ToString();
        PlayTimes.text = PlayerPrefs.GetInt("PlayTimes").ToString();
    }
}
