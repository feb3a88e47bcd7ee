/*
 * Holds the image, title, message, button text and command that a view binds to. Each setter goes
 * through SetProperty so that the bound view is notified of changes, and the class has no other
 * logic; the creator fills the properties and supplies the command.
 */
using DORVENEX.Common.Models;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels.Controls
{
    public class NoDataViewModel: ObservableObject
    {
        string _image;
        string _title;
        string _message;
        string _buttonText;
        ICommand _command;

        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set { SetProperty(ref _buttonText, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value); }
        }
    }

}
