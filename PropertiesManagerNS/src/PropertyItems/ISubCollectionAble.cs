namespace PropertiesManagerNS.PropertyItems
{
    /// <summary>
    /// An item whose chosen object can carry settings of its own, shown beneath the item.
    /// </summary>
    public interface ISubCollectionAble
    {
        /// <summary>
        /// Gets the settings of the chosen object, or null when it has none.
        /// </summary>
        PropertiesCollection getChoice();
    }
}
