/*
 * Backs the side menu's user panel. It formats the signed-in user's name, employee number, site,
 * app and OS versions and environment labels from resource strings, and keeps a list of favourite
 * apps that are installed on the device. The constructor fills the user fields once from the
 * CommonData it is given. The favourites list is rebuilt both at construction and on each
 * onAppearing call, so changes made on other pages show up when the menu is shown again. Every
 * settable property raises a change notification under its own name.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static Xamarin.Forms.Internals.Profile;

namespace RaldeLin
{
    public class MainMasterViewModel : NotifyPropertyChanged
    {
        public string UserData
        {
            get
            {
                return Resources.AppResources.user_data;
            }
        }
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        private string _EmpNo;
        public string EmpNo
        {
            get
            {
                return _EmpNo;
            }
            set
            {
                _EmpNo = value;
                OnPropertyChanged("EmpNo");
            }
        }
        private string _AppVersion;
        public string AppVersion
        {
            get
            {
                return _AppVersion;
            }
            set
            {
                _AppVersion = value;
                OnPropertyChanged("AppVersion");
            }
        }
        private string _SDKVersion;
        public string SDKVersion
        {
            get
            {
                return _SDKVersion;
            }
            set
            {
                _SDKVersion = value;
                OnPropertyChanged("SDKVersion");
            }
        }
        private string _Site;
        public string Site
        {
            get
            {
                return _Site;
            }
            set
            {
                _Site = value;
                OnPropertyChanged("Site");
            }
        }
        public string Environment
        {
            get
            {
                // App.isTest picks the word that goes into the environment format string, so both
                // builds share one localized pattern.
                string env = App.isTest ? "Development" : "Production";
                return string.Format(Resources.AppResources.environment, env);
            }
        }
        public string DeviceEnvironment
        {
            get
            {
                // The IRaldeLin device check runs through DependencyService each time the getter
                // is read, so nothing is cached; its result picks one of two fixed labels for the
                // device format string.
                string env = DependencyService.Get<IRaldeLin>().HasAirWatch() ? "公務裝置" : "一般裝置";
                return string.Format(Resources.AppResources.device, env);
            }
        }
        public string MyFavorite
        {
            get
            {
                return Resources.AppResources.my_favourite;
            }
        }
        private bool _IsMyFavoriteVisible;
        public bool IsMyFavoriteVisible
        {
            get
            {
                return _IsMyFavoriteVisible;
            }
            set
            {
                _IsMyFavoriteVisible = value;
                OnPropertyChanged("IsMyFavoriteVisible");
            }
        }
        private List<FavoriteData> _FavoriteDatas = new List<FavoriteData>();
        public List<FavoriteData> FavoriteDatas
        {
            get
            {
                return _FavoriteDatas;
            }
            set
            {
                _FavoriteDatas = value;
                OnPropertyChanged("FavoriteDatas");
            }
        }
        public string APPStoreQRCode
        {
            get
            {
                // Test builds point at the development store QR image and all others at the
                // production one.
                if (App.isTest)
                {
                    return "icon_appstore_devel_qrcode.png";
                }
                return "icon_appstore_prod_qrcode.png";
            }
        }

        public MainMasterViewModel(CommonData commonData)
        {
            Name = commonData.name;
            EmpNo = commonData.empno;
            AppVersion = string.Format(Resources.AppResources.app_version, RaldeLinUtility.GetVersionName());
            // Only iOS and Android get an SDK line; on any other platform SDKVersion stays null.
            if (Device.RuntimePlatform == Device.iOS)
            {
                SDKVersion = string.Format(Resources.AppResources.ios_version, RaldeLinUtility.GetSDKVersion());
            } else if (Device.RuntimePlatform == Device.Android)
            {
                SDKVersion = string.Format(Resources.AppResources.android_sdk_version, RaldeLinUtility.GetSDKVersion());
            }
            Site = string.Format(Resources.AppResources.verify_region, commonData.site);
            // Favourites are loaded here as well as in onAppearing, so the list is filled before
            // the first appearance.
            getFavoriteDatas();
        }

        public void onAppearing()
        {
            getFavoriteDatas();
        }

        /// <summary>
        /// Rebuilds FavoriteDatas from the stored favourites, keeping only apps found on the
        /// device: Android checks package_name, iOS checks redirect_uri, and other platforms keep
        /// none. For example, three stored favourites with one installed leave a one-item list and
        /// IsMyFavoriteVisible true, while none installed hides the section.
        /// </summary>
        private void getFavoriteDatas()
        {
            // FavoriteDatas is set to null and raises a change before the lookups run, and the
            // rebuilt list is assigned only after every entry has been checked.
            FavoriteDatas = null;
            List<FavoriteData> favoriteDatas = RaldeLinUtility.GetFavoriteData();
            List<FavoriteData> newFavoriteDatas = new List<FavoriteData>();
            foreach (FavoriteData favoriteData in favoriteDatas)
            {
                bool hasApp = false;
                if (Device.RuntimePlatform == Device.Android)
                {
                    hasApp = RaldeLinUtility.HasApp(favoriteData.package_name);
                } else if (Device.RuntimePlatform == Device.iOS)
                {
                    hasApp = RaldeLinUtility.HasApp(favoriteData.redirect_uri);
                }
                if (hasApp)
                {
                    // An empty display name falls back to app_name, and this writes into the
                    // FavoriteData object returned by GetFavoriteData itself.
                    favoriteData.app_other_name = string.IsNullOrEmpty(favoriteData.app_other_name) ? favoriteData.app_name : favoriteData.app_other_name;
                    newFavoriteDatas.Add(favoriteData);
                }
            }
            FavoriteDatas = newFavoriteDatas;

            if (FavoriteDatas.Count == 0)
            {
                IsMyFavoriteVisible = false;
            } else
            {
                IsMyFavoriteVisible = true;
            }
        }
    }
}
