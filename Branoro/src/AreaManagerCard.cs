/*
 * Shows the contact card of the area manager for the current country, or the default manager when
 * none covers it. SendEmail opens a mail draft to the shown manager. It uses the manager stored by
 * SetManager, so SetCountry or SetManager must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaManagerCard : MonoBehaviour
{
    [SerializeField]
    private Text managerName;
    [SerializeField]
    private Text managerEmail;
    [SerializeField]
    private Text managerTextAvatar;

    [Space]
    [SerializeField]
    private CountriesAsset countriesAsset;

    [Space]
    [SerializeField]
    private AreaManager defaultAreaManager;
    [SerializeField]
    private AreaManagersCollection areaManagersCollection;

    private AreaManager areaManager;

 

    private void Start()
    {
        SetCountry();
    }

    public void SetCountry()
    {

        CountryEntryLocalized currentCountry = countriesAsset.CurrentCountry;

        bool isSet = false;
        // Managers are checked in list order, so the first one covering the country wins and later
        // matches are ignored.
        foreach (AreaManager areaManager in areaManagersCollection.managers)
        {
            if (areaManager.IsAreaManagerOfCountry(currentCountry.code))
            {
                SetManager(areaManager);
                isSet = true;
                break;
            }
        }

        if (!isSet)
            SetManager(defaultAreaManager);
    }

    public void SetManager(AreaManager areaManager)
    {
        this.areaManager = areaManager;
        managerName.text = areaManager.firstName + " " + areaManager.secondName;
        managerEmail.text = areaManager.email;


        if (managerTextAvatar)
            managerTextAvatar.text = (areaManager.firstName.Substring(0,1) + areaManager.secondName.Substring(0,1)).ToUpper();
    }

    public void SendEmail()
    {
        // EscapeURL encodes spaces as '+', which a mailto subject would show literally, so they
        // are turned into %20.
        string subject = WWW.EscapeURL("Cydazo Gate AAP").Replace("+", "%20");
         // this will show the email app
        string mailURL = string.Format("mailto:{0}?subject={1}", this.areaManager.email, subject);
        // this opens the URL
        Debug.Log(mailURL);
        Application.OpenURL(mailURL);
    }
}
