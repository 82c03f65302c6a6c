using LANVEVEX.ImplDependencies.Core.Functions;

namespace LANVEVEX
{
    /// <summary>
    /// The start: creates the core and hands it to the modules.
    /// </summary>
    public sealed class LANVEVEXCoreBuilder
    {
        /// <summary>
        /// The instance made by CreateInstance.
        /// </summary>
        public static LANVEVEXCoreBuilder I { get; private set; }

        /// <summary>
        /// The app id that requests are made for.
        /// </summary>
        public string AppIDForRequests { get; }

        private readonly IRGNRolesCore _core;

        private LANVEVEXCoreBuilder(string appIDForRequests, IFunctions readyMasterFunction)
        {
            AppIDForRequests = appIDForRequests;
            _core = new Core(readyMasterFunction);
        }

        /// <summary>
        /// Creates the instance and its core for the given app id and backend functions.
        /// </summary>
        /// <param name="appIDForRequests">The app id that requests are made for.</param>
        /// <param name="readyMasterFunction">The backend functions, handed in by the caller.</param>
        public static void CreateInstance(string appIDForRequests, IFunctions readyMasterFunction)
        {
            I = new LANVEVEXCoreBuilder(appIDForRequests, readyMasterFunction);
        }

        /// <summary>
        /// Hands the core to the module.
        /// </summary>
        /// <returns>The module, ready to use.</returns>
        public TModule AddModule<TModule>(TModule module) where TModule : IRGNModule
        {
            module.SetLANVEVEXCore(_core);
            return module;
        }

        private sealed class Core : IRGNRolesCore
        {
            public Core(IFunctions readyMasterFunction)
            {
                ReadyMasterFunction = readyMasterFunction;
            }

            public IFunctions ReadyMasterFunction { get; }
        }
    }
}
