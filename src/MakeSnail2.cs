/*
 * Builds the left and right snail columns in Awake: 11 pairs from y = -60 to 60 in steps of 12,
 * left ones at x = -43.7 under Left and right ones at 43.7 under Right, turned 180°. All start
 * inactive and are kept in L_Snail and R_Snail. Clear repaints both with palette entry 0 and hides
 * them; Shut hides one side only.
 */
using UnityEngine;
using System.Collections.Generic;


// 生成左右的海螺
public class MakeSnail2 : MonoBehaviour
{
    public static MakeSnail2 Instance;
    public tk2dSprite SnailPrefab;
    public List<tk2dSprite> L_Snail, R_Snail;
    public Transform Left, Right;
    void Awake()
    {
        Instance = this;
        L_Snail = new List<tk2dSprite>();
        R_Snail = new List<tk2dSprite>();
        for (int i = 0; i < 11; i ++ )
        {
            tk2dSprite temp = Instantiate(SnailPrefab) as tk2dSprite;
            temp.transform.parent = Left.transform;
            temp.transform.localPosition = new Vector3(-43.7f, -60 + i * 12, -2);
            temp.name = "L";
            temp.gameObject.SetActive(false);
            L_Snail.Add(temp);

            tk2dSprite temp1 = Instantiate(SnailPrefab) as tk2dSprite;
            temp1.transform.parent = Right.transform;
            temp1.transform.localPosition = new Vector3(43.7f, -60 + i * 12, -2);
            temp1.transform.Rotate(new Vector3(0, 0, -180));
            temp1.name = "R";
            temp1.gameObject.SetActive(false);
            R_Snail.Add(temp1);
        }
    }

    public void Clear()
    {
        // R_Snail is indexed by L_Snail's count; both hold 11.
        for (int i = 0; i < L_Snail.Count; i ++ )
        {
            Color32 c = ColorCtrl.ColorPackage[0];
            R_Snail[i].color = c;
            L_Snail[i].color = c;
            L_Snail[i].gameObject.SetActive(false);
            R_Snail[i].gameObject.SetActive(false);
        }
    }

    public void Shut(int tag)
    {
        // Tag 1 hides the left column, 2 the right; any other value does nothing.
        if(tag == 1)
        {
            for(int i = 0; i < L_Snail.Count; i ++)
            {
                L_Snail[i].gameObject.SetActive(false);
            }
        }else if(tag == 2)
        {
            for (int i = 0; i < R_Snail.Count; i++)
            {
                R_Snail[i].gameObject.SetActive(false);
            }
        }
    }
}
