/*
 * Drives one camera, held inside a container object, through a main-menu view, an intro view, an
 * orthographic top-down view and a perspective view that follows the selected entity, and applies
 * touch pan and pinch zoom to it. Initialize finds the objects and picks the intro or menu
 * framing, and it must run before any other member because every method uses the references it
 * stores. After that, events switch views: GameStarted tweens the orthographic size, and
 * GameViewToggled swaps between the follow view and the top-down view. While that tween runs,
 * isTweening stops the per-frame following, panning and pinching. Entering the follow view saves
 * the top-down size and position so that leaving it can restore them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : ManagerBase
{
    private const string CAMERA_NAME = "Main Camera";

    private const float MAIN_MENU_PERSPECTIVE_FOV = 34.9f;
    private const float MAIN_MENU_ORTHOGRAPHIC_SIZE = 8.8f;

    /// <summary>
    /// The top-down follow routine clamps the size into this 8 to 21 range on every frame in which
    /// fewer than two touches are present.
    /// </summary>
    private const float MIN_VALID_PLAYER_ORTHOGRAPHIC_SIZE = 8.0f;
    private const float MAX_VALID_PLAYER_ORTHOGRAPHIC_SIZE = 21.0f;
    private const float INTRO_ORTHOGRAPHIC_SIZE = 18.0f;
    private const float TOPDOWN_ORTHOGRAPHIC_SIZE = 21.0f;
    private const float FOLLOW_PLAYER_ORTHOGRAPHIC_SIZE = 8.0f;

    /// <summary>
    /// These are the wider bounds that Zoom and PanAndZoom clamp to, so a pinch can briefly reach 5
    /// or 24 before the follow routine pulls the size back into 8 to 21.
    /// </summary>
    private const float MIN_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE = 5.0f;
    private const float MAX_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE = 24.0f;

    /// <summary>
    /// In the orthographic view a negative near plane keeps geometry that lies behind the camera's
    /// own position inside the drawn volume.
    /// </summary>
    private const float ORTHO_NEAR_PLANE = -100f;
    private const float PERSPECTIVE_NEAR_PLANE = 0.01f;

    private GameObject cameraContainer;
    private GameObject cameraGO;

    private Camera camera;

    /// <summary>
    /// This is the default top-down camera position, used when no position has been saved; the game
    /// mode's horizontal start offset is added to it.
    /// </summary>
    private Vector3 CAMERA_POSITION = new Vector3(20.7f, 22.46f, 20.45f);
    private Vector3 CAMERA_ROTATION = new Vector3(40, -135, 0);

    private Vector3 CAMERA_POSITION_MAIN_MENU = new Vector3(0.0f, 5.3f, 9);
    private Vector3 CAMERA_ROTATION_MAIN_MENU = new Vector3(-6.298f, -180f, 0);

    /// <summary>
    /// This flag picks the routine DoLateUpdate runs, and while it is set Pan and PanAndZoom do not
    /// move the camera.
    /// </summary>
    private bool isFirstPersonMode;
    /// <summary>
    /// This is true from the start of the GameStarted zoom tween until the tween's OnComplete
    /// callback clears it.
    /// </summary>
    private bool isTweening;

    public GameObject CameraGO => cameraGO;

    public CameraManager()
    {

    }

    public override void Initialize()
    {
        isTweening = false;

        cameraContainer = GameObject.Find(Constants.CAMERA_CONTAINER);
        cameraGO = Utils.FindGameObject(cameraContainer, CAMERA_NAME);
        camera = cameraGO.GetComponent<Camera>();

        // The intro plays only when the debug settings ask for it and the start menu is not
        // skipped; otherwise the main-menu framing is applied directly.
        if (DebugEngine.Instance.ShouldPlayAppIntro && !DebugEngine.Instance.skipStartMenu)
            ResetCameraToIntroView();
        else
            ResetCameraToMainMenuView();

        isFirstPersonMode = false;

        CheckImageEffects();
    }

    /// <summary>
    /// Each optional image effect is switched on only when advanced graphics are available, and an
    /// effect whose component is absent is skipped.
    /// </summary>
    private void CheckImageEffects()
    {
        var vignetteEffect = cameraGO.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        if (vignetteEffect != null)
            vignetteEffect.enabled = DebugEngine.Instance.HasAdvancedGraphics();

        var lookupEffect = cameraGO.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionLookup>();
        if (lookupEffect != null)
            lookupEffect.enabled = DebugEngine.Instance.HasAdvancedGraphics();
    }

    public override void RegisterEvents()
    {
        Context.Me.EventManager.RegisterObserver(EventId.GameViewToggled, new EventObserver(OnEvent));
        Context.Me.EventManager.RegisterObserver(EventId.GameStarted, new EventObserver(OnEvent));
        Context.Me.EventManager.RegisterObserver(EventId.BuildingSpawned, new EventObserver(OnEvent));
    }

    public override void Destroy()
    {
    }

    public override void OnEvent(EventId eventid, GameEvent args)
    {
        switch (eventid)
        {
            case EventId.GameStarted:
                isTweening = true;
                // The size first jumps to 31 and then eases to the game mode's initial zoom over 4
                // seconds. The flag keeps DoLateUpdate and ResetCameraToTopDownView from
                // overwriting the size while it animates.
                camera.orthographicSize = 31;
                camera.DOOrthoSize(Context.Me.GameplayManager.GameModeObject.GetCameraInitialZoom(), 4).SetEase(Ease.InOutCubic).OnComplete(() => { isTweening = false; });
                break;
            // This event is registered but changes nothing.
            case EventId.BuildingSpawned:
                break;
            case EventId.GameViewToggled:
                isFirstPersonMode = args.GameViewType == GameViewType.FirstPersonView;

                if (isFirstPersonMode)
                    ResetCameraToFirstPersonView();
                else
                    ResetCameraToTopDownView();

                // Depth of field can only turn on in the follow view; the top-down view always
                // turns it off.
                EnableDepthOfField(isFirstPersonMode);
                break;
        }
    }

    /// <summary>
    /// The intro applies the menu framing and tilts the container 50 degrees about X. After a 3
    /// second delay it rotates back to zero over 4 seconds. Oscillation stays off so it does not
    /// fight the tween, and the OnComplete callback turns it back on.
    /// </summary>
    private void ResetCameraToIntroView()
    {
        ResetCameraToMainMenuView();

        var pos = cameraContainer.GetComponent<OscillatePosition>();
        if (pos != null)
            pos.enabled = false;

        var rot = cameraContainer.GetComponent<OscillateRotation>();
        if (rot != null)
            rot.enabled = false;

        cameraContainer.transform.rotation = Quaternion.Euler(50, 0, 0);
        cameraContainer.transform.DORotate(Vector3.zero, 4).SetEase(Ease.InOutSine).SetDelay(3.0f).OnComplete(() =>
        {
            if (pos != null)
                pos.enabled = true;

            if (rot != null)
                rot.enabled = true;
        });
    }

    /// <summary>
    /// The effect is on only when enable is true, advanced graphics are available and the debug
    /// flag allows it. The component is fetched without a null check, so the camera object must
    /// carry it.
    /// </summary>
    private void EnableDepthOfField(bool enable)
    {
        bool isEnabled = false;
        if (enable)
        {
            isEnabled = DebugEngine.Instance.HasAdvancedGraphics() && DebugEngine.Instance.showDepthOfField;
        }

        cameraGO.GetComponent<gbFactory.DepthOfField>().enabled = isEnabled;
    }

    private void ResetCameraToMainMenuView()
    {
        camera.fieldOfView = MAIN_MENU_PERSPECTIVE_FOV;
        camera.orthographic = false;

        // The menu asks for depth of field, but the graphics and debug checks in
        // EnableDepthOfField still decide whether it shows.
        EnableDepthOfField(true);

        camera.nearClipPlane = 0.1f;

        cameraContainer.transform.position = Vector3.zero;
        cameraContainer.transform.rotation = Quaternion.identity;
        cameraContainer.transform.localScale = Vector3.one;

        var pos = cameraContainer.GetComponent<OscillatePosition>();
        if (pos != null)
            pos.enabled = true;

        var rot = cameraContainer.GetComponent<OscillateRotation>();
        if (rot != null)
            rot.enabled = true;

        cameraGO.transform.position = CAMERA_POSITION_MAIN_MENU;
        cameraGO.transform.rotation = Quaternion.Euler(CAMERA_ROTATION_MAIN_MENU);
        cameraGO.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The value -1 means no size has been saved; any positive value is treated as a size saved by
    /// ResetCameraToFirstPersonView.
    /// </summary>
    private float lastOrthoSize = -1f;

    /// <summary>
    /// A zero vector means no position has been saved, so a saved position that is exactly at the
    /// origin is also treated as unsaved.
    /// </summary>
    private Vector3 lastOrthoCamPos = Vector3.zero;

    private void ResetCameraToTopDownView()
    {
        camera.orthographic = true;

        // During the GameStarted tween the size belongs to the tween, so only the other settings
        // are reset.
        if (!isTweening)
        {
            camera.orthographicSize = lastOrthoSize > 0.0f ? lastOrthoSize : TOPDOWN_ORTHOGRAPHIC_SIZE;
        }

        camera.nearClipPlane = ORTHO_NEAR_PLANE;
        camera.clearFlags = CameraClearFlags.SolidColor;

        cameraContainer.transform.position = Vector3.zero;
        cameraContainer.transform.rotation = Quaternion.identity;
        cameraContainer.transform.localScale = Vector3.one;

        // The saved value is the camera's local position, but it is assigned as a world position.
        // The two match because the container has just been reset to the origin with identity
        // rotation and unit scale.
        cameraGO.transform.position = lastOrthoCamPos != Vector3.zero ? lastOrthoCamPos : CAMERA_POSITION;
        var posOffset = Context.Me.GameplayManager.GameModeObject.GetCameraInitialPosition();
        // Only the horizontal part of the mode's start position is added to the base position, so
        // the camera keeps its height. A saved position already holds it.
        posOffset.y = 0.0f;
        if (lastOrthoCamPos == Vector3.zero)
            cameraGO.transform.position += posOffset;
        cameraGO.transform.rotation = Quaternion.Euler(Context.Me.GameplayManager.GameModeObject.GetCameraInitialRotation());
        cameraGO.transform.localScale = Vector3.one;

        // Both oscillators are turned off so the container stays at the origin while the player
        // pans.
        var pos = cameraContainer.GetComponent<OscillatePosition>();
        if (pos != null)
            pos.enabled = false;

        var rot = cameraContainer.GetComponent<OscillateRotation>();
        if (rot != null)
            rot.enabled = false;
    }

    /// <summary>
    /// The view becomes a 60 degree perspective view with a skybox. Only position oscillation is
    /// turned off and rotation oscillation is left as it was. FollowFirstPersonModePlayer then
    /// places the camera on each frame.
    /// </summary>
    private void ResetCameraToFirstPersonView()
    {
        // The top-down size and the camera's place in its container are stored so that switching
        // back restores the same framing.
        lastOrthoSize = camera.orthographicSize;
        lastOrthoCamPos = cameraGO.transform.localPosition;

        camera.orthographic = false;

        camera.fieldOfView = 60.0f;
        camera.nearClipPlane = PERSPECTIVE_NEAR_PLANE;
        camera.clearFlags = CameraClearFlags.Skybox;

        var pos = cameraContainer.GetComponent<OscillatePosition>();
        if (pos != null)
            pos.enabled = false;
    }

    public override void DoLateUpdate(float dt)
    {
        // While the start tween runs, neither follow routine touches the camera.
        if (isTweening)
            return;

        if (isFirstPersonMode)
            FollowFirstPersonModePlayer(dt);
        else
            FollowTopDownModePlayer(dt);
    }

    /// <summary>
    /// This runs only when the debug follow flag is set and the main player exists. It moves the
    /// container toward the player, so the camera's offset inside the container keeps the viewing
    /// angle. The inner check repeats the outer one and always passes here.
    /// </summary>
    private void FollowTopDownModePlayer(float dt)
    {
        if (DebugEngine.Instance.followPlayerTopDownView && Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player != null)
        {
            Vector3 playerPosition = Vector3.zero;

            float orthoSize = TOPDOWN_ORTHOGRAPHIC_SIZE;

            if (DebugEngine.Instance.followPlayerTopDownView && Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player != null)
            {
                playerPosition = Context.Me.PlayerContextManager.GetMainPlayer().PlayerManager.Player.Position;
                orthoSize = FOLLOW_PLAYER_ORTHOGRAPHIC_SIZE;
            }

            // During a multi-touch pinch the size is left to PanAndZoom; otherwise it is eased
            // back into the 8 to 21 range.
            if (!Context.Me.InputManager.IsMoreThanOneTouchPresent())
            {
                orthoSize = Mathf.Clamp(camera.orthographicSize, MIN_VALID_PLAYER_ORTHOGRAPHIC_SIZE, MAX_VALID_PLAYER_ORTHOGRAPHIC_SIZE);

                // The velocity starts at zero on each call, so each frame's damping is a fresh
                // catch-up step that carries no momentum between frames.
                float smoothDampVelocity = 0f;
                orthoSize = Mathf.SmoothDamp(camera.orthographicSize, orthoSize, ref smoothDampVelocity, 0.1f);

                camera.orthographicSize = orthoSize;
            }

            Vector3 velocity = Vector3.zero;
            playerPosition = Vector3.SmoothDamp(cameraContainer.transform.position, playerPosition, ref velocity, 0.1f);
            cameraContainer.transform.position = playerPosition;
        }
    }

    /// <summary>
    /// The camera moves only when a selected entity and its camera-position object both exist;
    /// otherwise it stays where it is.
    /// </summary>
    private void FollowFirstPersonModePlayer(float dt)
    {
        Transform entityTransform = null;
        Transform camPosTransform = null;

        if (Context.Me.SelectionManager.SelectedEntity != null)
        {
            entityTransform = Context.Me.SelectionManager.SelectedEntity.transform;
            if (Context.Me.SelectionManager.SelectedEntityCamPosGO != null)
            {
                camPosTransform = Context.Me.SelectionManager.SelectedEntityCamPosGO.transform;
            }
        }

        if (entityTransform != null && camPosTransform != null)
        {
            float distance = DebugEngine.Instance.thirdPersonCamFollowDistance;
            float heightOffset = DebugEngine.Instance.thirdPersonCamHeight;

            // calculate position
            Vector3 targetPosition = entityTransform.position - distance * entityTransform.forward + Vector3.up * heightOffset;

            Vector3 velocity = Vector3.zero;
            targetPosition = Vector3.SmoothDamp(camera.transform.position, targetPosition, ref velocity, 0.12f);

            // calculate rotation
            Quaternion lookRotation = Quaternion.Euler(camPosTransform.eulerAngles.x, entityTransform.eulerAngles.y, 0);
            Quaternion targetRotation = Quaternion.Slerp(camera.transform.rotation, lookRotation, Mathf.Clamp01(5f * Time.deltaTime));

            camera.transform.position = targetPosition;
            camera.transform.rotation = targetRotation;
        }
    }

    /// <summary>
    /// Panning applies only in the free top-down view and never during the tween. An orthographic
    /// view spans 2 times the size in world units over the pixel height, so a 50 pixel drag with
    /// size 10 and a height of 1000 pixels moves 1 unit. Old minus new makes the scene follow the
    /// finger. A null old position makes the whole product null, so GetValueOrDefault gives zero
    /// and the camera does not move.
    /// </summary>
    public void Pan(Vector2? oldTouchPosition, Vector2 newTouchPosition)
    {
        if (isTweening)
            return;

        if (isFirstPersonMode || DebugEngine.Instance.followPlayerTopDownView)
            return;

        var position = cameraGO.transform.position;
        position += cameraGO.transform.TransformDirection(((oldTouchPosition - newTouchPosition) * camera.orthographicSize / camera.pixelHeight * 2.0F).GetValueOrDefault());

        cameraGO.transform.position = GetClampedPosition(position);
    }

    /// <summary>
    /// X and Z are kept within -50 to 120 and height within 17 to 60.
    /// </summary>
    private Vector3 GetClampedPosition(Vector3 pos)
    {
        float boundThreshold = 50.0f;

        pos.x = Mathf.Clamp(pos.x, -boundThreshold, boundThreshold + 70);
        pos.y = Mathf.Clamp(pos.y, 17.0f, 60.0f);
        pos.z = Mathf.Clamp(pos.z, -boundThreshold, boundThreshold + 70);

        return pos;
    }

    /// <summary>
    /// Pinch handling keeps the world point under the two fingers fixed. The midpoint offset from
    /// screen centre, (p0 + p1 - screen) times size over height, is added, then the size is scaled,
    /// then the same offset is subtracted using the new touches and the new size. The shifts happen
    /// only in the free top-down view, but the zoom also applies in the follow views.
    /// </summary>
    public void PanAndZoom(Vector2? oldTouchPosition0, Vector2? oldTouchPosition1, Vector2 newTouchPosition0, Vector2 newTouchPosition1, float oldTouchDistance, float newTouchDistance, Vector2 oldTouchVector, Vector2 newTouchVector)
    {
        if (isTweening)
            return;

        bool isInTopDownView = !isFirstPersonMode && !DebugEngine.Instance.followPlayerTopDownView;

        var screenSize = new Vector2(camera.pixelWidth, camera.pixelHeight);

        if (isInTopDownView)
        {
            var position = cameraGO.transform.position;
            position += cameraGO.transform.TransformDirection(((oldTouchPosition0 + oldTouchPosition1 - screenSize) * camera.orthographicSize / screenSize.y).GetValueOrDefault());

            cameraGO.transform.position = GetClampedPosition(position);
        }

        // Spreading the fingers shrinks the size, which zooms in; for example, a distance going
        // from 200 to 400 turns size 10 into 5.
        camera.orthographicSize *= oldTouchDistance / newTouchDistance;
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize, MIN_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE, MAX_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE);

        if (isInTopDownView)
        {
            // This second shift is not passed through GetClampedPosition.
            cameraGO.transform.position -= cameraGO.transform.TransformDirection(((newTouchPosition0 + newTouchPosition1 - screenSize) * camera.orthographicSize / screenSize.y));
        }
    }

    /// <summary>
    /// A positive amount zooms out. The result is clamped to 5 to 24, and unlike the touch methods
    /// this ignores the tween flag.
    /// </summary>
    public void Zoom(float amount)
    {
        camera.orthographicSize += amount;
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize, MIN_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE, MAX_LIMIT_ZOOM_ORTHOGRAPHIC_SIZE);
    }
}
