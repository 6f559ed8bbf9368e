using UnityEngine;

/// <summary>
/// On each human character; tells MyCharacterController when the character is switched on.
/// </summary>
public class Character : MonoBehaviour
{
    public delegate void CharacterSwitchedOn();
    public static event CharacterSwitchedOn OnCharacterSwitchedOn;

    void OnEnable()
    {
        if (OnCharacterSwitchedOn != null)
            OnCharacterSwitchedOn();
    }
}
