using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reuses clones of prefab: a borrowed clone comes inactive, and GiveBackAll takes every borrowed
/// one back.
/// </summary>
public class XOObjectPoolManager : MonoBehaviour
{
    public GameObject prefab;

    private List<GameObject> freeObjects = new List<GameObject>();
    private List<GameObject> borrowedObjects = new List<GameObject>();

    public T BorrowObject<T>()
    {
        GameObject obj = freeObjects.FirstOrDefault();
        if (obj == null)
        {
            obj = Instantiate(prefab, transform);
        }
        freeObjects.Remove(obj);
        obj.SetActive(false);
        borrowedObjects.Add(obj);
        return obj.GetComponent<T>();
    }

    public void GiveBackAll()
    {
        borrowedObjects.ForEach(a => a.SetActive(false));
        freeObjects.AddRange(borrowedObjects);
        borrowedObjects.Clear();
    }
}
