using UnityEngine;

public class SnailCtrl : MonoBehaviour
{
    /// <summary>
    /// False from GameStart until a shell ends the round, so the round ends only once.
    /// </summary>
    public static bool IsOver = true;

    void OnEnable()
    {
        GameEventCtrl.GameStart += GS;
    }

    void OnDisable()
    {
        GameEventCtrl.GameStart -= GS;
    }

    void GS()
    {
        IsOver = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(!IsOver && other.GetComponent<BirdCtrl>() != null)
        {
            IsOver = true;
            GameEventCtrl.TriggerGameOver();
        }
    }
}
