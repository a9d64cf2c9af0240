/*
 * Finds the BendedPart children once and drives them, either all together or one found by name.
 * Each part runs its own coroutine, so parts animate at the same time and each calls its own
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SheetAnimation : MonoBehaviour
{
    private List<BendedPart> parts;

    public List<BendedPart> Parts
    {
        get
        {
            // Filled on first access only; parts added later and inactive children are not
            // included.
            if (parts == null)
            {
                parts = GetComponentsInChildren<BendedPart>().ToList();
            }
            return parts;
        }
    }

    [SerializeField]
    private int animationSpeed = 20;

    [ContextMenu("Reset All")]
    public void ResetAll()
    {
        Parts.ForEach(p => p.ResetToInitial());
    }

    [ContextMenu("Animate All")]
    public void AnimateAll()
    {
        // Every part gets its own callback, so "all done" is logged once per part, not once
        // overall.
        Parts.ForEach(p => p.Animate(() =>
        {
            Debug.Log("all done");
        }));
    }

    [ContextMenu("Animate All Reversed")]
    public void AnimateAllReversed()
    {
        Parts.ForEach(p => p.Animate(() =>
        {
            Debug.Log("all done");
        }, -1));
    }

    [ContextMenu("Test Single")]
    private void TestSinglePart()
    {
        ClosePart("shortinner1", () => { });
    }

    public void ClosePart(string partName, Action done)
    {
        string partNameLower = partName.ToLower();
        foreach (BendedPart part in Parts)
        {
            // Matched case-insensitively; only the first match animates, and with no match done is
            // never called.
            if (part.name.ToLower() == partNameLower)
            {
                part.Animate(done);
                break;
            }
        }
    }
}
