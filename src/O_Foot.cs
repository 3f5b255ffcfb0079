/*
 * Shows a footprint sprite at half alpha, fades it out after three seconds and deactivates it,
 * with its colour and sorting order following the light state. Init and the SWITCH_LIGHT handler
 * apply the same rule. Light on gives black at sorting order -4 or -9, depending on isRareBack.
 * Light off gives gray at order 1. CHANGE_RARE_BACK events update isRareBack, which only takes
 * effect at the next Init or SWITCH_LIGHT.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ZennoVia.EnumList;

public class O_Foot : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Color gray;
    private Color black;
    private bool isRareBack;

    private void OnEnable()
    {
        // Awake runs before the first OnEnable, so spriteRenderer is set; each reuse from the pool
        // restarts the fade.
        StartCoroutine(this.FadeOut());
    }


    public void Init(bool isOn)
    {
        if (isOn)
        {
            this.spriteRenderer.color = black;

            if (this.isRareBack)
            {
                this.spriteRenderer.sortingOrder = -4;
            }
            else
            {
                this.spriteRenderer.sortingOrder = -9;
            }
        }
        else
        {
            this.spriteRenderer.color = gray;
            this.spriteRenderer.sortingOrder = 1;
        }
    }

    public IEnumerator FadeOut()
    {
        // A zero-length DOFade sets alpha to 0.5 at once, so a reused footprint that had faded to
        // 0 becomes visible again.
        this.spriteRenderer.DOFade(0.5f, 0);

        yield return new WaitForSeconds(3f);
        this.spriteRenderer.DOFade(0f, 0.7f);
        yield return new WaitForSeconds(0.7f);
        // Deactivating stops this coroutine; a later SetActive(true) runs OnEnable, which starts a
        // new one.
        gameObject.SetActive(false);
    }


    private void Awake()
    {
        this.spriteRenderer = this.GetComponent<SpriteRenderer>();

        this.gray = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        this.black = new Color(0, 0, 0, 0.5f);

    }

    /// <summary>
    /// Called from Start, which runs once per component, so reactivations from the pool do not
    /// register duplicate listeners.
    /// </summary>
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.SWITCH_LIGHT, this.OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.CHANGE_RARE_BACK, this.OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.SWITCH_LIGHT:
                this.OnSwitchLight((bool)param);
                break;
            case EVENT_TYPE.CHANGE_RARE_BACK:
                this.OnChangeRareBack((bool)param);
                break;
            default:
                break;
        }
    }

    private void OnChangeRareBack(bool param)
    {
        this.isRareBack = param;
    }

    private void OnSwitchLight(bool param)
    {
        if (param)
        {
            this.spriteRenderer.color = black;

            if (this.isRareBack)
            {
                this.spriteRenderer.sortingOrder = -4;
            }
            else
            {
                this.spriteRenderer.sortingOrder = -9;
            }
        }
        else
        {
            this.spriteRenderer.color = gray;
            this.spriteRenderer.sortingOrder = 1;
        }
    }

    void Start()
    {
        this.InitEventListener();
    }

}
