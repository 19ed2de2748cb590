/*
 * Declares another Unity component class with no fields or methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class XOButtonKeyboardManager : MonoBehaviour
{
   
    
}
