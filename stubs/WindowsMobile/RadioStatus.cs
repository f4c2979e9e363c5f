// Stands in for RadioManager.Status, the state of a radio as the phone's radio manager reports it.
namespace RadioManager
{
    public enum Status
    {
        /// <summary>
        /// The radio cannot be read (none is fitted).
        /// </summary>
        Error,
        Off,
        On
    }
}
