/*
 * Animates the human player. walkTrigger sets the walk flag, and ActionTrigger plays the animation
 * state named by AllRef.instance.ActionString, which SpotDetect sets while the player stands in a
 * spot. During an action the controls are hidden for three seconds; then the current spot's
 * OnActionPerformed runs, and the pick-up effect plays a second later. On a character-switch
 * event, the animator, camera target and mother reference are re-pointed at the HumanPlayer-tagged
 * object.
 */
using UnityEngine;
using System.Collections;

public class MyCharacterController : MonoBehaviour
{
    Animator anim;
    bool isWalk;

    void OnEnable()
    {
        Character.OnCharacterSwitchedOn += _OnCharacterSwitchedOn;

    }

    void OnDisable()
    {
        Character.OnCharacterSwitchedOn -= _OnCharacterSwitchedOn;
    }
    void _OnCharacterSwitchedOn()
    {

        print("Character is Changed");       
        AllRef.instance.myCharacterController.anim = GameObject.FindGameObjectWithTag("HumanPlayer").GetComponent<Animator>();
        AllRef.instance.cameramanager.target =  GameObject.FindGameObjectWithTag("HumanPlayer").transform;
        AllRef.instance.PlayerMotherObj = GameObject.FindGameObjectWithTag("HumanPlayer");        

    }

    void Update()
    {
    }

    public void walkTrigger(bool isWalk)
    {
        if (isWalk)
        {
            anim.SetBool("walk", true);
        }
        else if (!isWalk)
        {
            anim.SetBool("walk", false);
        }
    }

    public void ActionTrigger()
    {
        if (string.IsNullOrEmpty(AllRef.instance.ActionString))
        {
            Debug.Log("Action String was Empty");
            return;
        }

        // Moves the current spot's object far out of the play area before the action plays;
        // waitForControls still calls that spot afterwards.
        AllRef.instance.CurrentSpotDetect.transform.position = new Vector3(5000f, 5000f, 5000f);

       
        print(AllRef.instance.ActionString);
        anim.SetBool("walk", false);
        anim.Play(AllRef.instance.ActionString);

        StartCoroutine(waitForControls(3.0f));
    }

    IEnumerator waitForControls(float seconds)
    {
        AllRef.instance.PlayerControls.SetActive(false);

        AllRef.instance.TouchPadImage.enabled = false;

        yield return new WaitForSeconds(seconds);
        AllRef.instance.PlayerControls.SetActive(true);
        AllRef.instance.TouchPadImage.enabled = true;

        AllRef.instance.CurrentSpotDetect.GetComponent<SpotDetect>().OnActionPerformed();


        yield return new WaitForSeconds(1.0f);
        AllRef.instance.FXItemPick.Play();

    }
}
