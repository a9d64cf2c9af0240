/*
 * View for one data row, filled by LinksManager with an icon and a line of text.
 */
using UnityEngine;
using UnityEngine.UI;
public class LinksDataRow : MonoBehaviour
{
    public Image icon;
    public Text dataText;
}
