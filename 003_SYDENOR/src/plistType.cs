/// <summary>
/// Auto is 0, so a default value means Auto.
/// </summary>
public enum plistType {
    /// <summary>
    /// Automatically determine what to create.
    /// </summary>
    Auto,
    Binary,
    Xml
}
