using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes rows from a template under its content; the template itself stays hidden.
/// </summary>
public class UIList : MonoBehaviour
{
    public GameObject rowTemplate;
    public Transform content;

    private readonly List<GameObject> currentRows = new List<GameObject>();

    /// <summary>
    /// Replaces the current rows with count new ones and returns their T components in order.
    /// </summary>
    public List<T> CreateList<T>(int count) where T : Component
    {
        ClearCurrentList();
        var rows = new List<T>();
        for (int i = 0; i < count; i++)
        {
            GameObject row = Instantiate(rowTemplate, content);
            row.SetActive(true);
            currentRows.Add(row);
            rows.Add(row.GetComponent<T>());
        }
        return rows;
    }

    public void ClearCurrentList()
    {
        currentRows.ForEach(Destroy);
        currentRows.Clear();
    }
}
