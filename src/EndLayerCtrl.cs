/*
 * Reveals the end screen step by step each time it is enabled. The score fades in over 0.3 s; its
 * completion shows the data panel and Share and fades Share in, whose completion shows and fades
 * in Replay. Each tween's oncomplete starts the next, and the Replay and Share colliders turn on
 * only after the last, so neither can be pressed mid-animation.
 */
using UnityEngine;

public class EndLayerCtrl : MonoBehaviour {
    public Transform Replay,Score,Share;
    public tk2dSlicedSprite ReplayPic, ScorePic, SharePic;
    public Transform DataField;

    void OnEnable()
    {
        Score.gameObject.SetActive(true);
        // The tween runs on ScorePic's object while its callbacks go to this object.
        iTween.ValueTo(ScorePic.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic, "onupdate", "ScoreUpdate", "onupdatetarget", gameObject, "oncomplete", "ScoreEnd", "oncompletetarget", gameObject));
    }

    void ScoreUpdate(float val)
    {
        ScorePic.color = new Color(1, 1, 1, val);
    }

    void ScoreEnd()
    {
        DataField.gameObject.SetActive(true);
        Share.gameObject.SetActive(true);
        iTween.ValueTo(SharePic.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic, "onupdate", "ShareUpdate", "onupdatetarget", gameObject, "oncomplete", "ShareEnd", "oncompletetarget", gameObject));
    }

    void ShareUpdate(float val)
    {
        SharePic.color = new Color(1, 1, 1, val);
    }

    void ShareEnd()
    {
        Replay.gameObject.SetActive(true);
        iTween.ValueTo(ReplayPic.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic, "onupdate", "ReplayUpdate", "onupdatetarget", gameObject, "oncomplete", "ReplayEnd", "oncompletetarget", gameObject));
    }

    void ReplayUpdate(float val)
    {
        ReplayPic.color = new Color(1, 1, 1, val);
    }

    void ReplayEnd()
    {
        Replay.collider.enabled = Share.collider.enabled = true;
    }
}
