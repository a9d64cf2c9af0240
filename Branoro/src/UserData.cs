/*
 * Asset that holds the user's variables and turns them into a UserDTO on each read. On that read,
 * the current language becomes a two-letter code and the country code is looked up from the stored
 * country index. Assigning a UserDTO hands it to UserVars.UpdateWithUserDTO.
 */
using UnityEngine;
using SceneAgnostic;
using Localization;

[CreateAssetMenu(menuName = "User/User Data")]
public class UserData : ScriptableObject
{
    [SerializeField]
    UserVars userVars;

    public CountriesData countriesData;

    public UserDTO UserDTO
    {
        get
        {
            var langSet = CurrentLanguage.Language;
            string lang = "EN";
            switch (langSet) {
                case LanguageSubset.German: lang = "DE"; break;
                case LanguageSubset.Italian: lang = "IT"; break;
                case LanguageSubset.French: lang = "FR"; break;
                case LanguageSubset.Russian: lang = "RU"; break;
                case LanguageSubset.Portuguese: lang = "PT"; break;
                case LanguageSubset.English: 
                // English, and any language not listed above, maps to "EN".
                default: lang = "EN"; break;
            }


            return new UserDTO()
            {
                Name = this.UserVars.name,
                Surname = this.UserVars.surname,
                Email = this.UserVars.email,
                Password = this.UserVars.password,
                Activity = this.UserVars.activity,
                Company = this.UserVars.company,
                Country = countriesData.countries[UserVars.countryIndex.Value].code,
                Language = lang,
                CompanyRole = this.UserVars.role,
                Status = "ASD",
                Rememberme = this.UserVars.rememberme,
                device_token = this.UserVars.device_token,
                os = this.UserVars.os
                
            };

        }
        set => userVars.UpdateWithUserDTO(value);
    }
    public UserVars UserVars { get => userVars; }
}
