/*
 * Hides or shows its sprite on CHANGE_RARE_BACK events. Each frame it also sets its sorting order
 * by comparing its height with the player's. Awake caches the components that the listener and
 * Update use, and Start registers the listener and finds the player.
 */
using UnityEngine;
using ZennoVia.EnumList;

public class O_Object : MonoBehaviour {
    private Transform playerTrans;

    private Transform trans;
    private SpriteRenderer spriteRender;

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case EVENT_TYPE.CHANGE_RARE_BACK:
                // The parameter must be a bool, since any other type fails the cast.
                OnChangeRareBack((bool)param);
                break;
        }
    }

    private void InitEventListener() {
        M_EventManager.Instance.AddListener(ZennoVia.EnumList.EVENT_TYPE.CHANGE_RARE_BACK, OnEvent);
    }

    private void OnChangeRareBack(bool param) {
        if (param == true) {
            spriteRender.enabled = false;
        } else {
            spriteRender.enabled = true;
        }
    }

    void Awake() {
        trans = this.transform;

        spriteRender = this.GetComponent<SpriteRenderer>();
    }

	void Start () {
        InitEventListener();

        // Tracks the first child of the object named O_Player, and throws if none is found.
        playerTrans = GameObject.Find("O_Player").transform.GetChild(0);
    }
	
	void Update () {
        // For example, an object at y 2 with the player at y 1 gets order -3, while one at y 0
        // gets -1.
        if (trans.position.y > playerTrans.position.y) {
            spriteRender.sortingOrder = -3;
        } else {
            spriteRender.sortingOrder = -1;
        }
    }
}
