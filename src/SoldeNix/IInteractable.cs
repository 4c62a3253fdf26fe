namespace SoldeNix
{
    /// <summary>
    /// An object in the room that the room cursor can click on.
    /// </summary>
    public interface IInteractable
    {
        void OnObjectInteracted();
    }
}
