/*
 * Matches incoming machine data to a fixed set of machine buttons and opens the details card for
 * the button that is clicked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cydazo.Links
{
    public class LinksAllMachinesUI : MonoBehaviour
    {

        [SerializeField]
        MachineDataUICard machineDetails;

        [SerializeField]
        List<LinksMachineButton> buttons;

        private void Start()
        {
            // Gives each button its back-reference for OpenDetails and disables it until data
            // arrives.
            foreach (var b in buttons)
            {
                b.AllMachinesUI = this;
                b.Enable(false);
            }
        }

        public void SetData(List<MachineProductionData> machinesData)
        {
            foreach (var btn in buttons)
            {
                // Takes the first machine whose name contains one of the button's patterns.
                var relevantMachine = machinesData.FirstOrDefault(
                    md => btn.MatchKey(md.machine)
                );

                // A match with a null or empty machine name leaves the button greyed out and
                // non-interactive.
                if(string.IsNullOrEmpty(relevantMachine.machine))
                {
                    btn.Enable(false);
                }
                else
                {
                    // The button's object name becomes the title the details card shows when no
                    // icon is set.
                    relevantMachine.machineName = btn.name; 
                    btn.Enable(true);
                    btn.SetData(relevantMachine);
                }
            }
        }

        public void OpenDetails(MachineProductionData machineProductionData)
        {
            machineDetails.SetData(machineProductionData);
            machineDetails.gameObject.SetActive(true);
        }
    }
}
