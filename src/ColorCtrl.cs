/*
 * Holds two ten-entry palettes and paints the background sprites b1/b2 and all snail sprites by
 * the index CurColorIden. Start builds the static palettes, then reads the snail lists from
 * MakeSnail and MakeSnail2, which create them in Awake and so exist before any Start runs, and
 * paints everything with entry 0. BackChangeColor, enabled only between the start and game-over
 * events, repaints the snails at once and tweens both backgrounds toward the new entries over 0.3
 * s. The Escape key exits through EasySDK.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorCtrl : MonoBehaviour {
    public static ColorCtrl Instance;
    public bool allow;
    /// <summary>
    /// Static so the snail builders' Clear can read entry 0; both lists stay null until Start runs.
    /// </summary>
    public static List<Color32> ColorPackage, ColorPackage2;
    public tk2dSprite b1, b2;
    private List<tk2dSprite> ud = new List<tk2dSprite>();
    private List<tk2dSprite> l = new List<tk2dSprite>();
    private List<tk2dSprite> r = new List<tk2dSprite>();
    /// <summary>
    /// Shared index into both palettes; must stay in 0–9, which SceneController's (Score / 5) % 10
    /// keeps.
    /// </summary>
    public int CurColorIden;
    private Color temp1, temp2;

    void Awake()
    {
        Instance = this;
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
        allow = true;
    }

    void GO()
    {
        allow = false;
    }
    void Start () {
        allow = false;
        CurColorIden = 0;

        ColorPackage = new List<Color32>(10);
        ColorPackage.Add(new Color32(141, 141, 141, 255));//141
        ColorPackage.Add(new Color32(67, 65, 118, 255));
        ColorPackage.Add(new Color32(92, 16, 16, 255));
        ColorPackage.Add(new Color32(48, 124, 3, 255));
        ColorPackage.Add(new Color32(88, 17, 92, 255));
        ColorPackage.Add(new Color32(255, 255, 255, 255));//255
        ColorPackage.Add(new Color32(47, 163, 201, 255));
        ColorPackage.Add(new Color32(66, 201, 101, 255));
        ColorPackage.Add(new Color32(201, 198, 66, 255));
        ColorPackage.Add(new Color32(148, 129, 199, 255));

        ColorPackage2 = new List<Color32>(10);
        ColorPackage2.Add(new Color32(240, 240, 240, 255));//255
        ColorPackage2.Add(new Color32(230, 240, 255, 255));
        ColorPackage2.Add(new Color32(255, 230, 230, 255));
        ColorPackage2.Add(new Color32(240, 255, 240, 255));
        ColorPackage2.Add(new Color32(255, 230, 255, 255));
        ColorPackage2.Add(new Color32(69, 68, 68, 255));//68
        ColorPackage2.Add(new Color32(22, 58, 73, 255));
        ColorPackage2.Add(new Color32(23, 90, 49, 255));
        ColorPackage2.Add(new Color32(95, 99, 20, 255));
        ColorPackage2.Add(new Color32(240, 240, 240, 255));

        // Background b1 takes the first palette and b2 the second, at the same index.
        b1.color = ColorPackage[CurColorIden];
        b2.color = ColorPackage2[CurColorIden];

        ud = MakeSnail.Instance.UpDownSnail;
        l = MakeSnail2.Instance.L_Snail;
        r = MakeSnail2.Instance.R_Snail;

        for(int i = 0; i < ud.Count; i ++)
        {
            ud[i].color = ColorPackage[CurColorIden];
        }
        // The loop indexes r by l's count, so r needs at least as many entries; MakeSnail2 gives
        // both 11.
        for(int i = 0; i < l.Count; i ++)
        {
            l[i].color = ColorPackage[CurColorIden];
            r[i].color = ColorPackage[CurColorIden];
        }
	}

    public void BackChangeColor()
    {
        if(allow)
        {
            // Starting colours are captured so UpdateColor blends from wherever the backgrounds
            // currently are, even partway through an earlier tween.
            temp1 = b1.color;
            temp2 = b2.color;
            // The value runs 0 to 1 into UpdateColor; at 0.5 each background is a half mix of old
            // and new colour.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "UpdateColor", "onupdatetarget", gameObject));

            for (int i = 0; i < ud.Count; i++)
            {
                ud[i].color = ColorPackage[CurColorIden];
            }
            for (int i = 0; i < l.Count; i++)
            {
                l[i].color = ColorPackage[CurColorIden];
                r[i].color = ColorPackage[CurColorIden];
            }
        }
    }

    void UpdateColor(float val)
    {
        b1.color = Color.Lerp(temp1, ColorPackage[CurColorIden], val);
        b2.color = Color.Lerp(temp2, ColorPackage2[CurColorIden], val);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            EasySDK.CallExit();
        }
    }

    /// <summary>
    /// Resets the backgrounds straight to entry 0 without a tween; CurColorIden itself keeps its
    /// value.
    /// </summary>
    public void Clear()
    {
        b1.color = ColorPackage[0];
        b2.color = ColorPackage2[0];
    }
}
