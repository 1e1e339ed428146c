namespace EnvironmentVariables
{
    /// <summary>
    /// The version a piece of software runs as. A version shows what needs that version or a
    /// lower one, so UNKNOWN is the lowest value and DEBUG shows all that RELEASE shows.
    /// </summary>
    public enum SoftwareVersionType
    {
        UNKNOWN,
        ALL,
        RELEASE,
        DEBUG
    }
}
