using System;
using SceneAgnostic;

/// <summary>
/// The user's values as shared variable assets, so forms and requests in any scene see the same
/// values.
/// </summary>
[Serializable]
public class UserVars
{
    public StringVariable name, surname, email, password, activity, company, role, device_token, os;
    public IntegerVariable countryIndex;
    public BooleanVariable rememberme;

    /// <summary>
    /// Copies the profile that the server answered with; the device's token, OS and the
    /// remember-me choice stay as they are.
    /// </summary>
    public void UpdateWithUserDTO(UserDTO dto)
    {
        name.Value = dto.Name;
        surname.Value = dto.Surname;
        email.Value = dto.Email;
        password.Value = dto.Password;
        activity.Value = dto.Activity;
        company.Value = dto.Company;
        role.Value = dto.CompanyRole;
    }
}

/// <summary>
/// Field names are the JSON keys the server takes and answers with.
/// </summary>
[Serializable]
public class UserDTO
{
    public string Name;
    public string Surname;
    public string Email;
    public string Password;
    public string Activity;
    public string Company;
    public string Country;
    public string Language;
    public string CompanyRole;
    public string Status;
    public bool Rememberme;
    public string device_token;
    public string os;
}
