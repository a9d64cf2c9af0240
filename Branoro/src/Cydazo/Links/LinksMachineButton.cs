/*
 * Machine button that recognizes its machine by name patterns and turns its labels grey when
 * disabled. On click it asks LinksAllMachinesUI to show the data it last received.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Cydazo.Links
{
    public class LinksMachineButton : MonoBehaviour
    {
        [SerializeField]
        Sprite icon;

        public List<string> namingPatterns = new List<string>();

        List<Text> MachineLabel => GetComponentsInChildren<Text>().ToList();
        /// <summary>
        /// Case-sensitive substring test. An empty pattern list never matches, and an empty pattern
        /// matches any key.
        /// </summary>
        public bool MatchKey(string key) => namingPatterns.Any(p => key.Contains(p));

        public Button Button => GetComponent<Button>();

        MachineProductionData machineProductionData;

        public LinksAllMachinesUI AllMachinesUI { get; set; }

        private void Start()
        {
            // The lambda reads the field at click time, so it shows the latest SetData result.
            Button.onClick.AddListener(()=> {
                AllMachinesUI.OpenDetails(machineProductionData);
            });
        }


        public void SetData(MachineProductionData data)
        {
            machineProductionData = data;
            // Attaches this button's icon so the details card shows it in place of the title.
            machineProductionData.machineIcon = icon;
        }

        public void Enable(bool en)
        {
            Button.interactable = en;
            MachineLabel.ForEach(t =>
                t.color = en ? Color.red : Color.grey
            );
        }
    }
}
