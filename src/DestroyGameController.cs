/*
 * Marks this object to survive scene loads instead of being destroyed.
 */
using UnityEngine;

public class DestroyGameController : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform);
    }
}
