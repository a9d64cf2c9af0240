/*
 * Fills a UI dropdown from a serialized list of activity entries and applies the chosen one. On
 * enable it rebuilds the option texts from each entry's translated string. The selected entry then
 * sets the company label's translatable text, shows or hides the role row, and stores the entry
 * asset's name in a shared string variable.
 */
using Localization;
using SceneAgnostic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ActivityDropdown : MonoBehaviour
{

    [SerializeField]
    private Dropdown dropdown;

    [SerializeField]
    private TranslatableUiText companyLabel;

    [SerializeField]
    private GameObject roleRow;

    [Space]
    [SerializeField]
    private List<ActivityOptions> options;

    [Space]
    [SerializeField]
    private StringVariable activityVar;

    [System.Serializable]
    public struct ActivityOptions
    {
        public TranslatableStringAsset option;
        public TranslatableStringAsset companyLabel;
        public bool showRole;
    }

    /// <summary>
    /// val must be a valid index into options. The dropdown entries are built in list order, so a
    /// dropdown index and a list index refer to the same entry.
    /// </summary>
    public void OnValueChanged(int val)
    {
        var option = options[val];
        companyLabel.Translatable = option.companyLabel.translatableString;
        roleRow.SetActive(option.showRole);
        activityVar.Value = option.option.name;
    }

    private void OnEnable()
    {
        dropdown.options.Clear();

        var _options = options.Select(o => o.option.translatableString.Value).ToList();
        dropdown.AddOptions(_options);

        // Rebuilding the options does not call this handler, so the current selection is applied
        // directly.
        OnValueChanged(dropdown.value);

    }
}
