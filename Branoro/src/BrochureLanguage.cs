/// <summary>
/// The order is the brochure dropdown's order in MarketingLanguage.
/// </summary>
public enum BrochureLanguage
{
    UKMetric,
    UKImperial,
    DE,
    IT,
    BR,
    ES,
    RU,
    FR
}
