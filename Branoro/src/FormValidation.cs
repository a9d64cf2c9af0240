/*
 * Each frame, enables the submit button only when every validator under this object passes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FormValidation : MonoBehaviour
{
    List<InputValidationBase> inputFields;
    [SerializeField]
    Button submitButton;

    private void Awake()
    {
        // Passing true also collects validators that are inactive now; the Update check treats a
        // validator that is inactive in the hierarchy as passing.
        inputFields = GetComponentsInChildren<InputValidationBase>(true).ToList();
    }
    void Update()
    {
        submitButton.interactable = inputFields.All(f => {
            if (!f.gameObject.activeInHierarchy) return true;
            return f.IsValid;
        });
    }
}
