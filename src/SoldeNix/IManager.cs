using System;

namespace SoldeNix
{
    /// <summary>
    /// A manager that ManagerLocator creates at start and initializes. It calls
    /// onComplete once it is ready to be used.
    /// </summary>
    public interface IManager
    {
        bool IsInitialized { get; }

        void Initialize(Action onComplete);
    }
}
