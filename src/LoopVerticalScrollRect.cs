using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical list with one cell per item under content; each cell is sent Load with the item and
/// its index, and cells left over are hidden.
/// </summary>
public class LoopVerticalScrollRect : MonoBehaviour
{
    public GameObject prefab;
    public Transform content;

    private List<GameObject> cells = new List<GameObject>();

    public void Load(IList datas, bool isReset)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (i == cells.Count)
            {
                cells.Add(Instantiate(prefab, content));
            }
            cells[i].SetActive(true);
            cells[i].SendMessage("Load", new object[] { datas[i], i });
        }
        for (int i = datas.Count; i < cells.Count; i++)
        {
            cells[i].SetActive(false);
        }
    }
}
