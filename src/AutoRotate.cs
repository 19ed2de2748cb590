/*
 * Spins the object every frame by velocity degrees per second per axis, in local or world Euler
 * angles, and can pause, resume or reset it.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public Vector3 velocity;
    public bool isRotate = true;
    public bool isLocal = true;

    void Update()
    {
        if (isRotate)
        {

            if (isLocal)
            {
                // Scaling by deltaTime makes the speed frame-rate independent, e.g. velocity
                // (0,90,0) turns a quarter circle per second.
                transform.localEulerAngles += (velocity * Time.deltaTime);
            }
            else
            {
                transform.eulerAngles += (velocity * Time.deltaTime);
            }

        }

    }

    public void StartRotate(){
        isRotate = true;
    }

    public void StopRotate(){
        isRotate = false;
    }

    public void Reload(){
        gameObject.transform.localEulerAngles = Vector3.zero;
    }
}
