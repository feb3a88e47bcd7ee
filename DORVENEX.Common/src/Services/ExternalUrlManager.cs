/*
 * Gives the base manager a single URI processor: a URI whose absolute form the helper calls a PDF
 * is handed to the device to open.
 */
using System;
using System.Collections.Generic;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    /// <summary>
    /// Opens the links a web view can't show, such as PDF files, outside the app.
    /// </summary>
    public class ExternalUrlManager : BaseExternalUrlManager
    {
        public ExternalUrlManager(IDialogService dialogService) : base(dialogService)
        {
        }

        /// <summary>
        /// Built once per manager instance, as the list the base class reads.
        /// </summary>
        protected override IList<IUriProcessor> UriProcessors { get; } = new List<IUriProcessor> { new PdfUriProcessor() };

        private class PdfUriProcessor : IUriProcessor
        {
            public bool CanProcess(Uri uri)
            {
                return UrlHelper.IsPdfUrl(uri.AbsoluteUri);
            }

            public bool Process(IExternalUrlManager manager, Uri uri)
            {
                Device.OpenUri(uri);
                // Returns true in every case, since Device.OpenUri gives no result to check.
                return true;
            }
        }
    }
}
