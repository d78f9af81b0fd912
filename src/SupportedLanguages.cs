/// <summary>
/// Stored in save data as its number; English is 0, the default of a new save.
/// </summary>
public enum SupportedLanguages
{
    English,
    Chinese,
    Japanese,
    Spanish,
    Portuguese,
    Russian,
}
