/*
 * Fills a details card for one machine. It shows the icon when one is set, otherwise the machine
 * name as title, then fills one card per data entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cydazo.Links
{
    public class MachineDataUICard : MonoBehaviour
    {
        [SerializeField]
        Text machineTitle;
        [SerializeField]
        Image icon;

        [SerializeField]
        ProductionDataUI[] cards;

        public void SetData(MachineProductionData productionData)
        {
            var hasIcon = productionData.machineIcon != null;
            machineTitle.gameObject.SetActive(!hasIcon);
            icon.gameObject.SetActive(hasIcon);
            if (hasIcon)
            {
                icon.sprite = productionData.machineIcon;
            }
            else
            {
                machineTitle.text = productionData.machineName;
            }
            
            var amount = productionData.data.Count;
            // Cards are filled by position and spare cards are blanked. With 3 entries and 5
            // cards, cards 0 to 2 show data and cards 3 and 4 are blank. Entries beyond the card
            // count are not shown.
            for (int i = 0; i < cards.Length; i++)
            {
                if(i < amount)
                {
                    cards[i].SetData(productionData.data[i]);
                }
                else
                {
                    cards[i].SetBlank();
                }
            }
        }
    }
}
