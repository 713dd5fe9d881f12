using UnityEngine;
using System.Collections.Generic;

public class BirdCtrl : MonoBehaviour
{
    public static BirdCtrl Instance;
    public Vector3 v;
    public float Gravity;
    /// <summary>
    /// The bird turns at x ±WallX, where its collider already overlaps the side shells at ±43.7.
    /// </summary>
    public float WallX;
    /// <summary>
    /// Below this y the dead bird is out of sight and the end layer shows.
    /// </summary>
    public float OutY;
    private Vector3 startPos;
    private bool fly, die;

    void Awake()
    {
        Instance = this;
        startPos = transform.localPosition;
    }

    void OnEnable()
    {
        GameEventCtrl.GameStart += GS;
        GameEventCtrl.GameOver += GO;
    }

    void OnDisable()
    {
        GameEventCtrl.GameStart -= GS;
        GameEventCtrl.GameOver -= GO;
    }

    void Start()
    {
        ShowBird();
    }

    void GS()
    {
        fly = true;
        die = false;
        ShowBird();
    }

    void GO()
    {
        die = true;
        v = SceneController.Instance.Bird_Die_v;
    }

    void ShowBird()
    {
        // The shop stores the chosen bird; bird i plays clip "b" + (i + 1), as in ContentCtrl.
        GetComponent<tk2dSpriteAnimator>().Play("b" + (PlayerPrefs.GetInt("CurBird") + 1).ToString());
    }

	void Update () {
        if(!fly)
            return;
        v.y -= Gravity * Time.deltaTime;
        transform.localPosition += v * Time.deltaTime;
        float x = transform.localPosition.x;

        // A dead bird falls through everything without turning or scoring.
        if(die)
        {
            if(transform.localPosition.y < OutY)
            {
                fly = false;
                E_BtControl.Instance.EndLayer.gameObject.SetActive(true);
            }
        }
        else if(v.x > 0 ? x >= WallX : x <= -WallX)
        {
            // 1 is the left wall and 2 the right, as MakeSnail2.Shut and CandyAppear take them.
            int wall = v.x > 0 ? 2 : 1;
            v.x = -v.x;
            SceneController.Instance.AddScore();
            MakeSnail2.Instance.Shut(wall);

            // Shells on the other wall: more as the score grows, at most ten picks of eleven.
            List<tk2dSprite> other = wall == 2 ? MakeSnail2.Instance.L_Snail : MakeSnail2.Instance.R_Snail;
            for(int i = 0; i < 2 + SceneController.Instance.Score / 5 && i < 10; i ++)
            {
                other[Random.Range(0, other.Count)].gameObject.SetActive(true);
            }

            if(!SceneController.Instance.Candy.gameObject.activeSelf)
                SceneController.Instance.CandyAppear(3 - wall);
        }
	}

    /// <summary>
    /// Back at the start place, still, as in the menu.
    /// </summary>
    public void Clear()
    {
        fly = die = false;
        v = Vector3.zero;
        transform.localPosition = startPos;
    }
}
