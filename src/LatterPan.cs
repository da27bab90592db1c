/*
 * Component holding a single public IsCorrectByhint flag and no behaviour.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class LatterPan : MonoBehaviour
{

    public bool IsCorrectByhint;

}
