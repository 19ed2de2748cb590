/*
 * A MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;

public class XOKeyboard : MonoBehaviour
{
    void Start() {
    }

    void Update() {
        
    }
    
}
