/*
 * Backs an app detail screen: it loads one app's record from AppStoreAPI, copies its fields into
 * bindable properties, and drives install, update, launch, favourite, feedback and photo actions.
 * The constructor stores the page and three layout controls, then starts the async GetAppInfo,
 * which fills the properties, builds the screenshot and comment views, and calls setButtonStatus.
 * setButtonStatus and onAppearing need the loaded galreriaAppData and do nothing until it exists.
 * Button state lives in ButtonText and ButtonImage, and clickButton reads the text back to choose
 * between installing and launching. Other pages learn of state changes through MessagingCenter
 * "ChangeButtonStatus" and "ChangeFavorite" messages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

using Newtonsoft.Json.Linq;
using RaldeLin.Resources;
using System.Threading;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using RaldeLin.Interfaces;

namespace RaldeLin
{
	/// <summary>
	/// View model for one app's detail page; each instance is bound to a single page and app id
	/// given to the constructor.
	/// </summary>
	public class AppDetailViewModel : BaseViewModel
	{
		/// <summary>
		/// Server record for the app. It stays null until GetAppInfo succeeds, and setButtonStatus
		/// returns early while it is null.
		/// </summary>
		private GALRERIAAppData galreriaAppData;
		/// <summary>
		/// Screenshot row; GetAppInfo sets its HeightRequest from the computed photo height.
		/// </summary>
		private StackLayout slPhoto;
		/// <summary>
		/// Container that GetAppInfo and sendReply fill with CommentView children; made visible
		/// once a comment exists.
		/// </summary>
		private StackLayout slComment;
		/// <summary>
		/// Only its Width is read, and it is the base for the screenshot size computed in
		/// GetAppInfo.
		/// </summary>
		private Image line;

		/// <summary>
		/// Each settable property below stores its value and raises OnPropertyChanged with its own
		/// name so bindings refresh; none checks whether the value actually changed.
		/// </summary>
		private string _Title;
		public string Title
		{
			get { return _Title; }
			set
			{
				_Title = value;
				OnPropertyChanged(nameof(Title));
			}
		}

		private string _FavoriteImage;
		public string FavoriteImage
		{
			get { return _FavoriteImage; }
			set
			{
				_FavoriteImage = value;
				OnPropertyChanged(nameof(FavoriteImage));
			}
		}

		private string _IconPath;
		public string IconPath
		{
			get { return _IconPath; }
			set
			{
				_IconPath = value;
				OnPropertyChanged(nameof(IconPath));
			}
		}

		private string _AppId;
		public string AppId
		{
			get { return _AppId; }
			set
			{
				_AppId = value;
				OnPropertyChanged(nameof(AppId));
			}
		}

		private string _AppName;
		public string AppName
		{
			get { return _AppName; }
			set
			{
				_AppName = value;
				OnPropertyChanged(nameof(AppName));
			}
		}

		private string _AppVersion;
		public string AppVersion
		{
			get { return _AppVersion; }
			set
			{
				_AppVersion = value;
				OnPropertyChanged(nameof(AppVersion));
			}
		}

		private string _ButtonText;
		public string ButtonText
		{
			get { return _ButtonText; }
			set
			{
				_ButtonText = value;
				OnPropertyChanged(nameof(ButtonText));
			}
		}

		private bool _IsButtonVisible;
		public bool IsButtonVisible
		{
			get { return _IsButtonVisible; }
			set
			{
				_IsButtonVisible = value;
				OnPropertyChanged(nameof(IsButtonVisible));
			}
		}

		private string _ButtonImage;
		public string ButtonImage
		{
			get { return _ButtonImage; }
			set
			{
				_ButtonImage = value;
				OnPropertyChanged(nameof(ButtonImage));
			}
		}

		private string _InstalledCount;
		public string InstalledCount
		{
			get { return _InstalledCount; }
			set
			{
				_InstalledCount = value;
				OnPropertyChanged(nameof(InstalledCount));
			}
		}

		private string _VersionErrorText;
		public string VersionErrorText
		{
			get { return _VersionErrorText; }
			set
			{
				_VersionErrorText = value;
				OnPropertyChanged(nameof(VersionErrorText));
			}
		}

		private bool _IsVersionErrorVisible;
		public bool IsVersionErrorVisible
		{
			get { return _IsVersionErrorVisible; }
			set
			{
				_IsVersionErrorVisible = value;
				OnPropertyChanged(nameof(IsVersionErrorVisible));
			}
		}

		/// <summary>
		/// Label getters like this one return the current AppResources string on each read and
		/// never raise a change notification.
		/// </summary>
		public string NewFunctionMessage
		{
			get { return AppResources.new_function; }
		}

		private string _NewFunction;
		public string NewFunction
		{
			get { return _NewFunction; }
			set
			{
				_NewFunction = value;
				OnPropertyChanged(nameof(NewFunction));
			}
		}

		private string _UpdateTime;
		public string UpdateTime
		{
			get { return _UpdateTime; }
			set
			{
				_UpdateTime = value;
				OnPropertyChanged(nameof(UpdateTime));
			}
		}

		public string VersionRecordMessage
		{
			get { return AppResources.version_record; }
		}

		private bool _IsPhotoVisible;
		public bool IsPhotoVisible
		{
			get { return _IsPhotoVisible; }
			set
			{
				_IsPhotoVisible = value;
				OnPropertyChanged(nameof(IsPhotoVisible));
			}
		}

		public string Preview
		{
			get { return AppResources.preview; }
		}

		private string _PhotoPath1;
		public string PhotoPath1
		{
			get { return _PhotoPath1; }
			set
			{
				_PhotoPath1 = value;
				OnPropertyChanged(nameof(PhotoPath1));
			}
		}

		private bool _IsPhoto1Visible;
		public bool IsPhoto1Visible
		{
			get { return _IsPhoto1Visible; }
			set
			{
				_IsPhoto1Visible = value;
				OnPropertyChanged(nameof(IsPhoto1Visible));
			}
		}

		private double _Photo1Width;
		public double Photo1Width
		{
			get { return _Photo1Width; }
			set
			{
				_Photo1Width = value;
				OnPropertyChanged(nameof(Photo1Width));
			}
		}

		private double _Photo1Height;
		public double Photo1Height
		{
			get { return _Photo1Height; }
			set
			{
				_Photo1Height = value;
				OnPropertyChanged(nameof(Photo1Height));
			}
		}

		private string _PhotoPath2;
		public string PhotoPath2
		{
			get { return _PhotoPath2; }
			set
			{
				_PhotoPath2 = value;
				OnPropertyChanged(nameof(PhotoPath2));
			}
		}

		private bool _IsPhoto2Visible;
		public bool IsPhoto2Visible
		{
			get { return _IsPhoto2Visible; }
			set
			{
				_IsPhoto2Visible = value;
				OnPropertyChanged(nameof(IsPhoto2Visible));
			}
		}

		private double _Photo2Width;
		public double Photo2Width
		{
			get { return _Photo2Width; }
			set
			{
				_Photo2Width = value;
				OnPropertyChanged(nameof(Photo2Width));
			}
		}

		private double _Photo2Height;
		public double Photo2Height
		{
			get { return _Photo2Height; }
			set
			{
				_Photo2Height = value;
				OnPropertyChanged(nameof(Photo2Height));
			}
		}

		private string _PhotoPath3;
		public string PhotoPath3
		{
			get { return _PhotoPath3; }
			set
			{
				_PhotoPath3 = value;
				OnPropertyChanged(nameof(PhotoPath3));
			}
		}

		private bool _IsPhoto3Visible;
		public bool IsPhoto3Visible
		{
			get { return _IsPhoto3Visible; }
			set
			{
				_IsPhoto3Visible = value;
				OnPropertyChanged(nameof(IsPhoto3Visible));
			}
		}

		private double _Photo3Width;
		public double Photo3Width
		{
			get { return _Photo3Width; }
			set
			{
				_Photo3Width = value;
				OnPropertyChanged(nameof(Photo3Width));
			}
		}

		private double _Photo3Height;
		public double Photo3Height
		{
			get { return _Photo3Height; }
			set
			{
				_Photo3Height = value;
				OnPropertyChanged(nameof(Photo3Height));
			}
		}

		private string _Introduction;
		public string Introduction
		{
			get { return _Introduction; }
			set
			{
				_Introduction = value;
				OnPropertyChanged(nameof(Introduction));
			}
		}

		public string Information
		{
			get { return AppResources.information; }
		}

		public string AppSizeMessage
		{
			get { return AppResources.app_size; }
		}

		private string _AppSize;
		public string AppSize
		{
			get { return _AppSize; }
			set
			{
				_AppSize = value;
				OnPropertyChanged(nameof(AppSize));
			}
		}

		private string _MinVersionMessage;
		public string MinVersionMessage
		{
			get { return _MinVersionMessage; }
			set
			{
				_MinVersionMessage = value;
				OnPropertyChanged(nameof(MinVersionMessage));
			}
		}

		private string _MinVersion;
		public string MinVersion
		{
			get { return _MinVersion; }
			set
			{
				_MinVersion = value;
				OnPropertyChanged(nameof(MinVersion));
			}
		}

		public string SupportLanguageMessage
		{
			get { return AppResources.support_language; }
		}

		private string _SupportLanguage;
		public string SupportLanguage
		{
			get { return _SupportLanguage; }
			set
			{
				_SupportLanguage = value;
				OnPropertyChanged(nameof(SupportLanguage));
			}
		}

		public string SupportDeviceMessage
		{
			get { return AppResources.support_device; }
		}

		private string _SupportDevice;
		public string SupportDevice
		{
			get { return _SupportDevice; }
			set
			{
				_SupportDevice = value;
				OnPropertyChanged(nameof(SupportDevice));
			}
		}

		/// <summary>
		/// Starts true so the developer row shows until GetAppInfo finds no owner employee number.
		/// </summary>
		private bool _IsDeveloperVisible = true;
		public bool IsDeveloperVisible
		{
			get { return _IsDeveloperVisible; }
			set
			{
				_IsDeveloperVisible = value;
				OnPropertyChanged(nameof(IsDeveloperVisible));
			}
		}

		public string DeveloperMessage
		{
			get { return AppResources.developer; }
		}

		private string _Developer;
		public string Developer
		{
			get { return _Developer; }
			set
			{
				_Developer = value;
				OnPropertyChanged(nameof(Developer));
			}
		}

		private bool _IsMessageVisible;
		public bool IsMessageVisible
		{
			get { return _IsMessageVisible; }
			set
			{
				_IsMessageVisible = value;
				OnPropertyChanged(nameof(IsMessageVisible));
			}
		}

		/// <summary>
		/// Starts true; GetAppInfo hides it when the owner mail is empty.
		/// </summary>
		private bool _IsEMailVisible = true;
		public bool IsEMailVisible
		{
			get { return _IsEMailVisible; }
			set
			{
				_IsEMailVisible = value;
				OnPropertyChanged(nameof(IsEMailVisible));
			}
		}

		private string _EMail;
		public string EMail
		{
			get { return _EMail; }
			set
			{
				_EMail = value;
				OnPropertyChanged(nameof(EMail));
			}
		}

		/// <summary>
		/// Starts true; GetAppInfo hides it when the owner phone is empty.
		/// </summary>
		private bool _IsTelVisible = true;
		public bool IsTelVisible
		{
			get { return _IsTelVisible; }
			set
			{
				_IsTelVisible = value;
				OnPropertyChanged(nameof(IsTelVisible));
			}
		}

		private string _Tel;
		public string Tel
		{
			get { return _Tel; }
			set
			{
				_Tel = value;
				OnPropertyChanged(nameof(Tel));
			}
		}

		private bool _IsPhoneVisible;
		public bool IsPhoneVisible
		{
			get { return _IsPhoneVisible; }
			set
			{
				_IsPhoneVisible = value;
				OnPropertyChanged(nameof(IsPhoneVisible));
			}
		}

		public string FeedbackMessage
		{
			get { return AppResources.feedback; }
		}

		private bool _IsFeedbackMessageVisible;
		public bool IsFeedbackMessageVisible
		{
			get { return _IsFeedbackMessageVisible; }
			set
			{
				_IsFeedbackMessageVisible = value;
				OnPropertyChanged(nameof(IsFeedbackMessageVisible));
			}
		}

		public string More
		{
			get { return AppResources.more; }
		}

		private bool _IsMoreVisible;
		public bool IsMoreVisible
		{
			get { return _IsMoreVisible; }
			set
			{
				_IsMoreVisible = value;
				OnPropertyChanged(nameof(IsMoreVisible));
			}
		}

		private bool _IsInputFeedbackVisible;
		public bool IsInputFeedbackVisible
		{
			get { return _IsInputFeedbackVisible; }
			set
			{
				_IsInputFeedbackVisible = value;
				OnPropertyChanged(nameof(IsInputFeedbackVisible));
			}
		}

		public string CommentPlaceholder
		{
			get { return AppResources.please_enter_feedback; }
		}

		private string _Comment;
		public string Comment
		{
			get { return _Comment; }
			set
			{
				_Comment = value;
				OnPropertyChanged(nameof(Comment));
			}
		}

		private bool _IsDownloadViewVisible;
		public bool IsDownloadViewVisible
		{
			get { return _IsDownloadViewVisible; }
			set
			{
				_IsDownloadViewVisible = value;
				OnPropertyChanged(nameof(IsDownloadViewVisible));
			}
		}

		private string _DownloadMessage;
		public string DownloadMessage
		{
			get { return _DownloadMessage; }
			set
			{
				_DownloadMessage = value;
				OnPropertyChanged(nameof(DownloadMessage));
			}
		}

		/// <summary>
		/// Download size in kilobytes, set through setProgress.
		/// </summary>
		private int _Total;
		public int Total
		{
			get { return _Total; }
			set
			{
                _Total = value;
                OnPropertyChanged(nameof(Total));
            }
		}

		/// <summary>
		/// Bytes downloaded so far, in kilobytes, set through setProgress.
		/// </summary>
		private int _Progress;
		public int Progress
		{
			get { return _Progress; }
			set
			{
                _Progress = value;
                OnPropertyChanged(nameof(Progress));
            }
		}

		/// <summary>
		/// The controls are stored before GetAppInfo starts because its continuation reads
		/// line.Width and adds to slComment. SetPage must also come first, since later steps call
		/// GetPage.
		/// </summary>
		public AppDetailViewModel(AppDetailPage appDetailPage, string appId, int category, StackLayout slPhoto, Image line, StackLayout slComment)
		{
			AppId = appId;
			this.slPhoto = slPhoto;
			this.line = line;
			this.slComment = slComment;

			SetPage(appDetailPage);

			// Gives a provisional title from the caller's category; GetAppInfo replaces it with
			// the server's category once loaded.
			setTitle(category);
            // async void, so the constructor returns before any data arrives; the properties fill
            // in later on completion.
            GetAppInfo(appId);
		}

		/// <summary>
		/// Re-runs the general button rules each time the page appears, for example after the user
		/// returns from installing. Before the first load finishes it does nothing.
		/// </summary>
		public void onAppearing()
		{
			setButtonStatus();
		}

		/// <summary>
		/// Maps a category constant to its localized title; any unknown value falls back to the
		/// "other" title.
		/// </summary>
		private void setTitle(int category)
		{
			switch (category)
			{
				case App.Category_Other:
					Title = AppResources.other;
					break;
				case App.Category_Supply:
					Title = AppResources.supply;
					break;
				case App.Category_PMRD:
					Title = AppResources.pmrd;
					break;
				case App.Category_QM:
					Title = AppResources.qm;
					break;
				case App.Category_GPMC:
					Title = AppResources.gpmc;
					break;
				case App.Category_BMIE:
					Title = AppResources.bmie;
					break;
				case App.Category_EHS:
					Title = AppResources.ehs;
					break;
				case App.Category_HRGA:
					Title = AppResources.hrga;
					break;
				case App.Category_MIS:
					Title = AppResources.mis;
					break;
				case App.Category_CIM:
					Title = AppResources.cim;
					break;
				default:
					Title = AppResources.other;
					break;
			}
		}

        /// <summary>
        /// Server app_name captured at load time and passed to CommentPage next to the displayed
        /// AppName, which may be the alternate name.
        /// </summary>
        string initAppName;
        /// <summary>
        /// Loads the app record and populates the page. On a nonzero code it shows the server
        /// message instead, and no property is filled.
        /// </summary>
        public async void GetAppInfo(string appId)
        {
            string notificationId = DependencyService.Get<IRaldeLin>().GetNotificationId();
            // A pending notification for this same app id is cleared, because opening the detail
            // page covers it.
            if (!string.IsNullOrEmpty(notificationId) && notificationId.Equals(appId))
            {
                DependencyService.Get<IPush>().ClearNotification();
            }

            ShowLoadingView();
            GALRERIAAppDetailData galreriaAppDetailData = await AppStoreAPI.GetAppInfo(appId);
            HideLoadingView();
			// Code 0 means success; any other code takes the error branch below.
			if (galreriaAppDetailData.code == 0)
			{
				galreriaAppData = galreriaAppDetailData.data;
                initAppName = galreriaAppData.app_name;
                setTitle(galreriaAppData.category);
				
				IconPath = RaldeLinUtility.GetDownloadUrl() + galreriaAppData.icon_path;
                // The alternate name wins when present. For example, app_name "Mail" with
                // app_other_name "Mail Pro" shows "Mail Pro".
                AppName = string.IsNullOrEmpty(galreriaAppData.app_other_name) ? galreriaAppData.app_name : galreriaAppData.app_other_name;
				AppVersion = galreriaAppData.app_version;
                InstalledCount = AppResources.installation + galreriaAppData.installedCount.ToString();

                // Sets the general install, update or launch state first. For the two app ids
                // checked just below, the block then overwrites that state.
                setButtonStatus();

                // These two app ids get their button state from mapp_current_version in the detail
                // response instead of from the local apps list.
                if (galreriaAppData.app_id.Equals("vY2abOSB7X3") || galreriaAppData.app_id.Equals("8noFsEalKUP"))
                {
                    bool isInstalled = false;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        isInstalled = RaldeLinUtility.HasApp(galreriaAppData.redirect_uri);
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        isInstalled = DependencyService.Get<IRaldeLin>().HasMAPP();
                    }

                    // With no reported version, only the install check decides: launch if
                    // installed, install otherwise.
                    if (galreriaAppDetailData.mapp_current_version == null || galreriaAppDetailData.mapp_current_version.Equals(""))
                    {
                        if (isInstalled)
                        {
                            galreriaAppData.buttonType = App.ButtonType_Installed;
                            ButtonText = AppResources.launch;
							ButtonImage = "button_green.png";
                        }
                        else
                        {
                            galreriaAppData.buttonType = App.ButtonType_NotInstall;
                            ButtonText = AppResources.install;
							ButtonImage = "button_red.png";
						}
                    }
                    else
                    {
                        // A reported version containing "Error" is treated as not installed.
                        if (galreriaAppDetailData.mapp_current_version.Contains("Error"))
                        {
                            galreriaAppData.buttonType = App.ButtonType_NotInstall;
                            ButtonText = AppResources.install;
							ButtonImage = "button_red.png";
						}
                        else if (!isInstalled)
                        {
                            galreriaAppData.buttonType = App.ButtonType_NotInstall;
                            ButtonText = AppResources.install;
							ButtonImage = "button_red.png";
						}
                        else if (!galreriaAppDetailData.mapp_current_version.Equals(galreriaAppData.app_version))
                        {
                            // Differing versions with a different number of dot-separated parts
                            // are treated as current. "1.2" against "1.2.3" gives 2 and 3 parts
                            // and shows launch, while "1.2.3" against "1.2.4" gives 3 and 3 and
                            // shows update.
                            if (galreriaAppDetailData.mapp_current_version.Split('.').Length != galreriaAppData.app_version.Split('.').Length)
                            {
                                galreriaAppData.buttonType = App.ButtonType_Installed;
                                ButtonText = AppResources.launch;
								ButtonImage = "button_green.png";
							}
                            else
                            {
                                galreriaAppData.buttonType = App.ButtonType_WaitUpdate;
                                ButtonText = AppResources.update;
								ButtonImage = "button_blue.png";
							}
                        }
                        else
                        {
                            galreriaAppData.buttonType = App.ButtonType_Installed;
                            ButtonText = AppResources.launch;
							ButtonImage = "button_green.png";
						}
                    }
                }

                NewFunction = galreriaAppData.app_version_history;
				// DateTime.Parse uses the current culture, and the result is shown as
				// year.month.day, for example "2.5.2020 14:00" in a day-first culture becomes
				// "2020.05.02".
				UpdateTime = AppResources.update_time + DateTime.Parse(galreriaAppData.update_time).ToString("yyyy.MM.dd");

				Introduction = galreriaAppData.app_content;

				AppSize = galreriaAppData.app_size + "MB";

                // On any platform other than Android or iOS, MinVersionMessage keeps its previous
                // value.
                if (Device.RuntimePlatform == Device.Android)
                {
                    MinVersionMessage = AppResources.android_min_version;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    MinVersionMessage = AppResources.ios_min_version;
                }
				MinVersion = galreriaAppData.os_min_version;
				SupportLanguage = galreriaAppData.support_language;
				SupportDevice = galreriaAppData.support_device;

                IsDeveloperVisible = !string.IsNullOrEmpty(galreriaAppData.app_owner_empno);
				// Shown as name(empno), for example "Lee(12345)".
				Developer = galreriaAppData.owner_name + "(" + galreriaAppData.app_owner_empno + ")";
				IsMessageVisible = false;
                IsEMailVisible = !string.IsNullOrEmpty(galreriaAppData.owner_mail);
				EMail = galreriaAppData.owner_mail;
                IsTelVisible = !string.IsNullOrEmpty(galreriaAppData.owner_tel);
				Tel = galreriaAppData.owner_tel;
				// app_owner_empno may be null (no developer); the call button then shows. It is
				// hidden when the viewer is the developer.
				IsPhoneVisible = !RaldeLinUtility.GetCommonData().empno.Equals(galreriaAppData.app_owner_empno);

				// Screenshots are two thirds of the line's width, and their height keeps a 988:576
				// height-to-width ratio. A 360-wide line gives width 240 and height 240 × 988 /
				// 576 ≈ 411.7.
				double lineWidth = line.Width * 2 / 3;
				double photoHeight = lineWidth * 988 / 576;

				// Only the first three screens are shown; indices 3 and above fall through every
				// branch.
				for (int i = 0; i < galreriaAppData.screens.Count; i++)
				{
					ScreenData galreriaScreenData = galreriaAppData.screens[i];
					if (i == 0)
					{
						IsPhoto1Visible = true;
						PhotoPath1 = RaldeLinUtility.GetDownloadUrl() + galreriaScreenData.url;
						Photo1Width = lineWidth;
						Photo1Height = photoHeight;
					}
					else if (i == 1)
					{
						IsPhoto2Visible = true;
						PhotoPath2 = RaldeLinUtility.GetDownloadUrl() + galreriaScreenData.url;
						Photo2Width = lineWidth;
						Photo2Height = photoHeight;
					}
					else if (i == 2)
					{
						IsPhoto3Visible = true;
						PhotoPath3 = RaldeLinUtility.GetDownloadUrl() + galreriaScreenData.url;
						Photo3Width = lineWidth;
						Photo3Height = photoHeight;
					}
				}
				// The row height is set even with zero screens; the row itself stays hidden
				// through IsPhotoVisible.
				slPhoto.HeightRequest = photoHeight;
				if (galreriaAppData.screens.Count > 0)
				{
					IsPhotoVisible = true;
				}

				if (galreriaAppData.comments != null && galreriaAppData.comments.Count > 0)
				{
					// The negated CompareTo sorts by comment_id in descending order, so ids 3, 7,
					// 5 are shown as 7, 5, 3.
					galreriaAppData.comments.Sort(delegate (CommentData x, CommentData y)
					{
						return -x.comment_id.CompareTo(y.comment_id);
					});

					IsFeedbackMessageVisible = true;
					slComment.IsVisible = true;
					IsMoreVisible = true;

					foreach (CommentData galreriaCommentData in galreriaAppData.comments)
					{
						CommentView commentView = new CommentView();
						// Top-level comments are laid out with isRight false and open the comment
						// page when tapped. Replies follow directly beneath their parent with
						// isRight true and no tap action.
						galreriaCommentData.isRight = false;
						commentView.SetComment(galreriaCommentData, navigateToComment);
						slComment.Children.Add(commentView);

						if (galreriaCommentData.replys != null && galreriaCommentData.replys.Count > 0)
						{
							foreach (CommentData galreriaReplyData in galreriaCommentData.replys)
							{
								CommentView replyView = new CommentView();
								galreriaReplyData.isRight = true;
								replyView.SetComment(galreriaReplyData, null);
								slComment.Children.Add(replyView);
							}
						}
					}
				}
			}
			else
			{
				// Waits half a second on a pool thread before showing the error box, after the
				// loading view has been hidden.
				await Task.Run(() =>
				{
					Thread.Sleep(500);
				});
				
				ShowMessageBox("Error", galreriaAppDetailData.message);
			}
		}

		/// <summary>
		/// Decides the main button from install state, the locally known version and the OS
		/// minimum. When ButtonText was already set and changes, it broadcasts ChangeButtonStatus
		/// with the app id and new type so other pages can match it; on the first run ButtonText is
		/// empty and nothing is sent.
		/// </summary>
		private void setButtonStatus()
		{
			if (galreriaAppData == null)
			{
				return;
			}

			IsButtonVisible = true;
			IsVersionErrorVisible = false;
			IsInputFeedbackVisible = false;
            Dictionary<string, AppInfoData> apps = RaldeLinUtility.GetGALRERIAApps();
            bool isInstalled = false;
            // Android checks the package name. iOS needs the redirect URI to open and the app id
            // to appear in the local apps dictionary, so an app found on iOS always has a
            // dictionary entry.
            if(Device.RuntimePlatform == Device.Android)
            {
                isInstalled = RaldeLinUtility.HasApp(galreriaAppData.package_name);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                isInstalled = RaldeLinUtility.HasApp(galreriaAppData.redirect_uri) && apps.ContainsKey(galreriaAppData.app_id);
            }
            
			if (!isInstalled)
			{
				// An app that is not installed cannot be offered when the device OS is below the
				// minimum. The button is hidden and a formatted error is shown instead.
				if (!ConfigUtility.CanDownload(galreriaAppData.os_min_version_value))
				{
					IsButtonVisible = false;
					IsVersionErrorVisible = true;
					VersionErrorText = string.Format(AppResources.your_mobile_operating_system_version_is_lower_than, galreriaAppData.os_min_version);
					return;
				}

				if (!string.IsNullOrEmpty(ButtonText) && !ButtonText.Equals(AppResources.install))
				{
					MessagingCenter.Send(GetPage(), "ChangeButtonStatus", new object[] { galreriaAppData.app_id, App.ButtonType_NotInstall });
				}
				ButtonText = AppResources.install;
				ButtonImage = "button_red.png";
				return;
			}

			// Installed with a recorded version equal to the server's AppVersion means launch. An
			// installed app with no entry, which can happen only on Android, or with a different
			// version falls through to update.
			if (apps.ContainsKey(galreriaAppData.app_id) && apps[galreriaAppData.app_id].versionName.Equals(AppVersion))
			{
                // For this one app id the launch button is hidden even though the app is
                // installed.
                if (AppId.Equals("5833KPNxBYS"))
                {
                    IsButtonVisible = false;
                }

                if (!string.IsNullOrEmpty(ButtonText) && !ButtonText.Equals(AppResources.launch))
                {
                    MessagingCenter.Send(GetPage(), "ChangeButtonStatus", new object[] { galreriaAppData.app_id, App.ButtonType_Installed });
                }
                ButtonText = AppResources.launch;
				ButtonImage = "button_green.png";
				// Favourites and feedback input are offered only for installed apps, on the launch
				// and update paths.
				setFavorite();

				return;
			}

			// The update is also blocked when the OS is below the minimum, which shows the same
			// error as the install path.
			if (!ConfigUtility.CanDownload(galreriaAppData.os_min_version_value))
			{
				IsButtonVisible = false;
				IsVersionErrorVisible = true;
				VersionErrorText = string.Format(AppResources.your_mobile_operating_system_version_is_lower_than, galreriaAppData.os_min_version);
				return;
			}

			if (!string.IsNullOrEmpty(ButtonText) && !ButtonText.Equals(AppResources.update))
			{
				MessagingCenter.Send(GetPage(), "ChangeButtonStatus", new object[] { galreriaAppData.app_id, App.ButtonType_WaitUpdate });
			}

			ButtonText = AppResources.update;
			ButtonImage = "button_blue.png";
			setFavorite();
		}

		/// <summary>
		/// Enables the feedback input, resets the icon to not-favourite, then turns it red if any
		/// stored favourite matches. It also registers for ChangeFavorite; the handler unsubscribes
		/// before calling setFavorite, which subscribes again, so each message triggers one
		/// refresh.
		/// </summary>
		private void setFavorite()
		{
			IsFeedbackMessageVisible = true;
			IsInputFeedbackVisible = true;
			showNotFavorite();

			List<FavoriteData> favoriteDatas = RaldeLinUtility.GetFavoriteData();
			// An app counts as a favourite if its id, name or alternate name matches the stored
			// entry. Favourites saved under a name still match after an id change. A stored entry
			// may have no alternate name (null), which matches nothing.
			foreach (FavoriteData favoriteData in favoriteDatas)
			{
				if (favoriteData.app_id.Equals(AppId))
				{
					showFavorite();
					break;
				}
				else if (favoriteData.app_name.Equals(AppName))
				{
					showFavorite();
					break;
				}
				else if (AppName.Equals(favoriteData.app_other_name))
				{
					showFavorite();
					break;
				}
			}		
			
			MessagingCenter.Subscribe<BasePage>(GetPage(), "ChangeFavorite", (sender) =>
			{
				MessagingCenter.Unsubscribe<BasePage>(GetPage(), "ChangeFavorite");
			   
				setFavorite();
			});			
		}

		private void showFavorite()
		{
			FavoriteImage = "icon_statusbar_favorite_red.png";
		}

		private void showNotFavorite()
		{
			FavoriteImage = "icon_statusbar_favorite.png";
		}

		/// <summary>
		/// Removes by both id and name, then shows the plain icon without re-reading storage.
		/// </summary>
		private void clickFavorite()
		{
			DependencyService.Get<IRaldeLin>().RemoveFavoriteData(AppId, AppName);
			showNotFavorite();
		}

		/// <summary>
		/// Builds the stored entry from the loaded record, so galreriaAppData must be set. The
		/// app_other_name copied here is what setFavorite matches against AppName later.
		/// </summary>
		private void clickNotFavorite()
		{
			FavoriteData favoriteData = new FavoriteData();
			favoriteData.app_id = AppId;
			favoriteData.app_name = AppName;
			favoriteData.app_other_name = galreriaAppData.app_other_name;
			favoriteData.category = galreriaAppData.category;
			favoriteData.icon_path = IconPath;
			favoriteData.package_name = galreriaAppData.package_name;
			favoriteData.redirect_uri = galreriaAppData.redirect_uri;				
			DependencyService.Get<IRaldeLin>().AddFavoriteData(favoriteData);
			showFavorite();
		}

		/// <summary>
		/// Posts Comment for this app. On success it appends a locally built view at the bottom of
		/// slComment, below the comments loaded and sorted earlier, using the server's create_time.
		/// On failure it shows the server message.
		/// </summary>
		private async Task sendReply()
		{
            ShowLoadingView();
			SendReplyResponseData sendReplyResponseData = await AppStoreAPI.SendReply(galreriaAppData.app_id, galreriaAppData.app_name, Comment);
            HideLoadingView();
			if (sendReplyResponseData.code == 0)
			{
				CommonData commonData = RaldeLinUtility.GetCommonData();
				CommentData commentData = new CommentData();
				// The author is shown as name(empno) from the signed-in user's common data.
				commentData.user_name = commonData.name + "(" + commonData.empno + ")";
				commentData.content = Comment;
				commentData.create_time = sendReplyResponseData.data.create_time;

				CommentView commentView = new CommentView();
				commentData.isRight = false;
				commentView.SetComment(commentData, navigateToComment);
				slComment.Children.Add(commentView);

				IsFeedbackMessageVisible = true;
				slComment.IsVisible = true;
				IsMoreVisible = true;
			}
			else
			{
				ShowMessageBox("Error", sendReplyResponseData.message);
			}
		}

		/// <summary>
		/// Passes IsInputFeedbackVisible so the comment page knows whether this user may write
		/// feedback, which is true only once setFavorite has run.
		/// </summary>
		private void navigateToComment()
		{
			NavigateToPage(new CommentPage(AppId, initAppName, AppName, IsInputFeedbackVisible));
		}

		private void navigateToVersionRecord()
		{
			NavigateToPage(new VersionRecordPage(AppId, AppName));
		}

		/// <summary>
		/// Each read builds a new Command around the handler, and the command properties below work
		/// the same way.
		/// </summary>
		public ICommand LeftCommand
		{
			get { return new Command(clickBack); }
		}

		private async void clickBack()
		{
			await GetPage().Navigation.PopAsync();
		}

		public ICommand RightCommand
		{
			get { return new Command(clickFavoriteButton); }
		}

		private void clickFavoriteButton()
		{
			// The favourite state is read back from the icon file name. These names must stay in
			// step with showFavorite and showNotFavorite. Before setFavorite ran (an app not
			// installed) there is no icon, which reads as not a favourite.
			if ("icon_statusbar_favorite_red.png".Equals(FavoriteImage))
			{
				clickFavorite();
			}
			else
			{
				clickNotFavorite();
			}
		}

		private void showDownloadView()
		{
			IsDownloadViewVisible = true;
		}

		private void hideDownloadView()
		{
			IsDownloadViewVisible = false;
		}

		/// <summary>
		/// Byte counts are turned into whole kilobytes by integer division before the cast. A total
		/// of 5,000,000 bytes becomes 4882.
		/// </summary>
		private void setProgress(long total, long progress)
		{
			Total = (int)(total / 1024);
			Progress = (int)(progress / 1024);
		}

		public ICommand ButtonCommand
		{
			get { return new Command(clickButton); }
		}

		/// <summary>
		/// Chooses the action by comparing the displayed ButtonText with the localized install and
		/// update strings, so it depends on setButtonStatus or GetAppInfo having set that text.
		/// </summary>
		private void clickButton()
		{
			if (ButtonText.Equals(AppResources.install) || ButtonText.Equals(AppResources.update))
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					string downloadPath = RaldeLinUtility.GetDownloadUrl() + galreriaAppData.file_path;
					// For these two app ids the manifest switches to the "_notTW.plist" variant
					// when IsUserInTW returns "false" in any letter case and App.isTest is off.
					if (galreriaAppData.app_id.Equals("5833KPNxBYS") || galreriaAppData.app_id.Equals("KaYwqPna2We")) 
					{
						if (DependencyService.Get<IRaldeLin>().IsUserInTW().ToLower().Equals("false") && !App.isTest)
						{
							downloadPath = downloadPath.Replace(".plist", "_notTW.plist");
						}
					}
					
					// iOS installs go through an itms-services download-manifest URL. The app then
					// subscribes to a push topic named after the app and shows a toast; it does
					// not wait for the install to finish.
					RaldeLinUtility.OpenApp(true, "itms-services://?action=download-manifest&url=" + downloadPath);
					DependencyService.Get<IFCM>().SubscribeToTopic(galreriaAppData.app_name);
					DependencyService.Get<IRaldeLin>().ShowToast(AppResources.install_message);
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					downloadAPK();
				}
			}
			else
			{
				bool isSuccess = false;
				if (Device.RuntimePlatform == Device.iOS)
				{
					isSuccess = RaldeLinUtility.OpenApp(true, galreriaAppData.redirect_uri);
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					// Android apps with no package name are opened by their redirect URI, and the
					// rest by package name.
					if (string.IsNullOrEmpty(galreriaAppData.package_name))
					{
						isSuccess = RaldeLinUtility.OpenApp(true, galreriaAppData.redirect_uri);
					}
					else
					{
						isSuccess = RaldeLinUtility.OpenApp(false, galreriaAppData.package_name);
					}
				}

				// When launching fails, the text is switched to install and the method runs once
				// more. The second run takes the install branch, so it does not recurse again.
				if (!isSuccess)
				{
					ButtonText = AppResources.install;
					clickButton();
				}
			}
		}

		/// <summary>
		/// Permission callback that starts the APK download only once write access is granted.
		/// </summary>
		private void getWriteExternalStoragePermissionDelegate(bool isSuccess)
		{
			if (isSuccess)
			{
				downloadAPK();
			}
			else
			{
				ShowMessageBox("Error", AppResources.need_permission);
			}
		}

		/// <summary>
		/// Resets the progress to 0, shows the download view, then awaits the download while
		/// reportProgress updates the counters. The result is parsed as JSON carrying "success"
		/// with either "filePath" or "message". Any exception, including a parse failure or a
		/// missing key, ends in the DownloadAPKError message box.
		/// </summary>
		private async void downloadAPK()
		{
			try
			{
				setProgress(0, 0);
				showDownloadView();
				AppStoreAPI appStoreAPI = new AppStoreAPI();
				string downloadResult = await appStoreAPI.Download(reportProgress, RaldeLinUtility.GetDownloadUrl() + galreriaAppData.file_path);
				hideDownloadView();

				JObject jobject = JObject.Parse(downloadResult);
				bool success = jobject["success"].Value<bool>();
				if (success)
				{
					string filePath = jobject["filePath"].Value<string>();
					DependencyService.Get<IFCM>().SubscribeToTopic(galreriaAppData.app_name);
					// InstallAPP returns an empty or null string on success; any other text is
					// shown as an error.
					string message = RaldeLinUtility.InstallAPP(filePath);
					if (!string.IsNullOrEmpty(message))
					{
						ShowMessageBox("Error", "InstallAPPError: " + message);
					}
				}
				else
				{
					string message = jobject["message"].Value<string>();
					ShowMessageBox("Error", message);
				}
			}
			catch (Exception e)
			{
				ShowMessageBox("Error", "DownloadAPKError: " + e.Message);
			}
		}

		private void reportProgress(long total, long progress)
		{
			setProgress(total, progress);
		}

		public ICommand TapPhotoCommand
		{
			get { return new Command(clickPhoto); }
		}

		/// <summary>
		/// The tapped index arrives as a string command parameter and is parsed with Int32.Parse.
		/// The path list holds only the visible photos, in order, and since GetAppInfo shows them
		/// in sequence it is always a prefix of PhotoPath1 to PhotoPath3.
		/// </summary>
		private void clickPhoto(object index)
		{
			List<string> photoPath = new List<string>{};
			if (IsPhoto1Visible) {
                photoPath.Add(PhotoPath1);
            }
			if (IsPhoto2Visible) {
                photoPath.Add(PhotoPath2);
            }
			if (IsPhoto3Visible) {
                photoPath.Add(PhotoPath3);
            }
            NavigateToPage(new PhotoListPage(galreriaAppData, photoPath, FavoriteImage, Int32.Parse((string)index)));
		}

		public ICommand TalkCommand
		{
			get { return new Command(clickTalk); }
		}

		private async void clickTalk()
		{
		}

		public ICommand PhoneCommand
		{
			get { return new Command(clickPhone); }
		}

		/// <summary>
		/// iOS dials straight away. On Android the call goes ahead here only when the permission
		/// check returns true, and getCallPhonePermissionDelegate is handed over as the check's
		/// callback.
		/// </summary>
		private void clickPhone()
		{
			if (Device.RuntimePlatform == Device.iOS)
			{
				DependencyService.Get<IRaldeLin>().CallPhone(galreriaAppData.owner_tel);
			}
			else if (Device.RuntimePlatform == Device.Android)
			{
				if (RaldeLinUtility.CheckCallPhonePermission(getCallPhonePermissionDelegate))
				{
					DependencyService.Get<IRaldeLin>().CallPhone(galreriaAppData.owner_tel);
				}
			}
		}

		private void getCallPhonePermissionDelegate(bool isSuccess)
		{
			if (isSuccess)
			{
				DependencyService.Get<IRaldeLin>().CallPhone(galreriaAppData.owner_tel);
			}
			else
			{
				ShowMessageBox("Error", AppResources.need_permission2);
			}
		}

		public ICommand VersionRecordCommand
		{
			get { return new Command(clickVersionRecord); }
		}
		
		private void clickVersionRecord()
		{
			navigateToVersionRecord();
		}

		public ICommand MoreCommand
		{
			get { return new Command(clickMore); }
		}

		private void clickMore()
		{
			navigateToComment();
		}

		public ICommand SendCommand
		{
			get { return new Command(clickSend); }
		}

		/// <summary>
		/// Blank input sends nothing. Comment is cleared after every tap, whether or not the send
		/// succeeded.
		/// </summary>
		private async void clickSend()
		{
			if (!string.IsNullOrEmpty(Comment))
			{
				await sendReply();
			}
			Comment = "";
		}
	}
}
