/*
 * Validators expose IsValid, which calls Validate afresh on every read.
 */
using UnityEngine;

public abstract class InputValidationBase : MonoBehaviour
{
    protected abstract bool Validate();

    public bool IsValid { get => Validate(); }
}
