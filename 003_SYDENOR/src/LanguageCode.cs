/// <summary>
/// Enumerates sixteen two-letter codes, numbered 0 to 15 in declaration order.
/// </summary>
public enum LanguageCode
{
    KR,
    CN,
    EN,
    PT,
    DE,
    ES,
    FR,
    ID,
    IT,
    JP,
    RU,
    AR,
    TH,
    TR,
    TW,
    HK
}
