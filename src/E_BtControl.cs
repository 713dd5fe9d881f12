/*
 * Handles the menu and end-screen buttons and the shop scroll area. Replay fades the camera and
 * resets the round: it hides the end layer and its buttons, restores title and menu visuals,
 * zeroes the score and calls Clear on the snails, colours, bird, candy and statistics. Shop_Click
 * blocks play taps, hides the menu panels and slides the scroll in to local x = -42.
 * ScrollMoveBack slides it out to -145, then AnimEnd and Delay recycle the entries and restore the
 * menu. Sound toggles and saves the sound state, and Pause toggles time scale.
 */
using UnityEngine;

public class E_BtControl : MonoBehaviour
{
    public static E_BtControl Instance;
    public Transform EndLayer;
    public Transform FuncLayer;
    public tk2dSlicedSprite ShopPic;
    public tk2dSlicedSprite SoundPic;
    public Transform Shop, Sound;
    public tk2dSprite GT, OT;
    public tk2dTextMesh Score;
    public Transform Bird, E_Score, Share, Replay;
    public tk2dSlicedSprite ReplayPic, ScorePic, SharePic;
    public Transform DataField;
    public Transform ScrollArea, AllScore, AllBird;
    public Transform Content;

    void Awake()
    {
        Instance = this;
    }

    void Share_Click()
    {
        SoundCtrl.Instance.Play_Button();
        EasySDK.CallShare("保证停不下来！大家来看看我新买的鸟吧，哈哈~");
    }

    void Replay_Click()
    {
        SoundCtrl.Instance.Play_Button();
        // The fade object must exist before CameraFadeFrom can animate it.
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(iTween.Hash("amount", 0.5f, "time", 0.3f));
        
        Reset();
    }

    void Reset()
    {
        EndLayer.gameObject.SetActive(false);
        E_Score.gameObject.SetActive(false);
        Share.gameObject.SetActive(false);
        Replay.gameObject.SetActive(false);
        // Colliders stay off until EndLayerCtrl finishes its fades, so the hidden buttons cannot
        // be hit.
        Replay.collider.enabled = Share.collider.enabled = false;
        ReplayPic.color = ScorePic.color = SharePic.color = new Color(1, 1, 1, 0);
        // Alpha 1 undoes the title fade that ClickBackCtrl's GS runs at game start.
        ShopPic.color = SoundPic.color = OT.color = GT.color = new Color(1, 1, 1, 1);
        Shop.collider.enabled = Sound.collider.enabled = true;
        FuncLayer.gameObject.SetActive(true);
        Score.color = new Color(Score.color.r, Score.color.g, Score.color.b, 0);

        SceneController.Instance.Score = 0;
        Score.text = "00";

        MakeSnail2.Instance.Clear();
        MakeSnail.Instance.Clear();
        ColorCtrl.Instance.Clear();
        BirdCtrl.Instance.Clear();
        
        // Re-enables taps; ClickBackCtrl's begin is false after game over, so the next tap starts
        // a new game.
        ClickBackCtrl.Instance.allow = true;
        CandyCtrl.Instance.Clear();

        SnailCtrl.IsOver = true;
        StatisticData.Instance.Clear();
    }

    void Shop_Click()
    {
        SoundCtrl.Instance.Play_Button();
        // Stops taps in the shop from also starting the game or making the bird jump.
        ClickBackCtrl.Instance.allow = false;
        DataField.gameObject.SetActive(false);
        FuncLayer.gameObject.SetActive(false);
        AllScore.gameObject.SetActive(false);
        AllBird.gameObject.SetActive(false);
        ScrollArea.gameObject.SetActive(true);
        iTween.MoveTo(ScrollArea.gameObject, iTween.Hash("x", -42, "time", 0.3f, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
    }

    public void ScrollMoveBack()
    {
        SoundCtrl.Instance.Play_Button();
        iTween.MoveTo(ScrollArea.gameObject, iTween.Hash("x", -145, "time", 0.3f, "easeType", iTween.EaseType.easeInOutSine, "islocal", true, "oncomplete", "AnimEnd", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Clearing alive makes every shop entry's Wait loop recycle it. Delay sets alive back to true
    /// only 0.05 s later, so entries spawned on the next opening are not recycled.
    /// </summary>
    void AnimEnd()
    {
        LockAndUnlock.alive = false;
        Invoke("Delay",0.05f);
    }

    void Delay()
    {
        // Resets the list's scroll offset before the menu returns.
        Content.transform.localPosition = new Vector3(0, 0, -0.1f);
        DataField.gameObject.SetActive(true);
        FuncLayer.gameObject.SetActive(true);
        AllScore.gameObject.SetActive(true);
        AllBird.gameObject.SetActive(true);
        ScrollArea.gameObject.SetActive(false);
        ClickBackCtrl.Instance.allow = true;
        LockAndUnlock.alive = true;
    }

    void Sound_Click()
    {
        bool isOn = SoundCtrl.Instance.SoundState;
        SoundCtrl.Instance.SoundState = !isOn;
        // Saves 2 when sound was on before the toggle and is now off, 1 when it is now on.
        PlayerPrefs.SetInt("SoundState", isOn ? 2 : 1);
        SoundCtrl.Instance.Play_Button();
    }

    void Pause_Click()
    {
        // Toggles between 0 and 1; any other time scale becomes 1.
        if(Time.timeScale == 1)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }
}
