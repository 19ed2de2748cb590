/*
 * Declares a Unity component class with no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class XOButtonKeyboard : MonoBehaviour
{
   
    
}
