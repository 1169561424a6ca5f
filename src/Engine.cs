/*
 * Bootstraps the game loop. Start initialises DOTween, builds the metadata and iOS managers,
 * attaches a Context component and hands it this engine, then asks for a Game Center login.
 * Afterwards it forwards each frame, fixed-step and application lifecycle callback to that
 * Context.
 */
using DG.Tweening;
using UnityEngine;

public class Engine : MonoBehaviour
{
  private Context context;
  private MetadataManager metadataManager;

  public static Engine Instance
  {
    get;
    private set;
  }
  
  public iOSManagers ManageriOS
  {
    get;
    private set;
  }

  public void Awake ()
  {
    Instance = this;
    Application.targetFrameRate = 30;
  }

  public void Start ()
  {
    DOTween.Init (true, null, null);
    
    this.metadataManager = new MetadataManager();
    
    this.ManageriOS = new iOSManagers ();
    this.context = this.gameObject.AddComponent<Context>();
    this.context.Create (this);

    this.ManageriOS.LoginToGameCenter ();
  }

  public void Update ()
  {
    float deltaTime = Time.deltaTime;

    // Both calls get the same frame delta, and DoUpdate always runs before DoAlwaysOnUpdate.
    this.context.DoUpdate (deltaTime);
    this.context.DoAlwaysOnUpdate (deltaTime);
  }

  public void LateUpdate ()
  {
    float deltaTime = Time.deltaTime;
    
    this.context.DoLateUpdate (deltaTime);
  }

  public void FixedUpdate ()
  {
    float deltaTime = Time.fixedDeltaTime;

    this.context.DoFixedUpdate (deltaTime);
  }
  
  public void OnApplicationFocus (bool hasFocus)
  {
    // The context is only created in Start, so lifecycle callbacks that arrive before Start has
    // run are ignored.
    if (this.context != null)
    {
      this.context.OnGameFocusChanged (hasFocus);
    }
  }
  
  public void OnApplicationPause (bool isPaused)
  {
    if (this.context != null)
    {
      this.context.OnGamePause (isPaused);
    }
  }
  
  public void OnApplicationQuit ()
  {
    if (this.context != null)
    {
      this.context.OnGameQuit ();
    }
  }
}
