/*
 * Shows all direct children of partsParent, or hides one by name.
 */
using UnityEngine;

public class SheetParts : MonoBehaviour
{
    [SerializeField]
    private Transform partsParent;

    [ContextMenu("ShowAll()")]
    public void ShowAll()
    {
        // Enumerating a Transform yields only its direct children.
        foreach (Transform part in partsParent)
        {
            part.gameObject.SetActive(true);
        }
    }

    public void HidePart(string partName)
    {
        foreach (Transform part in partsParent)
        {
            // Exact, case-sensitive match; only the first child with the name is hidden, and
            // unknown names do nothing.
            if (part.name == partName)
            {
                part.gameObject.SetActive(false);
                return;
            }
        }
    }
}
