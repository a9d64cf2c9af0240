/*
 * Asset holding a machine's brochures. GetBrochure returns the first entry with the requested
 * language, falls back to the first entry when none matches, and returns null when the list is
 * empty.
 */
using SceneAgnostic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Cydazo/Machine")]
public class CydazoMachine : ScriptableObject
{
    public List<Brochure> brochures = new List<Brochure>();

    public Brochure GetBrochure(BrochureLanguage brochureLanguage)
    {
        if (brochures.Count == 0)
            return null;

        Brochure pdfByName = brochures.FirstOrDefault(x => x.lang == brochureLanguage);
        if (pdfByName == null)
            pdfByName = brochures[0];

        return pdfByName;
    }
}
