using UnityEngine;

/// <summary>
/// Scene object holding the references to the scene's level, ship, selector and sound objects.
/// </summary>
public class SceneObjectContainer : MonoBehaviour
{
    public static SceneObjectContainer Instance { get; private set; }

    public GameObject LevelRoot;
    public GameObject MainMenuLevelRoot;
    public GameObject DefaultLevelColliders;
    public GameObject DefaultLevelCreepRoot;
    public GameObject DefaultLevelEnvironment;
    public GameObject DefaultLevelFinalShip;
    public GameObject DefaultLevelGround;
    public GameObject FinalShip;
    public GameObject Selectors;
    public GameObject EverLoopController;

    public void Awake()
    {
        Instance = this;
    }
}
