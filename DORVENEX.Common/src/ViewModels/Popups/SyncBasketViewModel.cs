/*
 * Exposes the two commands of a popup that chooses the direction of a basket synchronization. The
 * caller supplies both async operations, and the constructor only wraps them, so the popup carries
 * no basket logic of its own.
 */
using System;
using System.Windows.Input;
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;
using System.Threading.Tasks;

namespace DORVENEX.Common.ViewModels.Popups
{
    public class SyncBasketViewModel:ObservableObject
    {
        #region Construtor

        public SyncBasketViewModel(
            Func<Task> syncToLocal,
            Func<Task> syncToRemote)
        {
            SynchronizeToLocalBasketCommand = CommandFactory.Instance.Create(syncToLocal);
            SynchronizeToRemoteBasketCommand = CommandFactory.Instance.Create(syncToRemote);
        }

        #endregion

        #region Public fields 

        public ICommand SynchronizeToLocalBasketCommand { get; set; }

        public ICommand SynchronizeToRemoteBasketCommand { get; set; }

        #endregion
    }
}
