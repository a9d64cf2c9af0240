/*
 * Maps a section key to display settings held in ProductionData assets, and falls back to a
 * default asset when no template matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cydazo.Links
{
    [CreateAssetMenu(menuName = "Links/Data Templates")]
    public class DataTemplates : ScriptableObject
    {
        [SerializeField]
        ProductionData defaultTemplate;

        [SerializeField]
        List<ProductionData> templates;

        public ProductionDataForUI GetTemplate(string key)
        {
            var data = defaultTemplate.productionDataForUI;
            foreach (var item in templates)
            {
                // Compares the asset name with the key ignoring case, and the first match wins. A
                // null key throws here.
                if (item.name.ToLower() == key.ToLower())
                {
                    data = item.productionDataForUI;
                    break;
                }
            }
            return data;
        }
    }
}
