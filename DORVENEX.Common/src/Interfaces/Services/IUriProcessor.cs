/*
 * Handler for URIs: CanProcess tests whether a URI applies, and Process handles it with the given
 * manager and reports a result.
 */
using System;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IUriProcessor
    {
        bool CanProcess(Uri uri);
        bool Process(IExternalUrlManager manager, Uri uri);
    }
}
