// The order matches the translations stored in each TranslationEntry.
public enum Languages
{
    EN,
    ES,
    PO,
    IT,
    FR
}
