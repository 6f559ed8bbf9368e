/*
 * Gathers the GamePlay scene's shared objects and components in one component. Awake stores it in
 * the static instance, so other scripts reach these fields once it has woken. A later AllRef
 * replaces the earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay scene's shared references, reached through instance.
/// </summary>
public class AllRef : MonoBehaviour
{
    public static AllRef instance;

    public GameObject PlayerMotherObj, PlayerFatherObj, PointerObj, CurrentSpotDetect, PlayerControls;
    public Text UIDialogInitialText;
    public Image TouchPadImage;
    public AudioSource FXItemPick;
    public MyCharacterController myCharacterController;
    public CameraManager cameramanager;
    public LevelManager levelmanager;
    public string ActionString;

    void Awake()
    {
        instance = this;
    }
}
