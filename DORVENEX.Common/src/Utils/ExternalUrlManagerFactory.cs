/*
 * Forwards URI handling to an IExternalUrlManager that is resolved from the container on first
 * use. If resolution yields null, CanProcess and Process both return false, and the next call
 * tries resolving again.
 */
using System;
using DORVENEX.Common.Interfaces;

namespace DORVENEX.Common.Utils
{
    public static class ExternalUrlManagerFactory
    {
        private static IExternalUrlManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = ContainerRegistration.Resolve<IExternalUrlManager>();
                }

                return _instance;
            }
        }

        private static IExternalUrlManager _instance;

        public static bool CanProcess(Uri uri) => Instance?.CanProcess(uri) ?? false;
        public static bool Process(Uri uri) => Instance?.Process(uri) ?? false;
    }
}
