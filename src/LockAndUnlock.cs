/*
 * Drives one shop entry. A tap, meaning press and release under 3 pixels apart, buys a locked bird
 * or selects an owned one. A purchase checks coins "CN" against ContentCtrl.Price, saves the new
 * state and balance, updates the title and places an unlocked copy over the entry. With too few
 * coins it plays an error sound and fades the entry in over 0.5 s while BackCtrl is blocked.
 * Selecting saves "CurBird" and slides the shop back.
 */
using UnityEngine;
using System.Collections;

public class LockAndUnlock : MonoBehaviour {
    public static bool alive = true;
    private tk2dSprite MyPic;
    private Vector3 f, l;
    void OnEnable()
    {
        MyPic = GetComponent<tk2dSprite>();
        StartCoroutine(Wait());
    }

    void OnDisable()
    {
        // Stops the Wait loop while disabled; OnEnable starts a fresh one on the next spawn.
        StopAllCoroutines();
    }
    /// <summary>
    /// Polls once per frame; once alive goes false, the entry returns to its pool.
    /// </summary>
    IEnumerator Wait()
    {
        while(alive)
        {
            yield return 0;
        }

        this.Recycle();
    }
    void OnMouseDown()
    {
        f = Input.mousePosition;
    }
    void OnMouseUp()
    {
        l = Input.mousePosition;
        // Distance in screen pixels; a move of 3 or more counts as a scroll drag and does nothing.
        if((f - l).magnitude < 3)
        {
            Do(name);
        }else{
            return;
        }
    }

    void Do(string Index)
    {
        // The object name is the bird index ContentCtrl assigned; a non-numeric name makes
        // int.Parse throw.
        int index = int.Parse(Index);
        int Money = PlayerPrefs.GetInt("CN");
        int CurState = PlayerPrefs.GetInt("B" + Index);
        int price = ContentCtrl.Price[index];
        if (CurState == 1)
        {
            if (Money >= price)
            {
                SoundCtrl.Instance.Play_Purchase();
                Money -= price;
                PlayerPrefs.SetInt("B" + Index, 2);
                PlayerPrefs.SetInt("CN", Money);
                ContentCtrl.Instance.Tittle.GetComponentsInChildren<tk2dTextMesh>()[1].text = Money.ToString();
                // The copy is instantiated rather than spawned and sits 0.05 lower on z than this
                // entry.
                tk2dSprite t = Instantiate(ContentCtrl.Instance.UnLockPrefab) as tk2dSprite;
                t.transform.parent = ContentCtrl.Instance.transform;
                t.transform.localPosition = transform.localPosition + new Vector3(0, 0, -0.05f);
                t.GetComponentInChildren<tk2dSpriteAnimator>().Play("b" + (index + 1).ToString());
                t.name = Index;
            }
            else
            {
                // Blocks BackCtrl until AlphaEnd, so the shop cannot close during the error fade.
                BackCtrl.allow = false;
                SoundCtrl.Instance.Play_Error();
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "UpdateAlpha", "onupdatetarget", gameObject, "oncomplete", "AlphaEnd", "oncompletetarget", gameObject));
            }
        }else if(CurState == 2){
            PlayerPrefs.SetInt("CurBird", index);
            E_BtControl.Instance.ScrollMoveBack();
        }
    }

    void UpdateAlpha(float val)
    {
        MyPic.color = new Color(1, 1, 1, val);
    }

    void AlphaEnd()
    {
        BackCtrl.allow = true;
    }
}
