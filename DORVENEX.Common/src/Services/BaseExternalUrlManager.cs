/*
 * Routes external URIs to processors supplied by each platform subclass. The first processor in
 * UriProcessors that accepts a URI handles it and receives this manager when processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVENEX.Common.Consts;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;


namespace DORVENEX.Common.Services
{
    public abstract class BaseExternalUrlManager : IExternalUrlManager
    {
        private readonly IDialogService _dialogService;

        protected BaseExternalUrlManager(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public bool CanProcess(Uri uri)
        {
            return UriProcessors.FirstOrDefault(p => p.CanProcess(uri)) != null;
        }

        public bool Process(Uri uri)
        {
            // Process relies on a matching processor existing, so CanProcess is the check to make
            // first. The method reports true once the processor has run.
            var processor = UriProcessors.FirstOrDefault(p => p.CanProcess(uri));
            processor.Process(this, uri);
            return true;
        }

        protected void ShowError()
        {
            _dialogService.ShowError(AppConsts.PlatformErrorResources.CannotStartExternalApplication, null);
        }

        protected abstract IList<IUriProcessor> UriProcessors { get; }
    }
}
