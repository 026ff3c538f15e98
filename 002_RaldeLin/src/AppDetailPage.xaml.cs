/*
 * Builds the app detail page's view tree in code, binding nearly every view to properties of the
 * page's binding context.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

namespace RaldeLin
{
    public partial class AppDetailPage : BasePage
    {
        /// <summary>
        /// Also fills the buttonImage, slPhoto, line and slComment fields, and adds the loading and
        /// download overlays last, spanning all rows, so they cover the page.
        /// </summary>
        private void InitializeComponent()
        {
            var imageConverter = new ImageConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ImageConverter", imageConverter);

            Color grayColor = Color.FromHex("#808080");
            Color linkColor = Color.FromHex("#0081C6");

            void AddTap(View view, string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                view.GestureRecognizers.Add(tap);
            }

            Label BoundLabel(string path, NamedSize size)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                label.FontSize = Device.GetNamedSize(size, typeof(Label));
                return label;
            }

            Label BlackLabel(string path, NamedSize size)
            {
                var label = BoundLabel(path, size);
                label.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                return label;
            }

            Label GrayLabel(string path, NamedSize size)
            {
                var label = BoundLabel(path, size);
                label.TextColor = grayColor;
                return label;
            }

            Image Separator(Thickness margin)
            {
                return new Image
                {
                    Source = "line_full.png",
                    HorizontalOptions = LayoutOptions.Fill,
                    Aspect = Aspect.Fill,
                    Margin = margin
                };
            }

            Grid InfoRow(string captionPath, string valuePath)
            {
                var valueLabel = BlackLabel(valuePath, NamedSize.Medium);
                valueLabel.HorizontalOptions = LayoutOptions.End;
                var grid = new Grid { Margin = new Thickness(28, 16) };
                grid.Children.Add(GrayLabel(captionPath, NamedSize.Medium));
                grid.Children.Add(valueLabel);
                return grid;
            }

            StackLayout PhotoItem(int index, Thickness margin)
            {
                int number = index + 1;
                var photo = new Image { Margin = new Thickness(-20), Aspect = Aspect.AspectFill };
                photo.SetBinding(Image.SourceProperty, new Binding("PhotoPath" + number, converter: imageConverter));
                photo.SetBinding(VisualElement.WidthRequestProperty, "Photo" + number + "Width");
                photo.SetBinding(VisualElement.HeightRequestProperty, "Photo" + number + "Height");
                var tap = new TapGestureRecognizer { CommandParameter = index.ToString() };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, "TapPhotoCommand");
                photo.GestureRecognizers.Add(tap);

                var frame = new Frame { CornerRadius = 10, IsClippedToBounds = true, Content = photo };
                var inner = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                inner.Children.Add(frame);

                var item = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = margin
                };
                item.SetBinding(VisualElement.IsVisibleProperty, "IsPhoto" + number + "Visible");
                item.Children.Add(inner);
                return item;
            }

            StackLayout ContactSection(string visiblePath, Label caption, string valuePath, string iconSource, string iconVisiblePath, string commandPath)
            {
                var section = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
                section.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                section.Children.Add(Separator(new Thickness(28, 0)));

                var grid = new Grid { Margin = new Thickness(28, 16) };
                grid.Children.Add(caption);

                var valueStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                valueStack.Children.Add(BlackLabel(valuePath, NamedSize.Medium));

                var icon = new Image
                {
                    Source = iconSource,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                Grid.SetColumn(icon, 1);
                icon.SetBinding(VisualElement.IsVisibleProperty, iconVisiblePath);
                AddTap(icon, commandPath);
                valueStack.Children.Add(icon);

                grid.Children.Add(valueStack);
                section.Children.Add(grid);
                return section;
            }

            // Page layout
            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var statusBar = new DetailStatusBar();
            Grid.SetRow(statusBar, 0);
            statusBar.SetValue(DetailStatusBar.LeftIconProperty, "icon_statusbar_previous.png");
            statusBar.SetBinding(DetailStatusBar.RightIconProperty, new Binding("FavoriteImage", BindingMode.TwoWay));
            rootGrid.Children.Add(statusBar);

            var scrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };
            Grid.SetRow(scrollView, 1);
            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 32, 0, 0)
            };

            // Header: icon, name, version, button, install count
            var headerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = new Thickness(28, 0) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var appIcon = new Image { HeightRequest = 80, WidthRequest = 80 };
            Grid.SetColumn(appIcon, 0);
            appIcon.SetBinding(Image.SourceProperty, new Binding("IconPath", converter: imageConverter));
            headerGrid.Children.Add(appIcon);

            var headerInfoGrid = new Grid { Margin = new Thickness(20, 0, 0, 0) };
            Grid.SetColumn(headerInfoGrid, 1);

            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            headerStack.Children.Add(BlackLabel("AppName", NamedSize.Large));
            headerStack.Children.Add(GrayLabel("AppVersion", NamedSize.Medium));

            var buttonGrid = new Grid
            {
                Margin = new Thickness(0, 8, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            buttonGrid.SetBinding(VisualElement.IsVisibleProperty, "IsButtonVisible");
            AddTap(buttonGrid, "ButtonCommand");

            buttonImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 80
            };
            buttonImage.SetBinding(Image.SourceProperty, "ButtonImage");
            buttonGrid.Children.Add(buttonImage);

            var buttonTextGrid = new Grid { HorizontalOptions = LayoutOptions.Start };
            buttonTextGrid.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: buttonImage));
            var buttonText = BoundLabel("ButtonText", NamedSize.Small);
            buttonText.TextColor = Color.White;
            buttonText.VerticalOptions = LayoutOptions.Center;
            buttonText.HorizontalOptions = LayoutOptions.Center;
            buttonTextGrid.Children.Add(buttonText);
            buttonGrid.Children.Add(buttonTextGrid);

            headerStack.Children.Add(buttonGrid);
            headerInfoGrid.Children.Add(headerStack);

            var installedCount = GrayLabel("InstalledCount", NamedSize.Small);
            installedCount.VerticalOptions = LayoutOptions.End;
            installedCount.HorizontalOptions = LayoutOptions.End;
            headerInfoGrid.Children.Add(installedCount);

            headerGrid.Children.Add(headerInfoGrid);
            content.Children.Add(headerGrid);

            var versionError = BoundLabel("VersionErrorText", NamedSize.Medium);
            versionError.SetBinding(VisualElement.IsVisibleProperty, "IsVersionErrorVisible");
            versionError.TextColor = Color.Red;
            versionError.Margin = new Thickness(48, 8, 48, 0);
            versionError.HorizontalOptions = LayoutOptions.Center;
            content.Children.Add(versionError);

            content.Children.Add(Separator(new Thickness(0, 20, 0, 0)));

            // What's new
            var newFunctionGrid = new Grid();
            var newFunctionStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(28, 10),
                Spacing = 0
            };
            newFunctionStack.Children.Add(BlackLabel("NewFunctionMessage", NamedSize.Large));
            var newFunction = BlackLabel("NewFunction", NamedSize.Medium);
            newFunction.Margin = new Thickness(0, 10, 0, 0);
            newFunctionStack.Children.Add(newFunction);
            var updateTime = GrayLabel("UpdateTime", NamedSize.Small);
            updateTime.Margin = new Thickness(0, 8, 0, 0);
            updateTime.HorizontalOptions = LayoutOptions.End;
            newFunctionStack.Children.Add(updateTime);
            newFunctionGrid.Children.Add(newFunctionStack);

            var versionRecord = BoundLabel("VersionRecordMessage", NamedSize.Medium);
            versionRecord.Margin = new Thickness(0, 10, 28, 0);
            versionRecord.TextColor = linkColor;
            versionRecord.HorizontalTextAlignment = TextAlignment.End;
            AddTap(versionRecord, "VersionRecordCommand");
            newFunctionGrid.Children.Add(versionRecord);
            content.Children.Add(newFunctionGrid);

            content.Children.Add(Separator(new Thickness(0)));

            // Screenshots
            var photoSection = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
            photoSection.SetBinding(VisualElement.IsVisibleProperty, "IsPhotoVisible");
            var preview = BlackLabel("Preview", NamedSize.Large);
            preview.Margin = new Thickness(28, 10);
            photoSection.Children.Add(preview);

            var photoScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Margin = new Thickness(28, 10, 28, 0)
            };
            slPhoto = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            slPhoto.Children.Add(PhotoItem(0, new Thickness(0)));
            slPhoto.Children.Add(PhotoItem(1, new Thickness(12, 0, 0, 0)));
            slPhoto.Children.Add(PhotoItem(2, new Thickness(12, 0, 0, 0)));
            photoScroll.Content = slPhoto;
            photoSection.Children.Add(photoScroll);
            content.Children.Add(photoSection);

            // Description
            var introduction = BlackLabel("Introduction", NamedSize.Large);
            introduction.Margin = new Thickness(28, 20, 28, 12);
            content.Children.Add(introduction);

            content.Children.Add(Separator(new Thickness(0)));

            // Information
            var information = BlackLabel("Information", NamedSize.Large);
            information.Margin = new Thickness(28, 10);
            content.Children.Add(information);

            content.Children.Add(InfoRow("AppSizeMessage", "AppSize"));
            content.Children.Add(Separator(new Thickness(28, 0)));
            content.Children.Add(InfoRow("MinVersionMessage", "MinVersion"));
            content.Children.Add(Separator(new Thickness(28, 0)));
            content.Children.Add(InfoRow("SupportLanguageMessage", "SupportLanguage"));
            content.Children.Add(Separator(new Thickness(28, 0)));
            content.Children.Add(InfoRow("SupportDeviceMessage", "SupportDevice"));

            // Developer
            content.Children.Add(ContactSection(
                "IsDeveloperVisible",
                GrayLabel("DeveloperMessage", NamedSize.Medium),
                "Developer",
                "ic_message.png",
                "IsMessageVisible",
                "TalkCommand"));

            // E-Mail
            var emailSection = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };
            emailSection.SetBinding(VisualElement.IsVisibleProperty, "IsEMailVisible");
            emailSection.Children.Add(Separator(new Thickness(28, 0)));
            var emailGrid = new Grid { Margin = new Thickness(28, 16) };
            emailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            emailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var emailCaption = new Label
            {
                Text = "E-Mail",
                TextColor = grayColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            Grid.SetColumn(emailCaption, 0);
            emailGrid.Children.Add(emailCaption);
            var email = BlackLabel("EMail", NamedSize.Medium);
            Grid.SetColumn(email, 1);
            email.HorizontalOptions = LayoutOptions.End;
            emailGrid.Children.Add(email);
            emailSection.Children.Add(emailGrid);
            content.Children.Add(emailSection);

            // Phone
            var telCaption = new Label
            {
                Text = "Tel",
                TextColor = grayColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            content.Children.Add(ContactSection(
                "IsTelVisible",
                telCaption,
                "Tel",
                "ic_phone.png",
                "IsPhoneVisible",
                "PhoneCommand"));

            line = Separator(new Thickness(0));
            content.Children.Add(line);

            // Feedback
            var feedbackStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(28, 10),
                Spacing = 0
            };
            var feedbackMessage = BlackLabel("FeedbackMessage", NamedSize.Large);
            feedbackMessage.SetBinding(VisualElement.IsVisibleProperty, "IsFeedbackMessageVisible");
            feedbackStack.Children.Add(feedbackMessage);

            slComment = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 12, 0, 0),
                Spacing = 0,
                IsVisible = false
            };
            feedbackStack.Children.Add(slComment);

            var more = BoundLabel("More", NamedSize.Small);
            more.SetBinding(VisualElement.IsVisibleProperty, "IsMoreVisible");
            more.TextColor = linkColor;
            more.HorizontalTextAlignment = TextAlignment.End;
            AddTap(more, "MoreCommand");
            feedbackStack.Children.Add(more);
            content.Children.Add(feedbackStack);

            scrollView.Content = content;
            rootGrid.Children.Add(scrollView);

            // Comment input bar
            var inputBar = new Grid();
            Grid.SetRow(inputBar, 2);
            inputBar.SetBinding(VisualElement.IsVisibleProperty, "IsInputFeedbackVisible");
            inputBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorTabBar");
            inputBar.Children.Add(new TabBar());

            var inputGrid = new Grid
            {
                Margin = new Thickness(20, 12),
                VerticalOptions = LayoutOptions.Start,
                ColumnSpacing = 0
            };
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var inputBackground = new Image { HorizontalOptions = LayoutOptions.Fill };
            Grid.SetColumnSpan(inputBackground, 2);
            inputBackground.SetDynamicResource(Image.SourceProperty, "StringFeedbackInputbar");
            inputGrid.Children.Add(inputBackground);

            var commentEntry = new LoginEntry
            {
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Text,
                Margin = new Thickness(4, 0, 0, 0)
            };
            Grid.SetColumn(commentEntry, 0);
            commentEntry.SetBinding(Entry.TextProperty, new Binding("Comment", BindingMode.TwoWay));
            commentEntry.SetBinding(Entry.PlaceholderProperty, "CommentPlaceholder");
            inputGrid.Children.Add(commentEntry);

            var sendIcon = new Image
            {
                Source = "icon_send.png",
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(12)
            };
            Grid.SetColumn(sendIcon, 1);
            AddTap(sendIcon, "SendCommand");
            inputGrid.Children.Add(sendIcon);

            inputBar.Children.Add(inputGrid);
            rootGrid.Children.Add(inputBar);

            // Overlays
            var loadingView = new LoadingView();
            Grid.SetRowSpan(loadingView, 3);
            loadingView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoadingViewVisible", BindingMode.TwoWay));
            rootGrid.Children.Add(loadingView);

            var downloadView = new DownloadView();
            Grid.SetRowSpan(downloadView, 3);
            downloadView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDownloadViewVisible", BindingMode.TwoWay));
            downloadView.SetBinding(DownloadView.DownloadMessageProperty, new Binding("DownloadMessage", BindingMode.TwoWay));
            downloadView.SetBinding(DownloadView.TotalProperty, new Binding("Total", BindingMode.TwoWay));
            downloadView.SetBinding(DownloadView.ProgressProperty, new Binding("Progress", BindingMode.TwoWay));
            rootGrid.Children.Add(downloadView);

            Content = rootGrid;
        }
    }
}
