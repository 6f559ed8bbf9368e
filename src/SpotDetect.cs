/*
 * A trigger zone for one step of a level. When the HumanPlayer enters, it publishes its action
 * name in AllRef for MyCharacterController.ActionTrigger. Unless isOffOnActionPerform is set, it
 * also shows and hides its object lists, shows its instruction and counts an objective. With that
 * flag set, those effects wait for OnActionPerformed, which the controller calls after the action
 * animation. Leaving the zone clears the action name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpotDetect : MonoBehaviour {

    public bool isObjectiveAchived;
    public bool isOffOnActionPerform;
    [Header("GameObject Show/Hide")]
    public GameObject[] ToShow;
    public GameObject[] ToHide;

    [Header("UI Dialog(Instruction For Next)")]
    public bool isShowInstruction;
    public GameObject UIDialogObj;
    public Text UIDialogeText;
    public string InstructionsToShow;

    [Header("ToHumanAnimation")]
    public string ToPerformActionString;

    void Start()
    {
        // With several spots, whichever runs Start last stays registered as current.
        AllRef.instance.CurrentSpotDetect = this.gameObject;
        AllRef.instance.ActionString = null;
    }
   
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "HumanPlayer")
        {
            AllRef.instance.ActionString = ToPerformActionString;
            if (!isOffOnActionPerform)
            {                            
                if (isShowInstruction)
                {
                    UIDialogObj.SetActive(true);
                    UIDialogeText.text = InstructionsToShow;
                }
                if (isObjectiveAchived)
                {
                    // Each achieving spot takes one from Objectives, once only, so neither walking
                    // back in nor its action takes another, and checks for a win right away.
                    AllRef.instance.levelmanager.Objectives -= 1;
                    isObjectiveAchived = false;
                    AllRef.instance.levelmanager.OnLevelCheck();
                }
                print("0000");
                foreach (GameObject g in ToShow)
                {

                    g.SetActive(true);
                }
                foreach (GameObject g in ToHide)
                {
                    // The pick-up sound plays once per hidden object.
                    AllRef.instance.FXItemPick.Play();
                    g.SetActive(false);
                }
                
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "HumanPlayer")
        {
            // Empty makes ActionTrigger log and ignore presses made outside any spot.
            AllRef.instance.ActionString = string.Empty;
        }
    }

    public void OnActionPerformed()
    {

        foreach (GameObject g in ToHide)
        {

            g.SetActive(false);
        }
        foreach (GameObject g in ToShow)
        {
            AllRef.instance.FXItemPick.Play();
            g.SetActive(true);
        }
        if (isShowInstruction)
        {
            UIDialogObj.SetActive(true);
            UIDialogeText.text = InstructionsToShow;
        }
        // OnLevelCheck acts only once Objectives reaches 0 or the level is lost, so it can follow
        // every decrement.
        if (isObjectiveAchived)
        {
            AllRef.instance.levelmanager.Objectives -= 1;
            AllRef.instance.levelmanager.OnLevelCheck();
        }
    }

    
}
