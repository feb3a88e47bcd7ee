/*
 * Checks whether a URI can be handled, then handles it.
 */
using System;

namespace DORVENEX.Common.Interfaces
{
    public interface IExternalUrlManager
    {
        bool CanProcess(Uri uri);

        bool Process(Uri uri);
    }
}
