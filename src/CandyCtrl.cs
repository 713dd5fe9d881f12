using UnityEngine;

public class CandyCtrl : MonoBehaviour
{
    public static CandyCtrl Instance;

    // The candy starts live so that Instance is set, and hides until SceneController shows it.
    void Awake()
    {
        Instance = this;
        Clear();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<BirdCtrl>() != null)
        {
            Clear();
            // CN holds the coin total that the shop spends.
            PlayerPrefs.SetInt("CN", PlayerPrefs.GetInt("CN") + 1);
        }
    }

    public void Clear()
    {
        gameObject.SetActive(false);
    }
}
