/*
 * Turns taps on the play area into bird jumps, and the first tap starts the game. GS and GO are
 * hooked to GameEventCtrl's start and over events. GS disables the shop and sound colliders, hides
 * the data panel, shows pause and fades the titles out, deactivating FuncLayer once the fade ends.
 * GO stops the particles and blocks taps. Update raycasts each left click and ignores hits on
 * Shop, Sound or Pause, so pressing those buttons never also jumps.
 */
using UnityEngine;

public class ClickBackCtrl : MonoBehaviour
{
    public static ClickBackCtrl Instance;
    public bool allow;
    public Transform shop,sound,pauseBtn;
    public tk2dSlicedSprite shop_pic, sound_pic;
    public tk2dSprite game_tittle, oper_tittle;
    public Transform FuncLayer;
    public Transform DataFiled;
    /// <summary>
    /// False until the first accepted tap fires GameStart; decides whether a tap starts the game or
    /// re-launches the bird.
    /// </summary>
    private bool begin;
    /// <summary>
    /// Added to the horizontal launch speed; Start resets it to 0, so launches use x = ±60.
    /// </summary>
    public float SmallChange;
    public ParticleSystem Ps;

	void Awake () {
        Instance = this;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.01f, "onupdate", "Nothing"));
	}

    void OnEnable()
    {
        // Paired with the removals in OnDisable so a disabled object is no longer called by the
        // static events.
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
        begin = true;

        //碰撞组件关闭
        shop.collider.enabled = false;
        sound.collider.enabled = false;

        //界面组件关闭
        DataFiled.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(true);

        //游戏标题渐淡
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.6f, "easeType", iTween.EaseType.easeInCubic, "onupdate", "UpdateColor", "onupdatetarget", gameObject, "oncomplete", "ColorComplete", "oncompletetarget", gameObject));
    }

    void GO()
    {
        // Particles are cleared before deactivation so none remain visible when the system is
        // shown again at the next start.
        Ps.Clear();
        Ps.gameObject.SetActive(false);

        allow = false;
        begin = false;
    }

    void UpdateColor(float val)
    {
        shop_pic.color = sound_pic.color = game_tittle.color = oper_tittle.color = new Color(1, 1, 1, val);
    }

    void ColorComplete()
    {
        FuncLayer.gameObject.SetActive(false);
    }

	void Start () {
        allow = true;
        begin = false;
        SmallChange = 0f;
	}
	
	void Update () {
        if(Input.GetMouseButtonDown(0) && allow)
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if(Physics.Raycast(ray, out hit) && hit.transform.name != "Shop" && hit.transform.name != "Sound" && hit.transform.name != "Pause")
            {
                // The jump sound is skipped while Pause_Click has time scale at 0.
                if(Time.timeScale == 1f)
                    SoundCtrl.Instance.Play_Jump();

                if(!begin)
                {
                    // The first tap always launches rightward, e.g. (60, 95, 0) with SmallChange
                    // 0.
                    BirdCtrl.Instance.v = new Vector3(60f + SmallChange, 95f, 0f);
                    Ps.gameObject.SetActive(true);
                    GameEventCtrl.TriggerGameStart();
                }
                else
                {
                    // The sign of the current x velocity is kept, e.g. v.x = -30 becomes (-60, 95,
                    // 0); the particles are turned 180° about Y on every later tap.
                    if (BirdCtrl.Instance.v.x >= 0)
                    {
                        BirdCtrl.Instance.v = new Vector3(60f + SmallChange, 95f, 0f);
                        Ps.transform.Rotate(new Vector3(0, 180, 0));
                    }else{
                        BirdCtrl.Instance.v = new Vector3(-60f - SmallChange, 95f, 0f);
                        Ps.transform.Rotate(new Vector3(0, 180, 0));
                    }
                    Ps.Play();
                }
            }
        }
	}
}
