//---------------------------------------------
// Handles floating text for gameplay events (like money, health)
//---------------------------------------------
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ScreenFlyTextController : ScreenControllerBase
{
    /// <summary>
    /// Minimum gap, in seconds, between damage texts. The gap applies to all entities together, and
    /// EntityDamaged events inside it are dropped rather than delayed.
    /// </summary>
    private const float  TIME_BETWEEN_HEALTH_TEXT = 0.8f;

    private float healthTextShowTimer;
    /// <summary>
    /// A pooled fly text together with its cached parts. Timer is the remaining lifetime before the
    /// wrapper goes back to the pool.
    /// </summary>
    private class FlyTextWrapper
    {
        public GameObject FlyTextGO { get; set; }
        public Text FlyText { get; set; }
        public Image FlyImage { get; set; }
        public float Timer { get; set; }
        public Sequence Sequence { get; set; }

        public void Reset()
        {
            if (FlyTextGO != null)
            {
                FlyTextGO.SetActive(false);
                FlyText.text = string.Empty;
                FlyImage.sprite = null;
                // A sequence still running past the timer is stopped, so it cannot move the text
                // once it is reused.
                if (Sequence != null)
                {
                    Sequence.Kill();
                }
                Sequence = null;
            }
        }
    }
    /// <summary>
    /// Texts that are still alive. UpdateFlyText moves expired ones from this list into
    /// flyTextPool.
    /// </summary>
    private List<FlyTextWrapper> flyTextList;
    private Stack<FlyTextWrapper> flyTextPool;

    /// <summary>
    /// Texts for the same entity that come close together are stacked. lastOffsetCache counts the
    /// earlier texts in the current stack, and lastEntityResetTimer clears the stack.
    /// </summary>
    private Entity lastEntityCache;
    private float lastEntityResetTimer;
    private int lastOffsetCache;

    //---------------------------------------------
    private Sprite healthIcon;
    private Sprite healthDecreasedIcon;

    /// <summary>
    /// base.Initialize runs first. The screen is then shown at once and stays visible while texts
    /// come and go.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        flyTextList = new List<FlyTextWrapper>();
        flyTextPool = new Stack<FlyTextWrapper>();
            
        healthIcon          = Resources.Load<Sprite>(string.Format("{0}{1}", Constants.RESOURCES_SPRITES, "HeartIcon"));
        healthDecreasedIcon = Resources.Load<Sprite>(string.Format("{0}{1}", Constants.RESOURCES_SPRITES, "HeartBrokenIcon"));

        lastEntityCache         = null;
        lastOffsetCache         = 0;
        lastEntityResetTimer    = 0f;
        healthTextShowTimer     = 0f;

        Show(true);
    }

    //---------------------------------------------
    public override void RegisterEvents()
    {
        ObserveEvent(EventId.ResourceDeltaChanged);
        ObserveEvent(EventId.EntityDamaged);
    }

    //---------------------------------------------
    public override void DoUpdate(float dt)
    {
        // The loop runs backwards because UpdateFlyText may remove entry i, and removing an entry
        // never moves the lower entries still to be visited.
        for (int i = flyTextList.Count - 1; i >= 0; i--)    // multiple fly texts
        {
            FlyTextWrapper wrapper = flyTextList[i];
            UpdateFlyText(wrapper, dt, i);
        }

        if(healthTextShowTimer > 0f)
        {
            healthTextShowTimer -= dt;
        }

        // check if we can reset "last entity cache"
        if(lastEntityResetTimer > 0f)
        {
            lastEntityResetTimer -= dt;
            // The 0.5 s reset timer is set only when the entity changes, not on repeats. So texts
            // for entity A at 0, 0.2 and 0.4 s get offsets 0, 1 and 2, and a text for A at 0.6 s
            // starts again at offset 0.
            if(lastEntityResetTimer <= 0f)
            {
                lastEntityCache      = null;
                lastOffsetCache      = 0;
                lastEntityResetTimer = 0f;
            }
        }
    }

    //------------------------------------------------
    public override void Destroy()
    {
        // Each live wrapper is reset first, so its tween is killed before its object is destroyed.
        // base.Destroy then clears the shared lookups and listeners.
        for (int i = 0; i < flyTextList.Count; i++)
        {
            FlyTextWrapper wrapper = flyTextList[i];
            wrapper.Reset();

            Object.Destroy(wrapper.FlyTextGO);
        }

        flyTextList.Clear();
        flyTextPool.Clear();

        base.Destroy();
    }

    //-----------------------------------------------
    public override void OnEvent(EventId eventId, GameEvent args)
    {
        Entity     entity        = args.Entity;

        switch (eventId)
        {
            case EventId.ResourceDeltaChanged:
                // Resource changes of zero show nothing. The resource type picks the icon.
                if (entity != null && args.IntValue != 0)
                {
                    ShowFloatText(args.IntValue, entity, true, args.ResourceType);
                }
                break;

            case EventId.EntityDamaged:
                if (entity != null && healthTextShowTimer <= 0f)
                {
                    healthTextShowTimer = TIME_BETWEEN_HEALTH_TEXT;

                    // args is expected to be a DamageReceivedEvent here. The damage is negated, so
                    // a hit of 5 shows as "-5.0".
                    DamageReceivedEvent damageEvt = args as DamageReceivedEvent;
                    ShowFloatText(-damageEvt.Damage, entity, false);
                }
                break;
        }
    }

    //------------------------------------------------
    private void ShowFloatText(float value, Entity entity, bool isResourceText, ResourceType resourceType = ResourceType.Nothing)
    {
        if(lastEntityCache != entity)
        {
            lastEntityCache = entity;
            lastOffsetCache = 0;
            lastEntityResetTimer = 0.5f;
        }
        else
        {
            lastOffsetCache++;
        }

        GameObject flyTextGO     = null;
        FlyTextWrapper wrapper   = null;

        // With the pool empty, a new instance is made from the FlyText prefab and its "Text" and
        // "Image" children are cached. The wrapper enters the pool only after its first lifetime
        // ends.
        if (flyTextPool.Count == 0)
        {
            GameObject flyTextPrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_UI, "FlyText");
            flyTextGO       = Object.Instantiate(flyTextPrefab);

            Text flyText    = Utils.FindGameObject(flyTextGO, "Text").GetComponent<Text>();
            Image flyImage  = Utils.FindGameObject(flyTextGO, "Image").GetComponent<Image>();
            wrapper         = new FlyTextWrapper();
            wrapper.FlyTextGO= flyTextGO;
            wrapper.FlyText  = flyText;
            wrapper.FlyImage  = flyImage;
        }
        else
        {
            wrapper = flyTextPool.Pop();
            flyTextGO = wrapper.FlyTextGO;
        }

        flyTextGO.SetActive(true);
        // worldPositionStays is false, so the object keeps its local layout under the screen and
        // is positioned just below.
        flyTextGO.transform.SetParent(ScreenGO.transform, false);

        // One decimal, with a plus sign only for positive values: 12.5 becomes "+12.5" and -3
        // becomes "-3.0".
        wrapper.FlyText.text = string.Format("{0}{1:F1}", value > 0 ? "+" : string.Empty, value);

        if (isResourceText)
        {
            wrapper.FlyImage.sprite = Context.Me.PlayerContextManager.GetMainPlayer().ResourceManager.GetResourceIcon(resourceType);
        }
        else
        {
            // For damage, value is the negated damage, so the heart icon appears only when the
            // incoming damage was negative. Otherwise the image is cleared.
            wrapper.FlyImage.sprite = value > 0 ? healthIcon : null;
        }

        // Each stacked text sits 40 px lower: offset 2 gives -80 px.
        Vector2 pixelOffset = new Vector2(0f, (float)lastOffsetCache * -40f) ;
        Utils.SetScreenPosFromWorldPos(flyTextGO, ScreenRootGO, entity.Position, pixelOffset);

        // The lifetime is fixed at 4 s, while the fade ends 2.7 s plus 0.2 s per stack offset
        // after the start. At offset 7 that is 4.1 s, so Reset cuts the fade short.
        wrapper.Timer = 4f;

        // cleanup and add (so we don't have to check for "float is not animating (countering)"
        if(wrapper.Sequence != null)
        {
            wrapper.Sequence.Kill(true);
        }
        Sequence sequence = DOTween.Sequence();
        wrapper.Sequence  = sequence;

        const float ANIM_TIME     = 2f;
        const float FLY_UP_HEIGHT = 140f;
        const float START_OFFSET_Y = 0f;

        float posY      = flyTextGO.transform.position.y + START_OFFSET_Y;

        // The text starts invisible, so it stays hidden through the stacking delay.
        flyTextGO.GetComponent<CanvasGroup>().alpha = 0;

        float fadeInDuration = 0.5f;

        float fadeOutDuration = 2f;
        float fadeOutGracePeriod = 0.2f;

        // Stacked texts appear one after another: offset 3 waits 0.6 s before fading in.
        float delayPerTextOffset = ((float)lastOffsetCache) * 0.2f;

        sequence.AppendInterval(delayPerTextOffset);
        sequence.Append(flyTextGO.GetComponent<CanvasGroup>().DOFade(1f, fadeInDuration).SetEase(Ease.InOutSine));
        // SetDelay leaves a 0.2 s gap after the fade-in before the fade-out begins.
        sequence.Append(flyTextGO.GetComponent<CanvasGroup>().DOFade(0f, fadeOutDuration).SetDelay(fadeOutGracePeriod).SetEase(Ease.InOutSine));
        // Inserted at an absolute time, so the 140-unit rise starts exactly when the fade-in ends
        // and runs alongside the fade-out.
        sequence.Insert(fadeInDuration + delayPerTextOffset, flyTextGO.transform.DOMoveY(posY + FLY_UP_HEIGHT, ANIM_TIME, false).SetEase(Ease.InOutSine));

        sequence.Play();


        flyTextList.Add(wrapper);
    }

    //---------------------------------------------
    private void UpdateFlyText(FlyTextWrapper wrapper, float dt, int index)
    {
        // index must be this wrapper's current position in flyTextList, which the backward loop in
        // DoUpdate ensures.
        if (wrapper.Timer > 0)
        {
            wrapper.Timer -= dt;
            if (wrapper.Timer <= 0)
            {
                // reset and put to pool
                wrapper.Reset();
                // Reset kills the tween and hides the object before it is pooled, so a reused
                // wrapper never inherits an old animation.
                flyTextPool.Push(wrapper);
                flyTextList.RemoveAt(index);
            }
        }
    }
}
