using LANVEVEX.ImplDependencies.Core.Functions;

namespace LANVEVEX
{
    /// <summary>
    /// A module that receives its core from LANVEVEXCoreBuilder.AddModule.
    /// </summary>
    public interface IRGNModule
    {
        /// <summary>
        /// Hands the core to the module.
        /// </summary>
        void SetLANVEVEXCore(IRGNRolesCore lanvevexCore);
    }

    /// <summary>
    /// The core that modules send their requests through.
    /// </summary>
    public interface IRGNRolesCore
    {
        /// <summary>
        /// The backend functions the modules call.
        /// </summary>
        IFunctions ReadyMasterFunction { get; }
    }

    /// <summary>
    /// Base of every module: holds the core that the module's requests go through.
    /// </summary>
    /// <typeparam name="TImpl">The module deriving from this class.</typeparam>
    public abstract class BaseModule<TImpl>
    {
        /// <summary>
        /// The core set by SetLANVEVEXCore.
        /// </summary>
        protected IRGNRolesCore _lanvevexCore;

        /// <summary>
        /// Stores the core handed to the module.
        /// </summary>
        protected void SetLANVEVEXCore(IRGNRolesCore lanvevexCore)
        {
            _lanvevexCore = lanvevexCore;
        }
    }
}
