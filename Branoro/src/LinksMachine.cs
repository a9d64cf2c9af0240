/*
 * Component holding a machine's display data, read by LinksManager.OpenWithMachine.
 */
using UnityEngine;

public class LinksMachine : MonoBehaviour
{
    public LinksData linksData;
    public string url;
}
