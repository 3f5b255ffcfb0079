/*
 * Drives the player character: it moves along a direction received through the event manager,
 * shows one of eight facing sprites, leaves alternating footprints from a pool with a matching
 * footstep sound, and eases the music box volume by distance and heading. Start must run first,
 * since it registers the listeners and caches the transform, sprite child, foot sound and music
 * box script that Update and the handlers read. PLAYER_MOVE stores dir and starts the footstep
 * coroutine, and POINT_UP clears isMove, which ends that coroutine at its next check. Each frame
 * Update probes the rain and grass layers to swap footstep sounds. Trigger contacts with enemy
 * tags end the game, and contact with the music box clears it.
 */
using DG.Tweening;

public class O_Player : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set by a fatal trigger; once true, Update stops moving the player, and nothing here sets it
    /// back.
    /// </summary>
    private bool isOver;

    /// <summary>
    /// Index 0 is used for up, 1 for both upward diagonals, 2 for left and right, 3 for both
    /// downward diagonals and 4 for down, so at least five sprites are needed; right-leaning
    /// facings mirror the sprite with a negative x scale.
    /// </summary>
    public UnityEngine.Sprite[] directionList;

    public UnityEngine.Transform musicBox;

    private O_MusicBox musicBoxScript;

    /// <summary>
    /// One of M_SoundManager's five foot AudioSources; OnChangeFoot swaps which one, and FootSound
    /// plays it.
    /// </summary>
    private UnityEngine.AudioSource footSound;

    private UnityEngine.Transform playerSprite;

    private UnityEngine.SpriteRenderer playerSpriteRenderer;

    /// <summary>
    /// Seconds between footsteps, kept equal to the current foot clip's length.
    /// </summary>
    private float footCoolTime;

    private UnityEngine.Transform trans;

    public float speed;

    public UnityEngine.Animator anim;

    /// <summary>
    /// Not normalized here, so speed scales with its length: a dir of length 0.5 with speed 4 moves
    /// 2 units per second.
    /// </summary>
    private UnityEngine.Vector3 dir;

    private bool isMove;

    public UnityEngine.Collider2D thisCol;

    public EZObjectPools.EZObjectPool footPool;

    private UnityEngine.GameObject createFootObject;

    public UnityEngine.Transform groundTopLeft;

    public UnityEngine.Transform groundBottomRight;

    /// <summary>
    /// Flipped after every footprint so consecutive prints mirror each other.
    /// </summary>
    private bool isFootRight = true;

    private float tmpDist = 100f;

    public UnityEngine.GameObject damagePanel;

    private float tmpAngle;

    /// <summary>
    /// Stays false until the first PLAYER_MOVE, so Update leaves the music box volume alone until
    /// the player has moved.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// While true, Update skips the rain and grass checks, leaving whatever sound CHANGE_FOOT last
    /// chose.
    /// </summary>
    private bool isNowRareBack;

    private bool isNowRain;

    private bool isNowGrass;

    /// <summary>
    /// This flag and the grass one below record the last surface state already handled, so
    /// OnChangeFoot runs only on a change, not every frame.
    /// </summary>
    private bool isNowRainCheck;

    private bool isNowGrassCheck;

    public UnityEngine.LayerMask rainLayer;

    public UnityEngine.LayerMask grassLayer;

    private UnityEngine.Color colColor;

    /// <summary>
    /// Light state from SWITCH_LIGHT, handed to each new footprint's Init.
    /// </summary>
    private bool isOn;

    /// <summary>
    /// Handle of the running FootSound loop, stopped before a new one starts so two loops never run
    /// at once.
    /// </summary>
    private UnityEngine.Coroutine footCor;

    /// <summary>
    /// GAME_OVER is routed to OnGameClear too: both outcomes only mute the current footstep sound.
    /// </summary>
    public void OnEvent(ZennoVia.EnumList.EVENT_TYPE eventType, UnityEngine.Component sender, object param = null)
    {
        // param is cast unchecked for each event: a Vector3 for PLAYER_MOVE, a bool for
        // SWITCH_LIGHT and CHANGE_RARE_BACK, and a FootType for CHANGE_FOOT; a value of another
        // type throws InvalidCastException.
        switch (eventType)
        {
            case ZennoVia.EnumList.EVENT_TYPE.PLAYER_MOVE:
                this.OnPlayerMove((UnityEngine.Vector3)param);
                return;
            case ZennoVia.EnumList.EVENT_TYPE.POINT_UP:
                this.OnPointUp();
                return;
            default:
                if (eventType == ZennoVia.EnumList.EVENT_TYPE.SWITCH_LIGHT)
                {
                    this.OnSwitchLight((bool)param);
                    return;
                }
                if (eventType == ZennoVia.EnumList.EVENT_TYPE.CHANGE_FOOT)
                {
                    this.OnChangeFoot((FootType)param);
                    return;
                }
                if (eventType == ZennoVia.EnumList.EVENT_TYPE.CHANGE_RARE_BACK)
                {
                    this.OnChangeRareBack((bool)param);
                    return;
                }
                if (eventType == ZennoVia.EnumList.EVENT_TYPE.GAME_CLEAR)
                {
                    this.OnGameClear();
                    return;
                }
                if (eventType != ZennoVia.EnumList.EVENT_TYPE.GAME_OVER)
                {
                    return;
                }
                this.OnGameClear();
                return;
        }
    }

    /// <summary>
    /// Registers OnEvent for each type it dispatches; a type added to OnEvent also needs a line
    /// here or it is never received.
    /// </summary>
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.POINT_UP, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.PLAYER_MOVE, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.SWITCH_LIGHT, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.CHANGE_FOOT, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.CHANGE_RARE_BACK, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.GAME_CLEAR, this.OnEvent);
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this.OnEvent);
    }

    /// <summary>
    /// Mutes only the foot sound assigned at that moment; Start unmutes all five the next time a
    /// player starts.
    /// </summary>
    private void OnGameClear()
    {
        this.footSound.mute = true;
    }

    private void OnChangeRareBack(bool param)
    {
        this.isNowRareBack = param;
    }

    /// <summary>
    /// Clearing isMove also ends FootSound the next time its loop checks the flag.
    /// </summary>
    private void OnPointUp()
    {
        this.isMove = false;
        this.anim.SetBool("isMove", false);
    }

    private void Update()
    {
        // A radius of 0 makes each OverlapCircle a point test at the sprite's position against
        // that layer mask.
        this.isNowRain = (UnityEngine.Physics2D.OverlapCircle(this.playerSprite.position, 0f, this.rainLayer) != null);
        this.isNowGrass = (UnityEngine.Physics2D.OverlapCircle(this.playerSprite.position, 0f, this.grassLayer) != null);
        // Only one transition is handled per frame, and rain is tested first; stepping from rain
        // straight onto grass picks GRASS and clears the rain flag, then on the next frame the
        // grass branch fires GRASS again and sets the grass flag.
        if (!this.isNowRareBack)
        {
            if (this.isNowRain && !this.isNowRainCheck)
            {
                this.OnChangeFoot(FootType.RAIN);
                this.isNowRainCheck = true;
            }
            else if (!this.isNowRain && this.isNowRainCheck)
            {
                this.OnChangeFoot(this.isNowGrass ? FootType.GRASS : FootType.GROUND);
                this.isNowRainCheck = false;
            }
            else if (this.isNowGrass && !this.isNowGrassCheck)
            {
                this.OnChangeFoot(FootType.GRASS);
                this.isNowGrassCheck = true;
            }
            else if (!this.isNowGrass && this.isNowGrassCheck)
            {
                this.OnChangeFoot(this.isNowRain ? FootType.RAIN : FootType.GROUND);
                this.isNowGrassCheck = false;
            }
        }
        // deltaTime keeps the speed independent of frame rate, and isOver blocks movement after a
        // fatal hit.
        if (this.isMove && !this.isOver)
        {
            this.anim.SetBool("isMove", true);
            this.trans.position += this.dir * UnityEngine.Time.deltaTime * this.speed;
        }
        if (this.isStart)
        {
            this.tmpDist = UnityEngine.Vector3.Distance(this.musicBox.position, this.trans.position);
            // Angle in degrees, 0 to 180, between the heading and the direction to the music box.
            this.tmpAngle = UnityEngine.Vector3.Angle((this.musicBox.position - this.trans.position).normalized, this.dir);
            // Far and facing the box eases toward the big volume, far and facing away toward the
            // small one, and within musicBoxDist toward the near one; at 60 fps, deltaTime times 3
            // is 0.05, so each frame closes 5% of the remaining gap.
            if (this.tmpAngle < SettingVar.distMusicBoxBigAngle && this.tmpDist > SettingVar.musicBoxDist)
            {
                this.musicBoxScript.musicBox.volume = UnityEngine.Mathf.Lerp(this.musicBoxScript.musicBox.volume, SettingVar.musicBoxDistBigVolume, UnityEngine.Time.deltaTime * 3f);
            }
            else if (this.tmpAngle >= SettingVar.distMusicBoxBigAngle && this.tmpDist > SettingVar.musicBoxDist)
            {
                this.musicBoxScript.musicBox.volume = UnityEngine.Mathf.Lerp(this.musicBoxScript.musicBox.volume, SettingVar.musicBoxDistSmallVolume, UnityEngine.Time.deltaTime * 3f);
            }
            else if (this.tmpDist <= SettingVar.musicBoxDist)
            {
                this.musicBoxScript.musicBox.volume = UnityEngine.Mathf.Lerp(this.musicBoxScript.musicBox.volume, SettingVar.musicBoxNearVolume, UnityEngine.Time.deltaTime * 3f);
            }
        }
    }

    private void OnPlayerMove(UnityEngine.Vector3 param)
    {
        this.dir = param;
        // The coroutine is restarted only when moving begins; later PLAYER_MOVE events just update
        // dir, which the running loop reads.
        if (!this.isMove)
        {
            this.isMove = true;
            if (this.footCor != null)
            {
                this.StopCoroutine(this.footCor);
            }
            this.footCor = this.StartCoroutine(this.FootSound());
        }
        this.isStart = true;
        // Eight sectors, each within 22.5 degrees of an axis or diagonal, are tested in order,
        // with up, right, down and left first; for example, dir (1, 0.3) is about 16.7 degrees
        // from right, so it gets sprite 2 mirrored.
        if (UnityEngine.Vector3.Angle(UnityEngine.Vector3.up, this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[0];
            return;
        }
        if (UnityEngine.Vector3.Angle(UnityEngine.Vector3.right, this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(-UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[2];
            return;
        }
        if (UnityEngine.Vector3.Angle(UnityEngine.Vector3.down, this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[4];
            return;
        }
        if (UnityEngine.Vector3.Angle(UnityEngine.Vector3.left, this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[2];
            return;
        }
        if (UnityEngine.Vector3.Angle(new UnityEngine.Vector3(1f, 1f, 0f), this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(-UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[1];
            return;
        }
        if (UnityEngine.Vector3.Angle(new UnityEngine.Vector3(1f, -1f, 0f), this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(-UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[3];
            return;
        }
        if (UnityEngine.Vector3.Angle(new UnityEngine.Vector3(-1f, -1f, 0f), this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[3];
            return;
        }
        if (UnityEngine.Vector3.Angle(new UnityEngine.Vector3(-1f, 1f, 0f), this.dir) <= 22.5f)
        {
            this.trans.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.trans.localScale.x), this.trans.localScale.y, this.trans.localScale.z);
            this.playerSpriteRenderer.sprite = this.directionList[1];
        }
    }

    private void OnChangeFoot(FootType param)
    {
        // A value outside these cases keeps the previous footSound but still refreshes the cool
        // time from it.
        switch (param)
        {
            case FootType.GROUND:
                this.footSound = M_SoundManager.Instance.footGroundSound;
                break;
            case FootType.GRASS:
                this.footSound = M_SoundManager.Instance.footGrassSound;
                break;
            case FootType.SNOW:
                this.footSound = M_SoundManager.Instance.footSnowSound;
                break;
            case FootType.RAIN:
                this.footSound = M_SoundManager.Instance.footRainSound;
                break;
            case FootType.WOOD:
                this.footSound = M_SoundManager.Instance.footWoodSound;
                break;
        }
        // Tying the interval to the clip length makes steps play back to back without overlapping.
        this.footCoolTime = this.footSound.clip.length;
    }

    private void Start()
    {
        // Listeners are registered first; the remaining steps assume M_SoundManager exists and
        // that the first child carries a SpriteRenderer.
        this.InitEventListener();
        this.trans = this.transform;
        this.OnChangeFoot(FootType.GROUND);
        this.playerSprite = this.transform.GetChild(0);
        this.playerSpriteRenderer = this.playerSprite.GetComponent<UnityEngine.SpriteRenderer>();
        this.musicBoxScript = this.musicBox.GetComponent<O_MusicBox>();
        // Undoes the mute left by OnGameClear from an earlier game over or clear.
        M_SoundManager.Instance.footGrassSound.mute = false;
        M_SoundManager.Instance.footGroundSound.mute = false;
        M_SoundManager.Instance.footRainSound.mute = false;
        M_SoundManager.Instance.footSnowSound.mute = false;
        M_SoundManager.Instance.footWoodSound.mute = false;
        this.colColor = new UnityEngine.Color(0.3f, 0f, 0f);
    }

    private void OnSwitchLight(bool tmpIsOn)
    {
        this.isOn = tmpIsOn;
    }

    /// <summary>
    /// Each pass while isMove holds takes a pooled footprint at the sprite, points its up axis
    /// along dir, mirrors it alternately, initializes it with the light state, plays the step and
    /// waits footCoolTime plus one frame; the loop exits once isMove is false.
    /// </summary>
    public System.Collections.IEnumerator FootSound()
    {
        // Cuts off any step sound still playing from a previous walk.
        this.footSound.Stop();
        for (; ; )
        {
            if (this.isMove)
            {
                this.footPool.TryGetNextObject(this.playerSprite.position, UnityEngine.Quaternion.identity, out this.createFootObject);
                this.createFootObject.transform.up = this.dir;
                if (this.isFootRight)
                {
                    this.createFootObject.transform.localScale = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(this.createFootObject.transform.localScale.x), this.createFootObject.transform.localScale.y, this.createFootObject.transform.localScale.z);
                    this.isFootRight = false;
                }
                else
                {
                    this.createFootObject.transform.localScale = new UnityEngine.Vector3(-UnityEngine.Mathf.Abs(this.createFootObject.transform.localScale.x), this.createFootObject.transform.localScale.y, this.createFootObject.transform.localScale.z);
                    this.isFootRight = true;
                }
                this.createFootObject.GetComponent<O_Foot>().Init(this.isOn);
                this.footSound.Play();
                yield return new UnityEngine.WaitForSeconds(this.footCoolTime);
            }
            else
            {
                break;
            }
            // The extra frame makes each step period the clip length plus one frame.
            yield return null;
        }
    }

    public void OnTriggerExit2D(UnityEngine.Collider2D col)
    {
        // Pairs with the true sent on entering an Enemy1Sub collider, so listeners learn when the
        // player leaves it.
        if (col.tag.Equals("Enemy1Sub"))
        {
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.APPEAR_CLOWN_SUB, this, false);
        }
    }

    public void OnTriggerEnter2D(UnityEngine.Collider2D col)
    {
        // Each fatal tag runs the same steps: shake both objects for 0.3 s (strength 3, vibrato 5,
        // randomness 40, snapping on), set isOver, show the damage panel, post GAME_OVER with the
        // matching EnemyType, and disable this collider so no further triggers fire.
        if (col.tag.Equals("Enemy0"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.ENEMY_00);
            this.thisCol.enabled = false;
            return;
        }
        if (col.tag.Equals("Enemy1"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.ENEMY_01);
            this.thisCol.enabled = false;
            return;
        }
        if (col.tag.Equals("Enemy1Sub"))
        {
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.APPEAR_CLOWN_SUB, this, true);
            return;
        }
        if (col.tag.Equals("Enemy2"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.ENEMY_02);
            this.thisCol.enabled = false;
            return;
        }
        if (col.tag.Equals("Enemy3"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.ENEMY_03);
            this.thisCol.enabled = false;
            return;
        }
        if (col.tag.Equals("Enemy3Sub"))
        {
            // Posts with a null payload, unlike the clown sub event's bool.
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.APPEAR_CHILD_SUB, this, null);
            return;
        }
        if (col.tag.Equals("Enemy4"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.ENEMY_04);
            this.thisCol.enabled = false;
            return;
        }
        if (col.tag.Equals("MusicBox"))
        {
            // The collider is disabled before GAME_CLEAR is posted, and the touched O_MusicBox is
            // sent as the payload.
            this.thisCol.enabled = false;
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_CLEAR, this, col.GetComponent<O_MusicBox>());
            return;
        }
        if (col.tag.Equals("coffin"))
        {
            this.trans.DOShakePosition(0.3f, 3f, 5, 40f, true);
            col.transform.DOShakePosition(0.3f, 3f, 5, 40f, true);
            this.isOver = true;
            this.damagePanel.SetActive(true);
            this.thisCol.enabled = false;
            M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.GAME_OVER, this, EnemyType.COFFIN);
        }
    }
}
