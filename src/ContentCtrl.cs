/*
 * Builds the 13-entry bird shop from PlayerPrefs. Key "B" + index stores a bird's state: 1 is
 * locked, 2 owned; on first run every bird is set to 1 and bird 0 to 2. Awake loads the entry and
 * title prefabs from Resources, creates pools for the entries and places the title under
 * RootScroll. Each OnEnable shows the coin count "CN" in the title's second text mesh and spawns
 * one entry per bird, named by its index so LockAndUnlock can parse it back.
 */
using UnityEngine;

public class ContentCtrl : MonoBehaviour
{
    public static ContentCtrl Instance;
    public tk2dSprite LockPrefab, UnLockPrefab;
    private Transform TittlePrefab;
    private int BirdNum;
    private tk2dSprite t;
    public Transform Tittle;
    public static int[] Price;
    public Transform RootScroll;

    void Awake()
    {
        Instance = this;
        BirdNum = 13;
        LockPrefab = Resources.Load("Lock", typeof(tk2dSprite)) as tk2dSprite;
        UnLockPrefab = Resources.Load("UnLock", typeof(tk2dSprite)) as tk2dSprite;
        TittlePrefab = Resources.Load("Tittle", typeof(Transform)) as Transform;
        #region
        // The "B0" check runs the default setup only when no bird state has been saved yet.
        if (!PlayerPrefs.HasKey("B0"))
        {
            for (int i = 0; i < BirdNum; i++)
            {
                PlayerPrefs.SetInt("B" + i, 1);
            }
            PlayerPrefs.SetInt("B0", 2);
        }
        #endregion

        // Indexed by bird number; its length must match BirdNum, 13.
        Price = new int[]{ 10, 10, 10, 20, 20, 50, 50, 100, 100, 200, 200, 300, 500 };
        LockPrefab.CreatePool();
        UnLockPrefab.CreatePool();

        Tittle = Instantiate(TittlePrefab) as Transform;
        Tittle.transform.parent = RootScroll;
        Tittle.transform.localPosition = new Vector3(0.43f, -0.67f, -0.2f);
    }

    /// <summary>
    /// Fresh entries are spawned from the pools each time the shop opens; LockAndUnlock recycles
    /// them when alive goes false.
    /// </summary>
    void OnEnable()
    {
        Tittle.GetComponentsInChildren<tk2dTextMesh>()[1].text = PlayerPrefs.GetInt("CN").ToString();
        int[] bird = new int[BirdNum];
        for(int i = 0; i < BirdNum; i ++)
        {
            bird[i] = PlayerPrefs.GetInt("B" + i);
        }

        for(int i = 0; i < BirdNum; i ++)
        {
            if(bird[i] == 1)
            {
                t = LockPrefab.Spawn();
                t.GetComponentInChildren<tk2dTextMesh>().text = Price[i].ToString();
            }else if(bird[i] == 2)
            {
                t = UnLockPrefab.Spawn();
                // Animation clips are named from 1, so bird 0 plays "b1".
                t.GetComponentInChildren<tk2dSpriteAnimator>().Play("b" + (i + 1).ToString());
            }

            t.name = i.ToString();
            t.transform.parent = transform;
            // Rows are 0.18 apart downward: bird 0 at y = -0.29, bird 12 at -2.45.
            t.transform.localPosition = new Vector3(0.42f, -0.29f - i * 0.18f, -0.2f);
        }
    }
}
