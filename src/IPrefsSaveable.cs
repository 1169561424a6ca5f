/// <summary>
/// Declares a pair of parameterless calls that load and save preferences.
/// </summary>
public interface IPrefsSaveable
{

    void LoadPrefs();
    void SavePrefs();
}
