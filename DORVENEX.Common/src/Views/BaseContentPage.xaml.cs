/*
 * Base page that puts a subclass's view into a container from its XAML, resolves a background
 * image through the view model, and adds a close button to modals on iOS. Changing the background
 * type, the default image name or the binding context raises a change notice for
 * BackgroundImageSource, and each read asks the view model again. Closing goes through
 * CloseCommand to the view model's CloseModal command. SendAppearing and SendDisappearing forward
 * lifecycle events to the view model on Android only.
 */
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Utils.Extensions;

namespace DORVENEX.Common.Views
{
    public partial class BaseContentPage : ContentPage
    {
        /// <summary>
        /// Subclasses set this in their constructors; InitializeComponent has already run in this
        /// base constructor by then, so the container exists.
        /// </summary>
        public static readonly BindableProperty MainContentProperty =
            BindableProperty.Create(nameof(MainContent), typeof(Xamarin.Forms.View), typeof(BaseContentPage), propertyChanged: OnMainContentChanged);
        public Xamarin.Forms.View MainContent
        {
            get { return (Xamarin.Forms.View)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        /// <summary>
        /// Read only at the moment IsModal becomes true, so a custom icon must be set before
        /// IsModal.
        /// </summary>
        public static readonly BindableProperty IcoCloseModalProperty =
            BindableProperty.Create(nameof(IcoCloseModal), typeof(string), typeof(BaseContentPage), "ico_close_grey");
        public string IcoCloseModal
        {
            get { return (string)GetValue(IcoCloseModalProperty); }
            set { SetValue(IcoCloseModalProperty, value); }
        }

        public static readonly BindableProperty DefaultBackgroundImageProperty =
            BindableProperty.Create(nameof(DefaultBackgroundImage), typeof(string), typeof(BaseContentPage), propertyChanged: OnBackgroundImageChanged);
        public string DefaultBackgroundImage
        {
            get { return (string)GetValue(DefaultBackgroundImageProperty); }
            set { SetValue(DefaultBackgroundImageProperty, value); }
        }

        public readonly static BindableProperty BackgroundImageSourceProperty =
            BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(BaseContentPage));
        /// <summary>
        /// Computed on every read rather than stored; bindings learn of changes only through the
        /// notices raised for this name.
        /// </summary>
        public ImageSource BackgroundImageSource => GetBackgroundImage();

        public static readonly BindableProperty BackgroundImageTypeProperty =
            BindableProperty.Create(nameof(BackgroundImageType), typeof(ImageType?), typeof(BaseContentPage), propertyChanged: OnBackgroundImageChanged);
        public ImageType? BackgroundImageType
        {
            get { return (ImageType?)GetValue(BackgroundImageTypeProperty); }
            set { SetValue(BackgroundImageTypeProperty, value); }
        }

        public NavigationTarget NavigationTarget { get; set; }

        public ICommand CloseCommand { get; private set; }

        private bool _isModal;
        public bool IsModal
        {
            get { return _isModal; }
            set
            {
                _isModal = value;

                // Only on iOS does a modal get a close item, placed first in the toolbar and bound
                // to this page's CloseCommand. Setting false removes no item.
                if (_isModal && DeviceHelper.IsiOS)
                {
                    var closeModalToolbarItem = new ToolbarItem
                    {
                        Priority = 0,
                        Icon = (FileImageSource)IcoCloseModal
                    };
                    closeModalToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("CloseCommand", source: this));
                    ToolbarItems.Insert(0, closeModalToolbarItem);
                }
            }
        }

        public virtual bool HideNavBar => false;

        private ImageSource GetBackgroundImage()
        {
            if (BindingContext is IBaseBackgroundImageViewModel viewModel)
            {
                // The callback lets the view model raise another change notice later, so the page
                // reads the image again; without such a view model the result is null.
                return viewModel.GetBackgroundImage(BackgroundImageType, DefaultBackgroundImage, 
                    () => OnPropertyChanged(nameof(BackgroundImageSource)));
            }

            return null;
        }

        public BaseContentPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            // HideNavBar is virtual and read during construction, so an override must not rely on
            // state set in the subclass constructor.
            NavigationPage.SetHasNavigationBar(this, !HideNavBar);

            CloseCommand = CommandFactory.Instance.Create(() =>
            {
                RaiseCloseModal();
            });
        }

        // The background image comes from the view model, so it is looked up again when one is set.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            OnPropertyChanged(nameof(BackgroundImageSource));
        }

        private static void OnBackgroundImageChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as BaseContentPage;
            current?.OnPropertyChanged(nameof(BackgroundImageSource));
        }

        private static void OnMainContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as BaseContentPage;
            current?.OnMainContentChanged(oldValue as Xamarin.Forms.View, newValue as Xamarin.Forms.View);
        }

        public void SendAppearing()
        {
            // This calls ContentPage's handler directly, so the OnAppearing override below
            // (navigation bar and padding) and any subclass override are skipped.
            base.OnAppearing();
            
            // The view model is told of appearing here only on Android.
            if (DeviceHelper.IsDroid)
            {
                if (BindingContext is IBaseViewModel baseViewModel)
                {
                    baseViewModel.OnAppearing();
                }
            }
        }

        public void SendDisappearing()
        {
            base.OnDisappearing();
            
            if (DeviceHelper.IsDroid)
            {
                if (BindingContext is IBaseViewModel baseViewModel)
                {
                    baseViewModel.OnDisappearing();
                }
            }
        }

        public void RaiseCloseModal()
        {
            if (BindingContext is IBaseViewModel baseViewModel)
            {
                var command = baseViewModel.CloseModal;

                // With no view model or no CloseModal command, closing does nothing.
                if (command == null)
                    return;

                command.ExecuteIfPossible();
            }
        }  

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, !HideNavBar);

            // With the bar hidden on iOS, 25 units of top padding keep the content off the top
            // edge.
            if (HideNavBar && DeviceHelper.IsiOS)
            {
                Padding = new Thickness(0, 25, 0, 0);
            }

            base.OnAppearing();
        }

        private void OnMainContentChanged(Xamarin.Forms.View oldValue, Xamarin.Forms.View newValue)
        {
            if (mainContainer != null)
            {
                if (oldValue != null)
                {
                    // Old content is detached before new content is set; a null new value leaves
                    // the container empty.
                    mainContainer.Content = null;
                }

                if (newValue != null)
                {
                    mainContainer.Content = newValue;
                }
            }
        }
    }
}
