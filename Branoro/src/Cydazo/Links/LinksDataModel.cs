/*
 * Shape of the parsed API response: an items array of machines, each with keyed numeric sections.
 * Field names must match the JSON keys for JsonUtility to fill them.
 */
using System;

namespace Cydazo.Links
{
    [Serializable]
    public class LinksDataModel
    {
        public Machine[] items;
    }

    [Serializable]
    public class Machine
    {
        public string machine;
        public Section[] sections;
    }

    [Serializable]
    public class Section
    {
        public string key;
        public float value;
    }
}
