/*
 * Builds the top and bottom snail rows in Awake: seven columns 13 apart from x = -39 to 39, each
 * with a bottom sprite at y = -63.7 turned 90° and a top one at 64.2 turned -90°, all kept in
 * UpDownSnail. Clear repaints them with palette entry 0.
 */
using UnityEngine;
using System.Collections.Generic;

// 生成上下的海螺
public class MakeSnail : MonoBehaviour {
    public static MakeSnail Instance;
    public tk2dSprite SnailPrefab;
    public List<tk2dSprite> UpDownSnail;
    void Awake()
    {
        Instance = this;
        UpDownSnail = new List<tk2dSprite>();
        for (int i = 0; i < 7; i++)
        {
            tk2dSprite temp = Instantiate(SnailPrefab) as tk2dSprite;
            temp.transform.parent = transform;
            temp.transform.localPosition = new Vector3(-39.0f + i * 13, -63.7f, -2);
            temp.transform.Rotate(new Vector3(0, 0, 90));
            temp.name = "B";
            UpDownSnail.Add(temp);

            tk2dSprite temp1 = Instantiate(SnailPrefab) as tk2dSprite;
            temp1.transform.parent = transform;
            temp1.transform.localPosition = new Vector3(-39.0f + i * 13, 64.2f, -2);
            temp1.transform.Rotate(new Vector3(0, 0, -90));
            temp1.name = "U";
            UpDownSnail.Add(temp1);
        }
    }

    public void Clear()
    {
        for(int i = 0; i < UpDownSnail.Count; i ++)
        {
            // Needs ColorCtrl.Start to have built ColorPackage first.
            UpDownSnail[i].color = ColorCtrl.ColorPackage[0];
        }
    }
}
