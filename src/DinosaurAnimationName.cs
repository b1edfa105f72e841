/*
 * Holds animation name strings that are set in the Inspector for one dinosaur; the class has no
 * behaviour of its own.
 */
using UnityEngine;

public class DinosaurAnimationName : MonoBehaviour
{
    public string Idle;
    public string[] IdleOther;
    public string Walk;
    public string Eat;
    public string JumpUp;
    public string Dropping;
    public string DropDown;
    public string HappyShout;
    public string Knock; 
}
