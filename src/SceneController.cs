/*
 * Keeps the score and the candy spawn points. Awake fills CandyPos with 18 points, indices 0–8 at
 * x = -30 and 9–17 at x = 30, with y from -48 to 48 in steps of 12. The start and game-over events
 * switch whether AddScore counts. Every five points moves the colour index on, wrapping after ten.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneController : MonoBehaviour {
    public static SceneController Instance;
    public List<Vector3> CandyPos;
    public Transform Candy;
    private bool allow;
    public int Score;
    public tk2dTextMesh ScoreText;
    public Vector3 Bird_Die_v;


    public void CandyAppear(int tag)
    {
        if(tag == 1)
        {
            // Random.Range with ints excludes the maximum, so tag 1 picks indices 0–8 and tag 2
            // picks 9–17.
            Candy.localPosition = CandyPos[Random.Range(0, 9)];//9
        }else if(tag == 2)
        {
            Candy.localPosition = CandyPos[Random.Range(9, 18)];//18
        }
        // Any tag other than 1 or 2 still shows the candy at its previous position.
        Candy.gameObject.SetActive(true);
    }

	void Awake () {
        Instance = this;
        CandyPos = new List<Vector3>(18);
        for (int i = 0; i < 9; i++)
        {
            CandyPos.Add(new Vector3(-30, -48 + i * 12, -2.0f));
        }
        for (int i = 9; i < 18; i++)
        {
            CandyPos.Add(new Vector3(30, -48 + (i - 9) * 12, -2.0f));
        }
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

    void GS()
    {
        // The "00" format pads to two digits, e.g. 7 shows as "07".
        ScoreText.text = Score.ToString("00");
        ScoreText.color = new Color(ScoreText.color.r, ScoreText.color.g, ScoreText.color.b, 1f);
        allow = true;
    }

    void GO()
    {
        allow = false;
    }
	void Start () {
        Score = 0;
        allow = false;
	}

    public void AddScore()
    {
        if(allow)
        {
            Score++;
            ScoreText.text = Score.ToString("00");
            // E.g. Score 5 gives 1, 49 gives 9, 50 wraps to 0; BackChangeColor runs only when the
            // index changes.
            int c = (Score / 5) % 10;
            if (ColorCtrl.Instance.CurColorIden != c)
            {
                ColorCtrl.Instance.CurColorIden = c;
                ColorCtrl.Instance.BackChangeColor();
            }
        }
    }
}
