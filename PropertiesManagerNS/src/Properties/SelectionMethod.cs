namespace PropertiesManagerNS
{
    /// <summary>
    /// Base of the selection methods a profile offers as choices.
    /// </summary>
    public abstract class SelectionMethod
    {
    }
}
