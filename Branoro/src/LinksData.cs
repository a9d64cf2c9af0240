/*
 * Serializable containers for a machine's display rows; LinksManager turns each entry into text
 * such as Speed: 12 m/s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class LinksData
{
    public List<LinksDataEntry> data;
}
[Serializable]
public class LinksDataEntry{
    public string id;
    public string name;
    public Sprite icon;
    public string dataValue;
    public string units;
}
