/*
 * Moves an enemy diagonally inside a rectangular ground area, bounces it off the edges, and stops
 * its sound when the game ends. Init stores the bounds and picks a direction. Update then moves
 * the enemy each frame and calls PushObjectBackInFrustum to correct the direction. Start registers
 * with M_EventManager for GAME_OVER and GAME_CLEAR.
 */
using UnityEngine;
using ZennoVia.EnumList;

public class O_Enemy : MonoBehaviour
{
    public float moveSpeed;

    private Transform trans;
    private AudioSource enemySound;

    private Vector3 groundTopLeft;
    private Vector3 groundBottomRight;
    /// <summary>
    /// Stays zero until Init runs, so an enemy that is never initialised does not move.
    /// </summary>
    private Vector3 dir;

    public void Init(Vector3 topLeft, Vector3 bottomRight)
    {
        this.enemySound = this.GetComponent<AudioSource>();

        this.groundTopLeft = topLeft;
        this.groundBottomRight = bottomRight;

        // The integer Random.Range excludes its upper bound, so selectDir is 0 to 3 and exactly
        // one branch runs. Both components have magnitude 1, so the actual speed is about 1.41
        // times moveSpeed.
        int selectDir = Random.Range(0, 4);

        if (selectDir == 0)
        {
            this.dir = new Vector3(1, 1, 0);
        }
        else if (selectDir == 1)
        {
            this.dir = new Vector3(1, -1, 0);
        }
        else if (selectDir == 2)
        {
            this.dir = new Vector3(-1, 1, 0);
        }
        else if (selectDir == 3)
        {
            this.dir = new Vector3(-1, -1, 0);
        }
    }

    private void Awake()
    {
        this.enemySound = this.GetComponent<AudioSource>();
        this.trans = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.InitEventListener();
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.GAME_OVER:
                // GAME_OVER must carry an EnemyType as param. Null or any other type makes this
                // unboxing cast throw.
                this.OnGameOver((EnemyType)param);
                break;
            case EVENT_TYPE.GAME_CLEAR:
                this.OnGameClear();
                break;
            default:
                break;
        }
    }

    private void OnGameClear()
    {
        this.enemySound.Stop();
    }

    private void OnGameOver(EnemyType param)
    {
        this.enemySound.Stop();
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.GAME_OVER, this.OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.GAME_CLEAR, this.OnEvent);
    }

    // Update is called once per frame
    void Update()
    {
        this.trans.position += dir * Time.deltaTime * this.moveSpeed;
        PushObjectBackInFrustum(this.trans);
    }

    /// <summary>
    /// topLeft gives the minimum x and maximum y, and bottomRight the maximum x and minimum y. Each
    /// check forces one sign to point inward rather than negating it, so an enemy still outside on
    /// the next frame is not turned back out. Example: dir (1,-1) below the bottom edge becomes
    /// (1,1).
    /// </summary>
    public void PushObjectBackInFrustum(Transform obj)
    {
        if(obj.position.y < this.groundBottomRight.y) // 좌하단보다 자신이 하단에 위치
        {
            this.dir = new Vector3(this.dir.x, Mathf.Abs(this.dir.y), 0);
        }
        if(obj.position.x < this.groundTopLeft.x) // 좌하단보다 자신이 좌측에 위치
        {
            this.dir = new Vector3(Mathf.Abs(this.dir.x), this.dir.y, 0);
        }
        if(obj.position.y > this.groundTopLeft.y) // 우상단보다 자신이 상단에 위치
        {
            this.dir = new Vector3(this.dir.x, -Mathf.Abs(this.dir.y), 0);
        }
        if(obj.position.x > this.groundBottomRight.x) // 우상단보다 자신이 우측에 위치
        {
            this.dir = new Vector3(-Mathf.Abs(this.dir.x), this.dir.y, 0);
        }
    }
}
